/*
 * Reads and writes virtual activity channels in Store_ActiveChannels and their detail rows in
 * Store_ChannelDetails, all on the WSDataLink connection. Read methods build a SELECT from the
 * shared fieldSql column list, add optional filters from a JSON query string as Dapper parameters,
 * and run it through BaseRepository. For a customer, GetWcfList and GetEntitiesByQuery return that
 * customer's own channels plus platform channels (empty CustomerId) for any channel codes the
 * customer lacks. SaveModel writes several tables inside one transaction, while SaveEntity and
 * DeleteEntity each write a single table without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using Newtonsoft.Json.Linq;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Dapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreActiveChannelsService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by every query on Store_ActiveChannels, written against the alias t.
        /// It is set once in the constructor and only read afterwards, so a column left out here is
        /// not loaded into any entity these queries return.
        /// </summary>
        private string fieldSql;

        #region 获取数据
        public StoreActiveChannelsService()
        {
            fieldSql = @"
                t.ActiveChannelId,
                t.ChannelCode,
                t.CategoryId,
                t.CustomerId,
                t.ChannelName,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName
            ";
        }

        /// <summary>
        /// 生成IN条件参数
        /// </summary>
        private static string GetWhereParams(DynamicParameters dp, string name, List<string> values)
        {
            // Builds one numbered parameter per value so that an IN list stays parameterised. For
            // example, name ActiveChannelIds with values a and b adds ActiveChannelIds0=a and
            // ActiveChannelIds1=b to dp and returns "@ActiveChannelIds0,@ActiveChannelIds1". An
            // empty list returns an empty string, and a second call with the same name on the same
            // dp reuses those parameter names.
            var names = new List<string>();
            for (int i = 0; i < values.Count; i++)
            {
                dp.Add(name + i, values[i]);
                names.Add("@" + name + i);
            }
            return string.Join(",", names);
        }
               
        /// <summary>
        /// 列表
        /// <param name="queryJson">查询参数</param> 
        /// <returns>返回列表</returns>
        /// </summary>
        public IEnumerable<ActiveChannelsEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The 1=1 lets every optional filter below be appended with a leading and,
                // whichever filters are present. with(nolock) reads without taking shared locks,
                // so rows from uncommitted transactions can appear.
                strSql.Append(" FROM Store_ActiveChannels t with(nolock) where 1=1 ");
                // With a null or empty queryJson no filters are added, and every row of the table
                // is returned.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelId"].IsNotEmpty())
                    {
                        // ActiveChannelId and ActiveChannelIds may both be given; both conditions
                        // then apply together.
                        dp.Add("ActiveChannelId", queryParam["ActiveChannelId"].ToString());
                        strSql.Append(" and t.ActiveChannelId = @ActiveChannelId ");
                    }
                    // 商家ID
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSql.Append(" and t.CustomerId = @CustomerId ");
                    }
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelIds"].IsNotEmpty())
                    {
                        // This branch is reached only with a non-empty string, so Split always
                        // yields at least one item. For example, "x,y" becomes two parameters, and
                        // "x," becomes x plus an empty id.
                        List<string> activeChannelIdList = queryParam["ActiveChannelIds"].ToString().Split(',').ToList<string>();
                        strSql.Append(" and t.ActiveChannelId in (" + GetWhereParams(dp, "ActiveChannelIds", activeChannelIdList) + ") ");
                    }

                    // 有效性
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    // 渠道编号
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        var ChannelCode = queryParam["ChannelCode"].ToString();
                        dp.Add("ChannelCode", ChannelCode);
                        strSql.Append(" and t.ChannelCode = @ChannelCode ");
                    }
                    // 类型
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                }
                // Parameters are bound by name from dp. The WSDataLink name selects the connection
                // that every method here uses.
                return this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Only exceptions that are not already ExceptionEx are wrapped here; the
                    // others pass through unchanged.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Takes the same filters as GetList, but the CustomerId filter merges customer and
        /// platform channels, and rows are mapped to ResActiveChannelModel.
        /// </summary>
        public IEnumerable<ResActiveChannelModel> GetWcfList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSqlWith = new StringBuilder();
                var dp = new DynamicParameters(new { });

                // Set only when CustomerId is given. It decides whether the WITH clause is placed
                // in front of the SELECT at the end.
                var isCustomer = false;//是否查询商家配置
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActiveChannels t with(nolock) where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelId"].IsNotEmpty())
                    {
                        dp.Add("ActiveChannelId", queryParam["ActiveChannelId"].ToString());
                        strSql.Append(" and t.ActiveChannelId = @ActiveChannelId ");
                    }
                    // 商家ID
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        isCustomer = true;
                        strSqlWith = new StringBuilder();
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        // The common table expression must come before the SELECT that uses it. It
                        // is therefore kept in its own builder and prepended when the query runs,
                        // rather than appended to strSql.
                        strSqlWith.Append("  WITH #tmp AS( SELECT * FROM Store_ActiveChannels a WITH(NOLOCK) WHERE a.CustomerId=@CustomerId) ");

                        // Keeps a row only if it is one of the customer's own channels, or a
                        // platform channel (CustomerId '') whose ChannelCode the customer has no
                        // row for. Example: customer C has code X, and platform rows exist for X
                        // and Y; the result is C's X row plus the platform Y row.
                        strSql.Append(@" AND EXISTS(
                        SELECT * FROM (
	                        SELECT * FROM #tmp
	                        UNION 
	                        SELECT * FROM Store_ActiveChannels a WITH(NOLOCK) WHERE a.CustomerId='' AND NOT EXISTS(SELECT * FROM  #tmp a1 WHERE a1.ChannelCode=a.ChannelCode)) c
	                        WHERE 1=1 
	                        AND c.ActiveChannelId=t.ActiveChannelId ) ");
                    }
                    else
                    {
                        // Without a customer, only platform channels (those with an empty
                        // CustomerId) are returned.
                        strSql.Append(" and t.CustomerId ='' ");
                    }
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelIds"].IsNotEmpty())
                    {
                        List<string> activeChannelIdList = queryParam["ActiveChannelIds"].ToString().Split(',').ToList<string>();
                        strSql.Append(" and t.ActiveChannelId in (" + GetWhereParams(dp, "ActiveChannelIds", activeChannelIdList) + ") ");
                    }

                    // 有效性
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    // 渠道编号
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        var ChannelCode = queryParam["ChannelCode"].ToString();
                        dp.Add("ChannelCode", ChannelCode);
                        strSql.Append(" and t.ChannelCode = @ChannelCode ");
                    }
                    // 类型
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                }
                // The WITH text is added only when isCustomer is true; otherwise strSql never
                // refers to #tmp.
                return this.BaseRepository("WSDataLink").FindList<ResActiveChannelModel>((isCustomer ? strSqlWith.ToString() : "") + strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 保存数据
        /// 多个不同表级联操作
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        public void SaveModel(string keyValue, ActiveChannelsEntity entity, ChannelDetailsEntity channelDetailsEntity, List<ChannelDetailsEntity> channelDetails, List<ChannelDetailsEntity> updateDetails = null, List<ActiveChannelsEntity> activeChannels = null)
        {
            // Every write below goes through this one transaction on a new repository, so Commit
            // applies all of them together and Rollback undoes all of them together.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // 判断是编辑还是添加
                if (keyValue.IsNotEmpty())
                {
                    // 平台自有虚拟渠道修改
                    if (entity.IsNotEmpty())
                    {
                        db.Update(entity);
                    }
                    // 商家渠道修改
                    if (channelDetailsEntity.IsNotEmpty())
                    {
                        db.Update(channelDetailsEntity);
                    }
                    // In edit mode, new detail rows are inserted alongside the updates, so one
                    // save can both add details and change existing ones.
                    if (channelDetails.IsNotEmptyList())
                    {
                        db.Insert(channelDetails);
                    }
                    // 商家细化活动渠道逻辑删除
                    if (updateDetails.IsNotEmptyList())
                    {
                        db.Update(updateDetails);
                    }
                }
                else
                {
                    // 生成平台自有虚拟渠道
                    if (entity.IsNotEmpty())
                    {
                        db.Insert(entity);
                        // SaveChanges runs after each channel insert and before the detail inserts
                        // further down. The edit branch makes no such call.
                        db.SaveChanges();
                    }
                    if (activeChannels.IsNotEmptyList())
                    {
                        db.Insert(activeChannels);
                        db.SaveChanges();
                    }
                    // 商家虚拟渠道
                    if (channelDetailsEntity.IsNotEmpty())
                    {
                        db.Insert(channelDetailsEntity);
                    }
                    if (channelDetails.IsNotEmptyList())
                    {
                        db.Insert(channelDetails);
                    }
                }
                // Reached only when no write above threw. Commit then makes every write visible at
                // once.
                db.Commit();
            }
            catch (Exception ex)
            {
                // Any failure undoes every write made so far in this call before the exception is
                // passed on.
                db.Rollback();
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 列表（带分页）
        /// <param name="queryJson">查询参数</param> 
        /// <returns>返回列表</returns>
        /// </summary>
        public IEnumerable<ActiveChannelsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSqlWith = new StringBuilder();
                var dp = new DynamicParameters(new { });

                var isCustomer = false;//是否查询商家配置
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActiveChannels t with(nolock) where 1=1 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelId"].IsNotEmpty())
                    {
                        dp.Add("ActiveChannelId", queryParam["ActiveChannelId"].ToString());
                        strSql.Append(" and t.ActiveChannelId = @ActiveChannelId ");
                    }
                    // 类型
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                    // 客户ID
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        // Unlike GetWcfList, CustomerId here is a plain equality filter with no
                        // fallback to platform channels. When CustomerId is absent, no
                        // empty-CustomerId filter is added.
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSql.Append(" and t.CustomerId=@CustomerId ");
                    }
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelIds"].IsNotEmpty())
                    {
                        List<string> activeChannelIdList = queryParam["ActiveChannelIds"].ToString().Split(',').ToList<string>();
                        strSql.Append(" and t.ActiveChannelId in (" + GetWhereParams(dp, "ActiveChannelIds", activeChannelIdList) + ") ");
                    }

                    // 有效性
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    // 渠道编号
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        var ChannelCode = queryParam["ChannelCode"].ToString();
                        dp.Add("ChannelCode", ChannelCode);
                        strSql.Append(" and t.ChannelCode = @ChannelCode ");
                    }
                    // 类型
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                }
                // A null pagination returns the full filtered list. Otherwise the pagination
                // object is passed to the repository's FindList overload that takes it.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>((isCustomer ? strSqlWith.ToString() : "") + strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>((isCustomer ? strSqlWith.ToString() : "") + strSql.ToString(), dp, pagination);
                }

            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 实体
        /// <param name="KeyValue">主键</param> 
        /// <returns>返回实体</returns>
        /// </summary>
        public ActiveChannelsEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // A null or unknown key matches no row, and FirstOrDefault then returns null
                // rather than throwing.
                dp.Add("ActiveChannelId", keyValue);
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActiveChannels t with(nolock) where 1=1 and t.ActiveChannelId = @ActiveChannelId");
                return this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>(strSql.ToString(), dp).FirstOrDefault();
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }            
            }
        }

        /// <summary>
        /// Uses the same customer and platform merge as GetWcfList, but keeps only rows with
        /// DeleteMark 0 and maps them to ActiveChannelsEntity.
        /// </summary>
        public IEnumerable<ActiveChannelsEntity> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                StringBuilder strSqlWith = new StringBuilder();
                var dp = new DynamicParameters(new { });

                var isCustomer = false;//是否查询商家配置
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ActiveChannels t with(nolock) where 1=1  and t.DeleteMark=0  ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelId"].IsNotEmpty())
                    {
                        dp.Add("ActiveChannelId", queryParam["ActiveChannelId"].ToString());
                        strSql.Append(" and t.ActiveChannelId = @ActiveChannelId ");
                    }
                    // 商家ID
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        isCustomer = true;
                        strSqlWith = new StringBuilder();
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSqlWith.Append("  WITH #tmp AS( SELECT * FROM Store_ActiveChannels a WITH(NOLOCK) WHERE a.CustomerId=@CustomerId) ");

                        strSql.Append(@" AND exists(
                        SELECT * FROM (
	                        SELECT * FROM #tmp
	                        UNION 
	                        SELECT * FROM Store_ActiveChannels a WITH(NOLOCK) WHERE a.CustomerId='' AND NOT EXISTS(SELECT * FROM  #tmp a1 WHERE a1.ChannelCode=a.ChannelCode)) c
	                        WHERE 1=1 
	                        AND c.ActiveChannelId=t.ActiveChannelId ) ");
                    }
                    else
                    {
                        strSql.Append(" and t.CustomerId ='' ");
                    }
                    // 虚拟渠道ID
                    if (queryParam["ActiveChannelIds"].IsNotEmpty())
                    {
                        List<string> activeChannelIdList = queryParam["ActiveChannelIds"].ToString().Split(',').ToList<string>();
                        strSql.Append(" and t.ActiveChannelId in (" + GetWhereParams(dp, "ActiveChannelIds", activeChannelIdList) + ") ");
                    }

                    // 有效性
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        var EnabledMark = queryParam["EnabledMark"].ToString();
                        dp.Add("EnabledMark", EnabledMark);
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    // 渠道编号
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        var ChannelCode = queryParam["ChannelCode"].ToString();
                        dp.Add("ChannelCode", ChannelCode);
                        strSql.Append(" and t.ChannelCode = @ChannelCode ");
                    }
                    // 类型
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        var CategoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", CategoryId);
                        strSql.Append(" and t.CategoryId = @CategoryId ");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>((isCustomer ? strSqlWith.ToString() : "") + strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public IEnumerable<ChannelDetailsEntity> GetChannelDetails(string queryJson)
        {
            try
            {
                // Both values default to the empty string, and both parameters are always bound. A
                // missing CustomerId therefore matches platform channels (CustomerId ''), and a
                // missing ChannelCode matches only channels with an empty code.
                var CustomerId = string.Empty;
                var ChannelCode = string.Empty;
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        CustomerId = queryParam["CustomerId"].ToString();
                    }
                    if (queryParam["ChannelCode"].IsNotEmpty())
                    {
                        ChannelCode = queryParam["ChannelCode"].ToString();
                    }
                }
                var dp = new DynamicParameters(new { });
                dp.Add("CustomerId", CustomerId);
                dp.Add("ChannelCode", ChannelCode);
                
                // Only channels with EnabledMark 1 are read, and only detail columns are selected
                // through a.*. Because of the left join, a matching channel with no detail rows
                // still yields one row with every ChannelDetailsEntity column NULL.
                var strSql = @"SELECT a.* FROM Store_ActiveChannels t 
left join Store_ChannelDetails a on a.ActiveChannelId = t.ActiveChannelId
where 1=1  and t.CustomerId =@CustomerId  and t.ChannelCode =@ChannelCode and t.EnabledMark = 1 ";
                return this.BaseRepository("WSDataLink").FindList<ChannelDetailsEntity>(strSql, dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        #endregion
        #region 提交数据

        /// <summary>
        /// 删除实体
        /// <param name="keyValue">主键</param> 
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {            
                // Deletes every Store_ActiveChannels row with this ActiveChannelId, outside any
                // transaction. No Store_ChannelDetails rows are touched here.
                this.BaseRepository("WSDataLink").Delete<ActiveChannelsEntity>(t=>t.ActiveChannelId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// 保存实体
        /// <param name="KeyValue">主键</param> 
        /// <param name="entity">实体对象</param> 
        /// </summary>
        public void SaveEntity(string keyValue, ActiveChannelsEntity entity)
        {
            try
            {
                // A non-empty key means edit: entity.Modify receives the key before the update.
                // Otherwise entity.Create runs before the insert. Each write is a single
                // repository call with no transaction.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        #endregion
    }
}
