/*
 * Reads and writes Store_ChannelDetails rows by building SQL Server text from a JSON filter and
 * running it through BaseRepository("WSDataLink"). The list methods share the fieldSql column list
 * and append optional filters after "where 1=1", quoting text with SqlText and numbers with
 * SqlInt; they differ in base conditions and joins. Saving or deleting a category 1 row also
 * reaches other channels that share its ChannelCode. Category 11 copies are added for channels of
 * customers holding an "IsCustomActive" role, and edits or deletes are applied to every row with
 * the same DataId under that code. StoreActiveChannelsService supplies the channel code first.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2020-09-18 11:19
    /// 描 述：Store_ChannelDetails
    /// </summary>
    public class StoreChannelDetailsService : RepositoryFactory
    {
        #region 构造函数和属性

        public StoreChannelDetailsService()
        {
            // This column list is shared by every query and read into ChannelDetailsEntity.
            // GetPageList and GetWcfList append their own columns after it with a leading comma,
            // so the list must not end with one.
            this.fieldSql = @"
                t.ChannelDetailId,
                t.ActiveChannelId,
                t.DataCategory,
                t.DataId,
                t.ActiveCategoryId,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";

        }
        private string fieldSql;

        /// <summary>
        /// Escapes text for a single-quoted SQL literal by doubling each quote, so it's becomes
        /// it''s. null is returned as null, and the string concatenation around the call then turns
        /// it into the empty literal ''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Emits a value only if it parses as an int, rewritten by ToString: " 12" becomes 12,
        /// while "1.5" or "abc" becomes the literal NULL.
        /// </summary>
        private static string SqlInt(string value)
        {
            int number;
            return int.TryParse(value, out number) ? number.ToString() : "NULL";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// Lists rows with no DeleteMark condition, so soft-deleted rows come back too. Each JSON
        /// key that is present and not empty adds one " and ..." clause.
        /// </summary>
        public IEnumerable<ChannelDetailsEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(nolock) reads without shared locks, so uncommitted rows can appear. "where
                // 1=1" lets every optional filter start with " and ".
                strSql.Append(" FROM Store_ChannelDetails t with(nolock) where 1=1 ");
                // With an empty queryJson the whole table is returned.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 频道适用客户门店
                    if (!queryParam["ActiveChannelId"].IsEmpty())
                    {
                        strSql.Append(" and t.ActiveChannelId ='" + SqlText(queryParam["ActiveChannelId"].ToString()) + "' ");
                    }

                    if (!queryParam["ChannelDetailId"].IsEmpty())
                    {
                        strSql.Append(" and t.ChannelDetailId ='" + SqlText(queryParam["ChannelDetailId"].ToString()) + "' ");
                    }
                    if (!queryParam["ChannelDetailIds"].IsEmpty())
                    {
                        // Quotes are doubled before the comma split, so every id keeps its
                        // escaping. Str.GetWhereIds builds the text placed inside IN (...).
                        List<string> chanelIds = SqlText(queryParam["ChannelDetailIds"].ToString()).Split(',').ToList<string>();
                        strSql.Append(" and t.ChannelDetailId in (" + Str.GetWhereIds(chanelIds) + ") ");
                    }

                    //频道的数据来源(0自定义 1专题 2推广)
                    if (!queryParam["SpecialTypeId"].IsEmpty())
                    {
                        string SpecialTypeId = queryParam["SpecialTypeId"].ToString();
                        strSql.Append(" and t.SpecialTypeId ='" + SqlText(SpecialTypeId) + "' ");
                    }
                    //频道分类（ 11自动生成 12自定义 13专层推荐 14商品推荐  ）
                    if (!queryParam["ActiveCategoryId"].IsEmpty())
                    {
                        string ActiveCategoryId = queryParam["ActiveCategoryId"].ToString();
                        // SqlInt turns a non-numeric value such as "x" into NULL, and "= NULL"
                        // matches no row under the default ANSI_NULLS setting.
                        strSql.Append(" and t.ActiveCategoryId =" + SqlInt(ActiveCategoryId) + " ");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<ChannelDetailsEntity>(strSql.ToString());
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
        /// Like GetList, but soft-deleted rows are always excluded and more filters are offered,
        /// such as ActiveChannelIds, DataId, EnabledMark and ChannelCode. DeleteEntity uses it to
        /// find live rows sharing a DataId and channel code.
        /// </summary>
        public IEnumerable<ChannelDetailsEntity> GetEntitiesByQuery(string queryJson, Pagination pagination = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ChannelDetails t with(nolock) where 1=1  and t.DeleteMark=0 ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 频道适用客户门店
                    if (!queryParam["ActiveChannelId"].IsEmpty())
                    {
                        strSql.Append(" and t.ActiveChannelId ='" + SqlText(queryParam["ActiveChannelId"].ToString()) + "' ");
                    }
                    if (!queryParam["ActiveChannelIds"].IsEmpty())
                    {
                        List<string> chanelIds = SqlText(queryParam["ActiveChannelIds"].ToString()).Split(',').ToList<string>();
                        strSql.Append(" and t.ActiveChannelId in (" + Str.GetWhereIds(chanelIds) + ") ");
                    }
                    // ChannelCode is a column of the channel, not of the detail row. It is
                    // therefore checked with EXISTS against Store_ActiveChannels, joined on
                    // ActiveChannelId.
                    if (!queryParam["ChannelCode"].IsEmpty())
                    {
                        // 频道类型 门店频道Code
                        strSql.Append(@" AND EXISTS(SELECT 1 FROM dbo.Store_ActiveChannels a WHERE 1=1 AND a.ActiveChannelId=t.ActiveChannelId AND ChannelCode='" + SqlText(queryParam["ChannelCode"].ToString()) + "') ");
                    }

                    if (!queryParam["ChannelDetailId"].IsEmpty())
                    {
                        strSql.Append(" and t.ChannelDetailId ='" + SqlText(queryParam["ChannelDetailId"].ToString()) + "' ");
                    }
                    //数据ID（我们关联出来的数据）
                    if (!queryParam["DataId"].IsEmpty())
                    {
                        strSql.Append(" and t.DataId ='" + SqlText(queryParam["DataId"].ToString()) + "' ");
                    }
                    if (!queryParam["ChannelDetailIds"].IsEmpty())
                    {
                        List<string> chanelIds = SqlText(queryParam["ChannelDetailIds"].ToString()).Split(',').ToList<string>();
                        strSql.Append(" and t.ChannelDetailId in (" + Str.GetWhereIds(chanelIds) + ") ");
                    }
                    //活动频道详情状态（前台显示禁用和状态）')
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        string EnabledMark = queryParam["EnabledMark"].ToString();
                        strSql.Append(" and t.EnabledMark =" + SqlInt(EnabledMark) + " ");
                    }
                    //活动频道详情状态（后台展示是否删除')
                    if (!queryParam["DeleteMark"].IsEmpty())
                    {
                        // The base clause already requires DeleteMark=0, so a filter of 0 changes
                        // nothing and a filter of 1 leaves no rows.
                        string DeleteMark = queryParam["DeleteMark"].ToString();
                        strSql.Append(" and t.DeleteMark =" + SqlInt(DeleteMark) + " ");
                    }
                    //频道分类（ 11自动生成 12自定义 13专层推荐 14商品推荐  ）
                    if (!queryParam["ActiveCategoryId"].IsEmpty())
                    {
                        string ActiveCategoryId = queryParam["ActiveCategoryId"].ToString();
                        strSql.Append(" and t.ActiveCategoryId =" + SqlInt(ActiveCategoryId) + " ");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<ChannelDetailsEntity>(strSql.ToString());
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
        /// Pages detail rows together with the Title of the item each one points to. There is no
        /// t.DeleteMark filter, but the linked source row must exist and not be deleted.
        /// </summary>
        public IEnumerable<ChannelDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // Title comes from Store_SpecialMain when DataCategory is 1 and from
                // Store_SpecialStaticMain otherwise.
                strSql.Append(fieldSql + ",IIF(t.DataCategory=1,a.title,b.title) Title ");
                // Each LEFT JOIN matches only for its own DataCategory, 1 or 2. The WHERE needs
                // one of them to have DeleteMark 0, so rows of any other category, such as 0, drop
                // out.
                strSql.Append(@" FROM Store_ChannelDetails t with(nolock) 
                                LEFT JOIN dbo.Store_SpecialMain a WITH(NOLOCK) ON a.SpecialMainId=t.DataId AND t.DataCategory=1
                                LEFT JOIN dbo.Store_SpecialStaticMain b WITH(NOLOCK) ON b.SpecialStaticMainId=t.DataId AND t.DataCategory=2
                                WHERE 1=1 and (a.DeleteMark=0 OR b.DeleteMark=0) ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 频道适用客户门店
                    if (!queryParam["ActiveChannelId"].IsEmpty())
                    {
                        strSql.Append(" and t.ActiveChannelId ='" + SqlText(queryParam["ActiveChannelId"].ToString()) + "' ");
                    }

                    if (!queryParam["ChannelDetailId"].IsEmpty())
                    {
                        strSql.Append(" and t.ChannelDetailId ='" + SqlText(queryParam["ChannelDetailId"].ToString()) + "' ");
                    }
                    if (!queryParam["ChannelDetailIds"].IsEmpty())
                    {
                        List<string> chanelIds = SqlText(queryParam["ChannelDetailIds"].ToString()).Split(',').ToList<string>();
                        strSql.Append(" and t.ChannelDetailId in (" + Str.GetWhereIds(chanelIds) + ") ");
                    }

                    //频道的数据来源(0自定义 1专题 2推广)
                    if (!queryParam["SpecialTypeId"].IsEmpty())
                    {
                        string SpecialTypeId = queryParam["SpecialTypeId"].ToString();
                        strSql.Append(" and t.SpecialTypeId ='" + SqlText(SpecialTypeId) + "' ");
                    }
                    //频道分类（ 11自动生成 12自定义 13专层推荐 14商品推荐  ）
                    if (!queryParam["ActiveCategoryId"].IsEmpty())
                    {
                        string ActiveCategoryId = queryParam["ActiveCategoryId"].ToString();
                        strSql.Append(" and t.ActiveCategoryId =" + SqlInt(ActiveCategoryId) + " ");
                    }
                }
                // A null pagination runs the same SQL unpaged; otherwise the paged FindList
                // overload is used.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ChannelDetailsEntity>(strSql.ToString());
                }
                return this.BaseRepository("WSDataLink").FindList<ChannelDetailsEntity>(strSql.ToString(), pagination);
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
        // 门店小程序
        public IEnumerable<ResChannelDetailModel> GetWcfList(string queryJson, Pagination pagination)
        {
            // Builds the mini-program list: only live detail rows whose linked item is enabled and
            // not deleted. Dates, picture, title, category and channel code are each picked from
            // the right source.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // For DataCategory 1 the dates, CoverPicture and Title come from a; otherwise they
                // come from b, with b.BackPicture used as CoverPicture. CategoryId uses a's unless
                // it is NULL or ''. For example, a category 2 row has a.CategoryId NULL, so it
                // takes b.CategoryId.
                strSql.Append(fieldSql + @",case
									when t.DataCategory=1 then a.StartDate
									else b.StartDate
								end as StartDate,
								case
									when t.DataCategory=1 then a.EndDate
									else b.EndDate
								end as EndDate,IIF(t.DataCategory=1,a.CoverPicture,b.BackPicture) CoverPicture "
								+ @",IIF(t.DataCategory=1,a.Title,b.Title) Title"
								+ @",IIF(ISNULL(a.CategoryId,'')='',b.CategoryId,a.CategoryId) CategoryId "
								+ @",c.ChannelCode ");
                // a is the union of Store_SpecialMain rows with CategoryId 1 and all
                // Store_CustomSpecialMain rows, so a category 1 DataId may point into either
                // table. c supplies ChannelCode and gives NULL when no channel row matches.
                strSql.Append(@" FROM Store_ChannelDetails t with(nolock) 
                                LEFT JOIN (
                                    SELECT SpecialMainId,CoverPicture,Title,CategoryId,StartDate,EndDate,EnabledMark,DeleteMark FROM Store_SpecialMain where CategoryId = 1
									UNION ALL
									SELECT SpecialMainId,CoverPicture,Title,CategoryId,StartDate,EndDate,EnabledMark,DeleteMark FROM Store_CustomSpecialMain )  a ON a.SpecialMainId=t.DataId AND t.DataCategory=1
                                LEFT JOIN dbo.Store_SpecialStaticMain b WITH(NOLOCK) ON b.SpecialStaticMainId=t.DataId AND t.DataCategory=2
                                left join Store_ActiveChannels c on c.ActiveChannelId = t.ActiveChannelId
                                WHERE 1=1  AND t.DeleteMark=0  AND ((a.EnabledMark = 1 and a.DeleteMark=0) OR (b.EnabledMark = 1 and b.DeleteMark=0)) ");
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 频道适用客户门店
                    if (!queryParam["ActiveChannelId"].IsEmpty())
                    {
                        strSql.Append(" and t.ActiveChannelId ='" + SqlText(queryParam["ActiveChannelId"].ToString()) + "' ");
                    }

                    if (!queryParam["ChannelDetailId"].IsEmpty())
                    {
                        strSql.Append(" and t.ChannelDetailId ='" + SqlText(queryParam["ChannelDetailId"].ToString()) + "' ");
                    }
                    if (!queryParam["ChannelDetailIds"].IsEmpty())
                    {
                        List<string> chanelIds = SqlText(queryParam["ChannelDetailIds"].ToString()).Split(',').ToList<string>();
                        strSql.Append(" and t.ChannelDetailId in (" + Str.GetWhereIds(chanelIds) + ") ");
                    }
                    // The alias b1 is used because b already names the static-main join. The
                    // EXISTS is left open so the customer condition can go inside it.
                    if (!queryParam["ChannelCode"].IsEmpty())
                    {
                        strSql.Append(@"
                            AND EXISTS(
                                select 1 from  Store_ActiveChannels b1 WITH(nolock) where  b1.ActiveChannelId=t.ActiveChannelId and b1.ChannelCode='" + SqlText(queryParam["ChannelCode"].ToString()) + "' ");

                        if (!queryParam["CustomerId"].IsEmpty())
                        {
                            strSql.Append(" and b1.CustomerId ='" + SqlText(queryParam["CustomerId"].ToString()) + "' ");
                        }
                        else
                        {
                            // Without a CustomerId, only channels whose CustomerId is the empty
                            // string qualify; channels with NULL do not.
                            strSql.Append(" and b1.CustomerId ='' ");
                        }

                        // Closes the EXISTS opened above. It must come after the customer clause.
                        strSql.Append(" ) ");
                    }

                    //频道分类（ 11自动生成 12自定义 13专层推荐 14商品推荐  ）
                    if (!queryParam["ActiveCategoryId"].IsEmpty())
                    {
                        string ActiveCategoryId = queryParam["ActiveCategoryId"].ToString();
                        strSql.Append(" and t.ActiveCategoryId =" + SqlInt(ActiveCategoryId) + " ");
                    }

                }

                // A null pagination returns every matching row.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ResChannelDetailModel>(strSql.ToString());
                }
                return this.BaseRepository("WSDataLink").FindList<ResChannelDetailModel>(strSql.ToString(), pagination);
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
        /// 获取ChannelDetailsEntity 实体
        /// </summary>
        /// <returns>ChannelDetailsEntity</returns>
        public ChannelDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ChannelDetails t with(nolock) where 1=1 and t.ChannelDetailId ='" + SqlText(keyValue) + "'");
                // FirstOrDefault gives null when no row has this ChannelDetailId. There is no
                // DeleteMark filter, so soft-deleted rows are still found.
                return this.BaseRepository("WSDataLink").FindList<ChannelDetailsEntity>(strSql.ToString()).FirstOrDefault();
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
        /// Rows are only marked as deleted, never removed. keyValue must name an existing row,
        /// because entity's fields are read right away.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                ChannelDetailsEntity entity = GetEntity(keyValue);
                // A category 1 row is treated as the master. The delete reaches every detail row
                // that shares its DataId under channels with the same ChannelCode, including the
                // category 11 copies made by SaveEntity.
                if (entity.ActiveCategoryId == 1)
                {
                    StoreActiveChannelsService storeActiveChannelsService = new StoreActiveChannelsService();
                    // The master's ChannelCode groups it with the channels that received its
                    // copies.
                    var activeChannelsEntity = storeActiveChannelsService.GetEntity(entity.ActiveChannelId);
                    // The check goes through GetEntitiesByQuery, so it sees only rows with
                    // DeleteMark 0. If none remain, nothing is updated.
                    var list = GetEntitiesByQuery(new { DataId = entity.DataId, ChannelCode = activeChannelsEntity.ChannelCode }.ToJson()).ToList();
                    // 存在自动生成的数据
                    if (list.IsNotEmptyList())
                    {
                        // One statement sets EnabledMark 0 and DeleteMark 1 on all matching rows
                        // of any category, the master itself included.
                        this.BaseRepository("WSDataLink").ExecuteBySql(" update t set t.EnabledMark=0,t.DeleteMark=1 FROM Store_ChannelDetails t where DataId='" + SqlText(entity.DataId) + "' AND EXISTS(SELECT 1 FROM dbo.Store_ActiveChannels a WHERE 1=1 AND a.ActiveChannelId=t.ActiveChannelId AND ChannelCode='" + SqlText(activeChannelsEntity.ChannelCode) + "') ");
                    }
                }
                else
                {
                    // Any other category marks only this row and writes the whole loaded entity
                    // back.
                    entity.DeleteMark = 1;
                    this.BaseRepository("WSDataLink").Update<ChannelDetailsEntity>(entity);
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
        /// An empty or null keyValue inserts; anything else updates that row. For category 1 rows
        /// both paths also touch rows of other channels sharing the ChannelCode. Errors in that
        /// part are only logged, so the main insert or update still completes.
        /// </summary>
        public void SaveEntity(string keyValue, ChannelDetailsEntity entity)
        {
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // 修改 || 1、修改了数据ID 需要同时修改库表记录 2、若删除了 同时需删除库表数据
                    var fromEntity = GetEntity(keyValue);
                    //  修改数据
                    // 自动生成修改-1.1 将已添加的客户的记录失效||变为有效、1.2 给已自定义频道未添加的客户新增
                    if (fromEntity.ActiveCategoryId == 1 && entity.DataId.IsNotEmpty() && entity.EnabledMark == 1)
                    {
                        // Reached only when the stored row is category 1 and the new values carry
                        // a DataId and EnabledMark 1. The changes reach other channels only when
                        // DeleteMark or DataId changed; if both match the stored row, only this
                        // row is updated below.
                        if (!(fromEntity.DeleteMark == entity.DeleteMark && fromEntity.DataId == entity.DataId))
                        {
                            // 1.1 将已添加的客户的记录失效||变为有效
                            try
                            {
                                // The old DataId is kept to find rows still pointing at it. Moving
                                // the master from DataId X to Y updates every X row under the code
                                // to Y.
                                string DataId = fromEntity.DataId;
                                int DeleteMark = entity.DeleteMark.ToInt();

                                // The new DataCategory is used when it differs and is set;
                                // otherwise the stored one is kept. For example, stored 1 and new
                                // 2 gives 2.
                                int? DataCategory = entity.DataCategory != fromEntity.DataCategory && entity.DataCategory.IsNotEmpty() ? entity.DataCategory : fromEntity.DataCategory;

                                // 活动主频道Code                                
                                StoreActiveChannelsService storeActiveChannelsService = new StoreActiveChannelsService();
                                // The code is looked up from the ActiveChannelId of the entity
                                // being saved.
                                var activeChannelsEntity = storeActiveChannelsService.GetEntity(entity.ActiveChannelId);

                                // 更新已添加的客户频道信息
                                string sqlTxt = string.Format(@" update t set t.DataId='{0}',t.DataCategory={1},t.EnabledMark={2},t.DeleteMark={3} FROM Store_ChannelDetails t where DataId='{4}' AND EXISTS(SELECT 1 FROM dbo.Store_ActiveChannels a WHERE 1=1 AND a.ActiveChannelId=t.ActiveChannelId AND ChannelCode='{5}'); ", SqlText(entity.DataId), DataCategory, entity.EnabledMark, DeleteMark == 1 ? 1 : 0, SqlText(DataId), SqlText(activeChannelsEntity.ChannelCode));
                                // This statement also matches the edited row itself, which the
                                // Update further down overwrites. DeleteMark is written as 1 only
                                // when the new value is 1; any other value is written as 0.
                                this.BaseRepository("WSDataLink").ExecuteBySql(sqlTxt);
                                //1.2 若是 状态启用 将给该门店已自定义的频道 也添加该活动主频道ID
                                if (DeleteMark != 1)
                                {
                                    new CustomerRoleDetailBLL().GetEntitiesByQuery(new { CustomerRoleId = "IsCustomActive" }.ToJson()); //客户角色明细 (CustomerRoleId = 'IsCustomActive' ) 的门才能添加给频道  （已自定义的门店频道）给定义门店客户已添加频道ID
                                    // 将同时满足 （1.活动主频道 2.门店是自定义（Store_CustomerRole） 3. 但门店频道明细没有添加该活动主频道ID） 都添加频道
                                    IEnumerable<ActiveChannelsEntity> customerChannelsEntities = this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>(@"
                                        SELECT * FROM Store_ActiveChannels t with(nolock) WHERE 1=1 AND EXISTS(
                                            SELECT a.StoreCustomerId FROM dbo.Store_CustomerRoleDetail a WHERE 1=1
                                            AND EXISTS (SELECT 1 FROM dbo.Store_CustomerRole a1 WHERE 1=1 AND a1.CustomerRoleId=a.CustomerRoleId AND a1.ChannelId='IsCustomActive' )
                                            AND a.StoreCustomerId=t.customerId)
                                        AND NOT EXISTS (SELECT 1 FROM Store_ChannelDetails b WHERE 1=1 AND b.ActiveChannelId=t.ActiveChannelId AND b.DataId='" + SqlText(entity.DataId) + @"'  )
                                        AND t.ChannelCode='" + SqlText(activeChannelsEntity.ChannelCode) + "' and t.EnabledMark=1 ");
                                    // 批量插入门店频道明细表
                                    List<ChannelDetailsEntity> listEntity = new List<ChannelDetailsEntity>();
                                    // customerChannelsEntities holds the enabled channels with
                                    // this ChannelCode whose customer has a role with ChannelId
                                    // "IsCustomActive" and that have no row yet for the new
                                    // DataId. Channels already moved to that DataId by the update
                                    // above are left out.
                                    ChannelDetailsEntity addEntitie = new ChannelDetailsEntity();
                                    // 插入库默认数据
                                    foreach (var item in customerChannelsEntities)
                                    {
                                        // Mapper gets the stored row fromEntity and addEntitie by
                                        // ref. The assignments after it override the key, channel,
                                        // category, audit fields and sort order for this channel.
                                        Obmevex.Util.Common.CommonMethod.Mapper<ChannelDetailsEntity, ChannelDetailsEntity>(fromEntity, ref addEntitie);
                                        addEntitie.ActiveChannelId = item.ActiveChannelId;//门店频道主ID
                                        addEntitie.ChannelDetailId = Guid.NewGuid().ToString();//记录ID
                                        // 11 marks the row as a generated copy. Both creator
                                        // fields hold the channel's CustomerId, and SortCode is
                                        // 99.
                                        addEntitie.ActiveCategoryId = 11; // 11 自动生成频道
                                        addEntitie.CreateDate = DateTime.Now;
                                        addEntitie.CreateUserId = item.CustomerId; ;
                                        addEntitie.CreateUserName = item.CustomerId; ;
                                        addEntitie.SortCode = 99;
                                        // DataCategory falls back to 1 when the saved entity has
                                        // none.
                                        if (entity.DataCategory.IsNotEmpty())
                                        {
                                            addEntitie.DataCategory = entity.DataCategory;
                                        }
                                        else
                                        {
                                            addEntitie.DataCategory = 1;
                                        }
                                        if (entity.DataId.IsNotEmpty())
                                        {
                                            addEntitie.DataId = entity.DataId;
                                        }
                                        listEntity.Add(addEntitie);
                                        // A new instance is needed on each pass because the list
                                        // holds references. Reusing one object would make every
                                        // entry the same row.
                                        addEntitie = new ChannelDetailsEntity();
                                    }
                                    if (listEntity.IsNotEmptyList())
                                    {
                                        // Copies are inserted in one call, and only when at least
                                        // one channel qualified.
                                        this.BaseRepository("WSDataLink").Insert<ChannelDetailsEntity>(listEntity);
                                    }
                                }
                            }
                            catch (Exception eq)
                            {
                                // Errors here are logged and swallowed, so the row's own Update
                                // below still runs even if only part of this step took effect.
                                Utils.Info("SaveEntity", "SaveEntity ChannelDetailsEntity;1.1 将已添加的客户的记录失效||变为有效、1.2 给已自定义频道未添加的客户新增 ;" + eq.Message);
                            }
                        }
                    }

                    // Runs after the changes to other channels, so the edited row ends with the
                    // values of entity, whatever the bulk update wrote to it.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<ChannelDetailsEntity>(entity);
                }
                else
                {
                    // 新增
                    entity.Create();
                    // The new row is inserted first. Since it already carries this DataId, its own
                    // channel fails the NOT EXISTS check below and gets no copy.
                    this.BaseRepository("WSDataLink").Insert<ChannelDetailsEntity>(entity);
                    //自动频道--将给该门店新增已自定义的频道 也添加该活动主频道ID
                    if (entity.ActiveCategoryId == 1 && entity.EnabledMark == 1 && entity.DeleteMark == 0 && entity.DataId.IsNotEmpty())
                    {
                        // Copies are made on insert only for a category 1 row that is enabled, not
                        // deleted and has a DataId.
                        try
                        {
                            // 活动主频道Code
                            StoreActiveChannelsService storeActiveChannelsService = new StoreActiveChannelsService();
                            var activeChannelsEntity = storeActiveChannelsService.GetEntity(entity.ActiveChannelId);
                            // 已自定义
                            new CustomerRoleDetailBLL().GetEntitiesByQuery(new { CustomerRoleId = "IsCustomActive" }.ToJson());
                            // 将同时满足 （1.活动主频道 2.门店是自定义（Store_CustomerRole） 3. 但门店频道明细没有添加该活动主频道ID） 都添加频道
                            IEnumerable<ActiveChannelsEntity> customerChannelsEntities = this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>(@"
                                        SELECT * FROM Store_ActiveChannels t with(nolock) WHERE 1=1 AND t.CustomerId IN (
                                            SELECT a.StoreCustomerId FROM dbo.Store_CustomerRoleDetail a WHERE 1=1
                                            AND EXISTS (SELECT 1 FROM dbo.Store_CustomerRole a1 WHERE 1=1 AND a1.CustomerRoleId=a.CustomerRoleId AND a1.ChannelId='IsCustomActive' ) )
                                        AND NOT EXISTS (SELECT 1 FROM Store_ChannelDetails b WHERE 1=1 AND b.ActiveChannelId=t.ActiveChannelId AND b.DataId='" + SqlText(entity.DataId) + @"' )
                                        AND t.ChannelCode='" + SqlText(activeChannelsEntity.ChannelCode) + "'  and t.EnabledMark=1  ");

                            // 批量插入门店频道明细表
                            List<ChannelDetailsEntity> entities = new List<ChannelDetailsEntity>();
                            // The query above matches customers with IN rather than EXISTS,
                            // selecting the same kind of channels as the update path: enabled,
                            // same ChannelCode, a customer with an "IsCustomActive" role, and no
                            // row yet for this DataId.
                            ChannelDetailsEntity addEntitie = new ChannelDetailsEntity();


                            #region 插入库默认数据

                            foreach (var item in customerChannelsEntities)
                            {
                                // Copies start from the new entity; the fields set afterwards
                                // override its key, channel, category and audit values.
                                Obmevex.Util.Common.CommonMethod.Mapper<ChannelDetailsEntity, ChannelDetailsEntity>(entity, ref addEntitie);
                                addEntitie.ActiveChannelId = item.ActiveChannelId;//门店频道主ID
                                addEntitie.ChannelDetailId = Guid.NewGuid().ToString();//记录ID
                                addEntitie.ActiveCategoryId = 11; // 11 自动生成频道
                                addEntitie.CreateDate = DateTime.Now;
                                addEntitie.CreateUserId = item.CustomerId; ;
                                addEntitie.CreateUserName = item.CustomerId; ;
                                addEntitie.SortCode = 99;
                                if (entity.DataCategory.IsNotEmpty())
                                {
                                    addEntitie.DataCategory = entity.DataCategory;
                                }
                                else
                                {
                                    addEntitie.DataCategory = 1;
                                }
                                if (entity.DataId.IsNotEmpty())
                                {
                                    addEntitie.DataId = entity.DataId;
                                }
                                entities.Add(addEntitie);
                                addEntitie = new ChannelDetailsEntity();
                            }
                            // This is called even when no channel qualified and the list is empty.
                            this.BaseRepository("WSDataLink").Insert<ChannelDetailsEntity>(entities);
                            #endregion


                        }
                        catch (Exception eq)
                        {
                            // A failure here is only logged; the main row stays inserted.
                            Utils.Info("SaveEntity", "SaveEntity ChannelDetailsEntity;1.2 给已自定义频道未添加的客户新增 ;" + eq.Message);
                        }
                    }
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
        /// Removes rows physically rather than marking them, for every category and channel that
        /// has this DataId. It returns true when the delete count is above zero.
        /// </summary>
        public bool DeleteEntityByDataId(string dataId)
        {
            try
            {
                return this.BaseRepository("WSDataLink").Delete<ChannelDetailsEntity>(t => t.DataId == dataId) > 0;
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
