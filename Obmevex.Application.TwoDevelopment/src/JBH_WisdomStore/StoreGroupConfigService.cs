/*
 * Reads and writes the group configuration rows in Store_GroupConfig, which tie a customer group
 * to a parameter by key: key "1" points ParamValue at an app skin (Store_CommonAPPSkin), and key
 * "2" points it at a client shop search row carrying price settings. Reads go through the
 * "WSDBRead" connection; GetEntity and all writes go through "WSDataLink". SaveEntity uses
 * GetEntity and IsExistenceConfig to keep duplicate configurations out. The two Update methods
 * copy a configuration's skin or price values onto every customer in its group, then return the
 * affected customers from GetConfigUser. IsUserConfig and IsUserEditConfig check whether a
 * configuration, or a customer's configuration, is enabled end to end.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Each query runs on a repository picked by connection name through the inherited
    /// BaseRepository call.
    /// </summary>
    public class StoreGroupConfigService : RepositoryFactory
    {
        public StoreGroupConfigService()
        {
            // Columns are prefixed with the alias t, so any query using fieldSql must alias
            // Store_GroupConfig as t, as GetList does.
            fieldSql = @"
                t.ConfigId,
                t.GroupId,
                t.ParamKey,
                t.ParamValue,
                t.EnabledMark,
                t.SortCode,
                t.CreateDate
            ";
        }

        /// <summary>
        /// Assigned once in the constructor and read by GetList.
        /// </summary>
        private string fieldSql;

        #region 获取数据
        /// <summary>
        /// 标签分类列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<GroupConfigEntity> GetList(string queryJson)
        {
            try
            {
                var sql = new StringBuilder();
                // No WHERE clause is added, so every row of Store_GroupConfig is returned.
                sql.Append("SELECT ");
                sql.Append(fieldSql);
                sql.Append(" FROM Store_GroupConfig t ");
                return this.BaseRepository("WSDBRead").FindList<GroupConfigEntity>(sql.ToString());
            }
            catch (Exception e)
            {
                // ExceptionEx errors are rethrown unchanged so they are not wrapped twice; any
                // other exception is wrapped through ExceptionEx.ThrowServiceException. The other
                // methods handle errors the same way, except GetConfigUser and IsExistenceConfig,
                // which have no catch.
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }
        /// <summary>
        /// 标签分类列表分页查询
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<object> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // 拼接字符串
                var sql = new StringBuilder();
                // Both parameters start as empty strings and are always passed to the query, but
                // the SQL only refers to them once their filter clause has been appended.
                var groupId = string.Empty;
                var keyword = string.Empty;
                // The CASE expressions choose the display name and the enabled flag by key:
                // ParamKey 1 takes the skin's name and flag, while any other key takes the
                // price-add name through the shop search row and that row's flag. The trailing
                // "where 1=1" lets each optional filter start with " and". DISTINCT removes
                // duplicate rows from the joins.
                sql.Append("SELECT DISTINCT t.ConfigId,t.GroupId,a.Title,t.ParamKey,t.ParamValue,CASE \r\n        WHEN t.ParamKey = 1 THEN b.SkinName\r\n        ELSE d.PriceAddName\r\n    END AS ParamName,t.EnabledMark,t.CreateDate,\r\n\t\tCASE \r\n        WHEN t.ParamKey = 1 THEN b.EnabledMark\r\n        ELSE c.EnabledMark\r\n    END AS ParamValueMark,a.EnabledMark 'TagMark'\r\n                                from  Store_GroupConfig  t\r\n                                LEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId \r\n                                LEFT JOIN Store_CommonAPPSkin b on t.ParamValue = b.APPSkinId\r\n                                LEFT JOIN Store_ClientShopSearch c on t.ParamValue = c.CustomerShopSearchId\r\n                                LEFT JOIN Store_CommonPriceAdd d on c.PriceAddId = d.PriceAddId\r\n                                where 1=1  ");
                // An empty queryJson leaves the query unfiltered; a JSON object can carry groupId
                // and keyword.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    //分组
                    if (!queryParam["groupId"].IsEmpty())
                    {
                        groupId = queryParam["groupId"].ToString();
                        sql.Append(" and t.GroupId = @groupId ");
                    }
                    //关键字
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        // The keyword is wrapped for a contains match, so "abc" becomes "%abc%".
                        keyword = "%" + queryParam["keyword"].ToString() + "%";
                        sql.Append(" and t.ParamKey like @keyword ");
                    }
                }
                // The pagination object goes to the repository's paged FindList together with the
                // named parameters.
                return this.BaseRepository("WSDBRead").FindList<object>(sql.ToString(), new { groupId, keyword }, pagination);
            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }
        /// <summary>
        /// 标签分类实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public GroupConfigEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up the entity by its key value through the "WSDataLink" connection, not
                // the read connection used by the list queries.
                return this.BaseRepository("WSDataLink").FindEntity<GroupConfigEntity>(keyValue);
            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }
        #endregion
        #region 提交数据
        /// <summary>
        /// 删除标签
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes only the rows whose ConfigId equals keyValue; if none match, nothing is
                // deleted.
                this.BaseRepository("WSDataLink").Delete<GroupConfigEntity>(t => t.ConfigId == keyValue);
            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }
        /// <summary>
        /// 保存标签
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">标签实体</param>
        public bool SaveEntity(string keyValue, GroupConfigEntity entity)
        {
            try
            {
                // A non-empty keyValue means an update of that ConfigId; a null or empty one means
                // an insert.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Skin configurations (key "1") are updated without any duplicate check.
                    if (entity.ParamKey == "1")
                    {
                        entity.Modify(keyValue);
                        return this.BaseRepository("WSDataLink").Update<GroupConfigEntity>(entity) > 0 ? true : false;
                    }
                    // For any other key the stored row is loaded; old is null when keyValue
                    // matches nothing, and the ?. comparisons then fail, so the request goes on to
                    // the duplicate check.
                    var old = GetEntity(keyValue);
                    // If group, key and value are all unchanged, the row cannot clash with another
                    // one, so it is updated directly; this also lets a row be saved when it is the
                    // only match IsExistenceConfig would find.
                    if (old?.GroupId == entity.GroupId && old?.ParamKey == entity.ParamKey && old?.ParamValue == entity.ParamValue)
                    {
                        entity.Modify(keyValue);
                        return this.BaseRepository("WSDataLink").Update<GroupConfigEntity>(entity) > 0 ? true : false;
                    }
                    // Changed values that match an existing configuration return false without
                    // writing. For example, moving a key "2" row to a GroupId and ParamValue
                    // already held by another row is refused.
                    if (IsExistenceConfig(entity.GroupId, entity.ParamKey, entity.ParamValue))
                    {
                        return false;
                    }
                    entity.Modify(keyValue);
                    return this.BaseRepository("WSDataLink").Update<GroupConfigEntity>(entity) > 0 ? true : false;
                }
                else
                {
                    // For inserts, key "2" is refused only when the same group already has that
                    // ParamValue, while key "1" is refused when the group has any key "1" row, so
                    // each group can get only one skin configuration by insert.
                    if (!IsExistenceConfig(entity.GroupId, entity.ParamKey, entity.ParamValue))
                    {
                        entity.Create();
                        // Returns true only when the repository reports at least one affected row.
                        return this.BaseRepository("WSDataLink").Insert<GroupConfigEntity>(entity) > 0 ? true : false;
                    }
                    return false;
                }
            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }
        /// <summary>
        /// 更新全局皮肤设置
        /// </summary>
        /// <param name="configId"></param>
        public object UpdateUserSkinConfig(string configId)
        {
            try
            {
                //获取当前设置所用到的皮肤
                var sql = "select DISTINCT a.Title,a.EnCode,c.ScenesId,c.SkinValue, c.ValueA,c.ValueB,c.ValueC,c.ValueD , t.CreateDate\r\nfrom Store_GroupConfig t\r\nLEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId\r\nLEFT JOIN Store_CommonAPPSkin b on t.ParamValue = b.APPSkinId\r\nLEFT JOIN Store_CommonAPPSkinDetail c on b.APPSkinId = c.APPSkinId\r\nWHERE t.EnabledMark = 1 and t.ConfigId =@configId and (c.ScenesId = 'BrandInfo' or c.ScenesId = 'APPSkinStyleInfo' )\r\norder by t.CreateDate desc";
                var settingList = this.BaseRepository("WSDBRead").FindList<object>(sql, new { configId });

                //获取当设置关联的全部用户ID
                var userSql = "select DISTINCT b.CustomerId\r\n\t\tfrom Store_GroupConfig t \r\n\t\tLEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId\r\n\t\tLEFT JOIN Store_CustomerGroupLink b on a.GroupId = b.GroupId\r\n\t\twhere t.ConfigId = @configId";
                var UserlLst = this.BaseRepository("WSDBRead").FindList<string>(userSql, new { configId });

                //获取关联用户的皮肤ID
                sql = "select a.APPSkinId from Store_CommonAPPSkin t \r\n\tLEFT JOIN Store_CommonAPPSkinLink a on t.APPSkinId = a.appskinId\r\n\twhere a.StoreCustomerId in @userIds";
                var userApplst = this.BaseRepository("WSDBRead").FindList<string>(sql, new { userIds = UserlLst });
                // Each detail row of the configured skin is copied onto the same ScenesId in every
                // linked customer skin.
                foreach (dynamic item in settingList)
                {
                    var skinsql = string.Empty;
                    if (item?.ScenesId == "BrandInfo")
                    {
                        // BrandInfo copies SkinValue and all four ValueA to ValueD columns.
                        skinsql = "update Store_CommonAPPSkinDetail \r\nset SkinValue = @skinValue,\r\n ValueA = @valueA,\r\n ValueB = @valueB,\r\n ValueC = @valueC,\r\n ValueD = @valueD\r\nwhere ScenesId=@scenesId and APPSkinId in @appSkinIds";
                    }
                    else if (item?.ScenesId == "APPSkinStyleInfo")
                    {
                        // APPSkinStyleInfo copies only SkinValue and ValueA.
                        skinsql = "update Store_CommonAPPSkinDetail \r\nset SkinValue = @skinValue,\r\nValueA = @valueA\r\nwhere ScenesId=@scenesId and APPSkinId in @appSkinIds";
                        // Before the copy, the customer list and this scene's SkinValue are passed
                        // to StoreSkinParamSettingService.DeleteEntityByCustomerId.
                        new StoreSkinParamSettingService().DeleteEntityByCustomerId(UserlLst, item?.SkinValue);
                    }
                    // The dynamic values are cast to object so the anonymous parameter object gets
                    // plain members instead of dynamic ones.
                    this.BaseRepository("WSDataLink").ExecuteBySql(skinsql.ToString(), new
                    {
                        skinValue = (object)item?.SkinValue,
                        valueA = (object)item?.ValueA,
                        valueB = (object)item?.ValueB,
                        valueC = (object)item?.ValueC,
                        valueD = (object)item?.ValueD,
                        scenesId = (object)item?.ScenesId,
                        appSkinIds = userApplst
                    });

                }
                // After the updates, returns the customer, code and skin link rows for the
                // configuration.
                return GetConfigUser(configId);
            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }
        /// <summary>
        /// 更新价格计算公式配置
        /// </summary>
        /// <param name="configId"></param>
        public object UpdateUserPriceConfig(string configId)
        {
            try
            {
                // Loads the shop search row named by the configuration's ParamValue; the =
                // comparison relies on the subquery giving a single value for the ConfigId.
                var sql = "select * from Store_ClientShopSearch where CustomerShopSearchId = (\r\n\t\t\t            select ParamValue\r\n\t\t\t            from Store_GroupConfig t \r\n\t\t\t            where t.ConfigId = @configId)";
                var settingList = this.BaseRepository("WSDBRead").FindList<ClientShopSearchEntity>(sql, new { configId });
                if (settingList != null)
                {
                    foreach (var item in settingList)
                    {
                        // Copies the loaded row's price flags and GoldWeightJson onto every shop
                        // search row with the same PriceAddId that belongs to a customer in the
                        // configuration's group.
                        var sqlstr = "update Store_ClientShopSearch\r\n                    set PriceAddMark =@PriceAddMark,\r\n                     GoldWeightMark=@GoldWeightMark,\r\n                     GoldWeightShopMark=@GoldWeightShopMark,\r\n                     GoldWeightJson=@GoldWeightJson,\r\n                     GoldPriceMark=@GoldPriceMark,\r\n                     FeePriceMark=@FeePriceMark\r\n                     where PriceAddId = @PriceAddId and CustomerId in (\r\n\t                    select DISTINCT b.CustomerId\r\n\t\t                    from Store_GroupConfig t \r\n\t\t                    LEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId\r\n\t\t                    LEFT JOIN Store_CustomerGroupLink b on a.GroupId = b.GroupId\r\n\t\t                    where t.ConfigId = @configId\r\n                    )";
                        this.BaseRepository("WSDataLink").ExecuteBySql(sqlstr.ToString(), new
                        {
                            configId,
                            item.PriceAddMark,
                            item.GoldWeightMark,
                            item.GoldWeightShopMark,
                            item.GoldWeightJson,
                            item.GoldPriceMark,
                            item.FeePriceMark,
                            item.PriceAddId
                        });
                        // The method returns after the first loaded row, giving GetConfigUser's
                        // result.
                        return GetConfigUser(configId);
                    }
                }

            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
            // Reached only when the lookup returns no rows (or a null list), so the caller gets
            // null instead of the customer list.
            return null;
        }
        /// <summary>
        /// 查询设置关联的全部用户ID
        /// </summary>
        /// <param name="configId"></param>
        /// <returns></returns>
        public object GetConfigUser(string configId)
        {
            // Returns one row per group member and skin link; the LEFT JOINs keep rows with null
            // customer or skin fields when the group has no members or a member has no skin link.
            // It has no catch, so database errors reach the caller unwrapped.
            var sql = "select b.CustomerId, c.EnCode,d.APPSkinId\r\nfrom Store_GroupConfig t \r\nLEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId\r\nLEFT JOIN Store_CustomerGroupLink b on a.GroupId = b.GroupId\r\nLEFT JOIN Client_CustomerMain c on b.CustomerId = c.CustomerId\r\nLEFT JOIN Store_CommonAPPSkinLink d on c.CustomerId = d.StoreCustomerId\r\nwhere t.ConfigId = @configId";
            return this.BaseRepository("WSDBRead").FindList<object>(sql, new { configId });
        }
        public bool IsUserConfig(string configId)
        {
            try
            {
                // The configuration counts as enabled only when every joined row is enabled: for
                // key '1' the group, member link, skin and skin detail, and for other keys the
                // group, member link and shop search row. A missing joined row gives a NULL flag,
                // which fails the comparison and yields 0. The ParamKey conditions on the joins
                // stop one key's tables from matching the other key's ParamValue.
                var sql = @"
select  CASE 
WHEN t.ParamKey = '1'
THEN
	CASE
		WHEN t.EnabledMark = 1 AND a.EnabledMark = 1 AND b.EnabledMark = 1 AND c.EnabledMark = 1 AND d.EnabledMark = 1 
		THEN 1 
		ELSE 0 
	END
ELSE
	CASE
		WHEN t.EnabledMark = 1 AND a.EnabledMark = 1 AND b.EnabledMark = 1 AND e.EnabledMark = 1 
		THEN 1 
		ELSE 0 
	END
END AS EnabledMark

from Store_GroupConfig t 
LEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId
LEFT JOIN Store_CustomerGroupLink b on a.GroupId = b.GroupId
LEFT JOIN Store_CommonAPPSkin c on t.ParamValue = c.APPSkinId and t.ParamKey = '1'
LEFT JOIN Store_CommonAPPSkinDetail d on c.APPSkinId = d.APPSkinId
LEFT JOIN Store_ClientShopSearch e on t.ParamValue = e.CustomerShopSearchId and t.ParamKey = '2'
where t.ConfigId = @configId
";
                var settingList = this.BaseRepository("WSDBRead").FindList<object>(sql, new { configId });
                // Only the first result row decides the answer; an unknown ConfigId gives no rows
                // and returns false at the end.
                foreach (dynamic item in settingList)
                {
                    if (item?.EnabledMark == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }
        /// <summary>
        /// Checks from the customer's side whether a configuration of the given key that covers one
        /// of the customer's groups is fully enabled.
        /// </summary>
        public bool IsUserEditConfig(string customerId, int paramKey, string paramValue)
        {
            try
            {
                var sql = string.Empty;
                if (paramKey == 1)
                {
                    // For key 1 the result requires the member link, group, configuration, skin
                    // and skin detail all to be enabled.
                    sql +=    @"select CASE 
		                    WHEN t.EnabledMark = 1 AND a.EnabledMark = 1 AND b.EnabledMark = 1 AND d.EnabledMark = 1 AND e.EnabledMark = 1 
		                    THEN 1 
		                    ELSE 0 
	                    END AS EnabledMark
                        from Store_CustomerGroupLink t 
                        LEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId
                        LEFT JOIN Store_GroupConfig b on a.GroupId = b.GroupId
                        LEFT JOIN Store_CommonAPPSkin d on b.ParamValue = d.APPSkinId 
                        LEFT JOIN Store_CommonAPPSkinDetail e on d.APPSkinId = e.APPSkinId
                        where t.CustomerId = @customerId and b.ParamKey = '1' 
                        ";
                }
                else
                {
                    // For other keys the configuration's shop search row must have the PriceAddId
                    // given in paramValue, and the link, group, configuration and shop search row
                    // must all be enabled.
                    sql = @"
                    select CASE
                    WHEN t.EnabledMark = 1 AND a.EnabledMark = 1 AND b.EnabledMark = 1 AND c.EnabledMark = 1
                     THEN 1
                     ELSE 0
                    END AS EnabledMark
                    from Store_CustomerGroupLink t
                    LEFT JOIN Store_CustomerGroup a on t.GroupId = a.GroupId
                    LEFT JOIN Store_GroupConfig b on a.GroupId = b.GroupId
                    LEFT JOIN Store_ClientShopSearch c on b.ParamValue = c.CustomerShopSearchId
                    where t.CustomerId = @customerId and b.ParamKey = '2'
                    and c.PriceAddId =@paramValue
                    ";
                }
                var settingList = this.BaseRepository("WSDBRead").FindList<object>(sql, new { customerId, paramValue });
                // As in IsUserConfig, the first returned row alone decides; no rows means false.
                foreach (dynamic item in settingList)
                {
                    if (item?.EnabledMark == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            catch (Exception e)
            {
                if (e is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(e);
                }
            }
        }

        //存在时返回TRUE  不存在返回FALSE
        public bool IsExistenceConfig(string groupId, string paramKey, string paramValue)
        {
            // CASE WHEN EXISTS (...) THEN 1 ELSE 0 END：用于判断记录是否存在，存在返回 1，不存在返回 0。
            var parm = string.Empty;
            // Only key "2" matches on ParamValue as well, so for any other key a single row with
            // the same GroupId and ParamKey counts as existing, whatever its value.
            if (paramKey == "2")
            {
                parm += " and ParamValue = @paramValue";
            }
            // The interpolation inserts only the fixed clause from parm; the caller's values still
            // travel as named parameters.
            var sql = $@"SELECT CASE WHEN EXISTS (
							SELECT 1 FROM Store_GroupConfig 
							where ParamKey = @paramKey and GroupId = @groupId {parm}
						) THEN 1 ELSE 0 END AS RecordExists;";
            var settingList = this.BaseRepository("WSDBRead").FindList<object>(sql, new { groupId, paramKey, paramValue });
            foreach (dynamic item in settingList)
            {
                // RecordExists is 1 or 0 and is cast to int before the comparison.
                if ((int)item?.RecordExists > 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
