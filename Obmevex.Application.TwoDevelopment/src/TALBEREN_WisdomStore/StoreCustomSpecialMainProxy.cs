/*
 * Reads and writes special zones (Store_CustomSpecialMain rows) together with their product, style
 * and channel detail rows, all through the WSDataLink repository. StoreCustomSpecialMainService
 * holds the SQL and the save logic, and StoreCustomSpecialMainBLL keeps one service and forwards
 * each call to it. Saving a zone request inserts or updates the main row, adds a channel detail
 * pointing at the new key on insert, and then may replace the product rows. Deleting a zone clears
 * channel details, products and styles before the main row. Each catch rethrows an ExceptionEx
 * unchanged and wraps anything else, via ThrowServiceException in the service and
 * ThrowBusinessException in the BLL.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Cache.Base;
using Obmevex.Cache.Factory;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Obmevex.Util.Common;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// BaseRepository comes from RepositoryFactory, and every repository call in this class passes
    /// the WSDataLink connection name.
    /// </summary>
    public class StoreCustomSpecialMainService : RepositoryFactory
    {
        /// <summary>
        /// Comma-separated column list shared by GetList, GetPageList and GetCustomActivityList. It
        /// names every mapped property of CustomSpecialMainEntity, so a new column has to be added
        /// here as well as on the entity.
        /// </summary>
        private string fieldSql;
        public StoreCustomSpecialMainService()
        {
            #region SQL
            // The t alias has to match the FROM clause of each query that appends this list.
            fieldSql=@"
                t.SpecialMainId,
                t.CustomerId,
                t.Title,
                t.SubTitle,
                t.CoverPicture,
                t.CategoryId,
                t.ActivityType,
                t.DiscountType,
                t.StyleMainId,
                t.StyleExtendJson,
                t.ShareLogo,
                t.ShareTitle,
                t.ShareDescription,
                t.StartDate,
                t.EndDate,
                t.SortCode,
                t.ProductEditMark,
                t.EnabledMark,
                t.DeleteMark,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
            #endregion
        }

        #region 获取数据

        /// <summary>
        /// 获取列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public IEnumerable<CustomSpecialMainEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                // Stays null unless the JSON gives ActivityType. The parameter object always
                // carries it, but it only matters when the ActivityType clause was appended.
                string activityType = null;
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // Only enabled zones (EnabledMark = 1) are returned. The 1=1 lets each optional
                // clause below begin with and.
                strSql.Append(" FROM Store_CustomSpecialMain t where 1=1 and EnabledMark = 1");
                if (queryJson.IsNotEmpty())
                {
                    JObject jsonObj = queryJson.ToJObject();
                    // The ActivityType filter is added only when the token passes IsNotEmpty. Its
                    // text is bound as @ActivityType rather than concatenated into the SQL.
                    if (jsonObj["ActivityType"].IsNotEmpty())
                    {
                        strSql.Append("and ActivityType=@ActivityType ");
                        activityType = jsonObj["ActivityType"].ToString();
                    }
                    // The style filter is switched on only by the text 1. Both
                    // {"StyleExtendJson":"1"} and {"StyleExtendJson":1} give the string 1 and add
                    // the clause, while "0" or "true" add nothing.
                    if (jsonObj["StyleExtendJson"].IsNotEmpty() && jsonObj["StyleExtendJson"].ToString() == "1")
                    {
                        strSql.Append("and StyleExtendJson is not null");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<CustomSpecialMainEntity>(strSql.ToString(), new { ActivityType = activityType });
            }
            catch (Exception ex)
            {
                // An ExceptionEx passes through unchanged, so an error that is already wrapped is
                // not wrapped twice. Any other exception becomes a service exception.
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
        /// 获取分页列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public IEnumerable<CustomSpecialMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // No WHERE clause is built here. Paging is handed to the FindList overload that
                // receives the Pagination.
                strSql.Append(" FROM Store_CustomSpecialMain t ");
                return this.BaseRepository("WSDataLink").FindList<CustomSpecialMainEntity>(strSql.ToString(), pagination);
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
        /// 获取单挑数据数据实体
        /// </summary>
        /// <param name="keyValue">实体主键</param>
        /// <returns></returns>
        public CustomSpecialMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Unlike the list methods, this lookup does not use fieldSql. It passes only the
                // key to FindEntity.
                return this.BaseRepository("WSDataLink").FindEntity<CustomSpecialMainEntity>(keyValue);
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

        /// <summary>
        /// 获取列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public IEnumerable<CustomActivityModel> GetCustomActivityList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                string customerId = null;
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // There is no EnabledMark filter here, unlike GetList, so disabled zones are
                // listed too.
                strSql.Append(" FROM Store_CustomSpecialMain t where 1=1  ");
                if (queryJson.IsNotEmpty())
                {
                    JObject jsonObj = queryJson.ToJObject();
                    // The customer filter is applied only when CustomerId is present. Without it,
                    // every zone in the table is returned.
                    if (jsonObj["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append("and t.CustomerId =@CustomerId");
                        customerId = jsonObj["CustomerId"].ToString();
                    }
                }
                // Newest zones come first. The order by is appended after the optional filter so
                // that it stays the last clause.
                strSql.Append(" order by t.CreateDate desc");
                // Rows are read as CustomActivityModel rather than the entity. @CustomerId is
                // bound to null when no filter was added.
                return this.BaseRepository("WSDataLink").FindList<CustomActivityModel>(strSql.ToString(), new { CustomerId = customerId });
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
        /// 获取列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public CustomActivityModel GetCustomActivityModel(string queryJson)
        {
            try
            {
                // Starts empty, so without a SpecialMainId in the JSON the query compares the key
                // with an empty string.
                string specialId = string.Empty;
                if (queryJson.IsNotEmpty())
                {
                    JObject jsonObj = queryJson.ToJObject();
                    if (jsonObj["SpecialMainId"].IsNotEmpty())
                    {
                        specialId = jsonObj["SpecialMainId"].ToString();
                    }
                }


                // The LEFT JOINs keep a zone that has no channel detail, in which case ChannelCode
                // and ActiveChannelId come back null. A zone linked through several
                // Store_ChannelDetails rows yields one row per link.
                string strSql = @"
select b.ChannelCode,b.ActiveChannelId,t.* from Store_CustomSpecialMain t 
LEFT JOIN Store_ChannelDetails a on a.DataId = t.SpecialMainId
LEFT JOIN Store_ActiveChannels b on b.ActiveChannelId = a.ActiveChannelId
where t.SpecialMainId =@SpecialMainId";

                // FirstOrDefault keeps only the first joined row, and gives null when no zone has
                // the key.
                return this.BaseRepository("WSDataLink").FindList<CustomActivityModel>(strSql, new { SpecialMainId = specialId }).FirstOrDefault();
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
        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">实体主键</param>
        public bool DeleteEntity(string keyValue)
        {
            // Commit runs only after all four deletes succeed. Any exception rolls the transaction
            // back before it is rethrown or wrapped.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // Child rows go first: channel details whose DataId is this key, then the zone's
                // product rows, then its style rows. The main row is deleted last.
                this.DeleteEntityByDataId(keyValue);
                this.DeleteProductEntityByMainId(keyValue);

                this.DeleteSpecialStyleBySpecialId(keyValue);
                // The result reports only on the main row. It is true when at least one
                // Store_CustomSpecialMain row was removed, even if there were no child rows. An
                // unknown key gives false and still commits.
                bool bResult = this.BaseRepository("WSDataLink").Delete<CustomSpecialMainEntity>(t => t.SpecialMainId == keyValue) > 0;
                db.Commit();
                return bResult;
            }
            catch (Exception ex)
            {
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
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public string SaveEntity(string keyValue, CustomSpecialMainEntity entity)
        {
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // A non-empty keyValue means update, and Modify stamps the key and ModifyDate
                // before Update. A null or empty key means insert, and Create generates the key.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    if (this.BaseRepository("WSDataLink").Update(entity) > 0)
                    {
                        // This commits and returns the key, both here and on insert. When the
                        // write affected zero rows, Commit still runs and the method returns an
                        // empty string.
                        db.Commit();
                        return entity.SpecialMainId;
                    }
                }
                else
                {
                    entity.Create();
                    bool result = this.BaseRepository("WSDataLink").Insert(entity) > 0;
                    if (result)
                    {
                        db.Commit();
                        return entity.SpecialMainId;
                    }
                }

                db.Commit();
            }
            catch (Exception ex)
            {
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
            return string.Empty;
        }

        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public string SaveEntity(string id, ReqCrCustomActivity data)
        {
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                CustomSpecialMainEntity entity = new CustomSpecialMainEntity();
                // Mapper copies matching members of the request onto the new entity. The next
                // lines then set CoverPicture from ActivityBanner and copy the mapped Title into
                // SubTitle, so SubTitle always equals Title.
                CommonMethod.Mapper(data, ref entity);
                entity.CoverPicture= data.ActivityBanner;
                entity.SubTitle = entity.Title;
                // With an id the zone is updated, otherwise it is inserted. In both cases
                // ActivityType is chosen from StyleMainId.
                if (!string.IsNullOrEmpty(id))
                {
                    entity.Modify(id);
                    // The style id is compared upper-cased, so this fixed id in any letter case
                    // gives ActivityType 4. Any other StyleMainId, or an empty or null one, gives
                    // 1.
                    if (data.StyleMainId.IsNotEmpty() && data.StyleMainId.ToUpper() == "EFD93E66-2BA5-441E-A16A-4EF960CFA867") 
                    {
                        entity.ActivityType = 4;
                    }
                    else 
                    {
                        entity.ActivityType = 1;
                    }

                    this.BaseRepository("WSDataLink").Update(entity);

                    // A zone switched to type 4 loses its product rows here. The product rebuild
                    // further down does not run for that style.
                    if (entity.ActivityType==4)
                    {
                        this.DeleteProductEntityByMainId(entity.SpecialMainId);
                    }
                }
                else
                {
                    entity.Create();
                    if (data.StyleMainId.IsNotEmpty() && data.StyleMainId.ToUpper() == "EFD93E66-2BA5-441E-A16A-4EF960CFA867")
                    {
                        entity.ActivityType = 4;
                    }
                    else
                    {
                        entity.ActivityType = 1;
                    }
                    this.BaseRepository("WSDataLink").Insert(entity);
                    // A new zone gets one Store_ChannelDetails row with ActiveCategoryId 21,
                    // DataCategory 1 and DataId set to the new SpecialMainId, in the channel named
                    // by the request.
                    var channeleEntity = new ChannelDetailsEntity()
                    {
                        ActiveCategoryId=21,
                        DataId=entity.SpecialMainId,
                        DataCategory=1,
                        ActiveChannelId=data.ActiveChannelId,
                        EnabledMark=1,
                        DeleteMark=0
                    };
                    // Passing null takes the insert branch of the ChannelDetailsEntity overload.
                    // With ActiveCategoryId 21, its copy step for category 1 does not run, so only
                    // this one row is added.
                    this.SaveEntity(null, channeleEntity);
                }

                // Products are rebuilt only when StyleMainId is non-empty and is not the fixed
                // style id: the zone's old rows are deleted and each request product is inserted.
                // With an empty StyleMainId, neither this block nor the type-4 delete runs, so
                // existing product rows stay.
                if (data.StyleMainId.IsNotEmpty() && data.StyleMainId.ToUpper() != "EFD93E66-2BA5-441E-A16A-4EF960CFA867")
                {
                    this.DeleteProductEntityByMainId(entity.SpecialMainId);
                    List<CustomSpecialProductEntity> productEntities = new List<CustomSpecialProductEntity>();
                    foreach (var item in data.Products)
                    {
                        productEntities.Add(new CustomSpecialProductEntity()
                        {
                            DataId = item.DataId,
                            DataCategory = item.DataCategory,
                            DataName = item.DataName,
                            EnabledMark = 1,
                            SpecialMainId = entity.SpecialMainId
                        });
                    }
                    // InsertProductEntity calls Create on each item, which gives it a new key, a
                    // CreateDate and SortCode 99.
                    this.InsertProductEntity(productEntities);

                }
                db.Commit();
                // The returned key is the id passed in on update, or the newly generated one on
                // insert.
                return entity.SpecialMainId;
            }
            catch (Exception ex)
            {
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
        /// 批量新增专区商品
        /// </summary>
        /// <param name="entitys">专区商品列表</param>
        /// <returns></returns>
        public bool InsertProductEntity(List<CustomSpecialProductEntity> entitys)
        {
            try
            {
                // Create runs on every item first, replacing any key, EnabledMark or SortCode the
                // item carried.
                foreach (CustomSpecialProductEntity entity in entitys)
                {
                    entity.Create();
                }
                // True when the batch insert reports at least one affected row.
                return this.BaseRepository("WSDataLink").Insert(entitys)>0;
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
        /// 根据专区主键删除专区商品
        /// </summary>
        /// <param name="specialMainId">专区主键</param>
        /// <returns></returns>
        public bool DeleteProductEntityByMainId(string specialMainId)
        {
            // Unlike its neighbours, this method has no catch, so a repository exception reaches
            // the caller unwrapped. Both callers in this class run it inside their own try.
            return this.BaseRepository("WSDataLink").Delete<CustomSpecialProductEntity>(t => t.SpecialMainId == specialMainId) > 0;
        }

        /// <summary>
        /// Returns the Store_ChannelDetails row with this ChannelDetailId, or null when none
        /// matches.
        /// </summary>
        public ChannelDetailsEntity GetChannelDetailEntity(string keyValue)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(" t.* ");
                // All columns of Store_ChannelDetails are read into ChannelDetailsEntity. The
                // nolock hint allows uncommitted reads.
                strSql.Append(" FROM Store_ChannelDetails t with(nolock) where 1=1 and t.ChannelDetailId =@ChannelDetailId");
                return this.BaseRepository("WSDataLink").FindList<ChannelDetailsEntity>(strSql.ToString(), new { ChannelDetailId = keyValue }).FirstOrDefault<ChannelDetailsEntity>();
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
        /// 保存实体数据【提交频道详细：1.1 将已添加的客户的记录失效||变为有效、1.2 给已自定义频道未添加的客户新增 】
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public void SaveEntity(string keyValue, ChannelDetailsEntity entity)
        {
            try
            {

                // With a key the row is updated, otherwise it is inserted. In either branch a
                // category-1 row may also be copied to other customers' channels, and failures in
                // that copy step are only logged.
                if (!string.IsNullOrEmpty(keyValue))
                {

                    //自定义的批量提交  变更状态会 触发  1.1 将已添加的客户的记录失效||变为有效、1.2 给已自定义频道未添加的客户新增 
                    if (entity.ActiveCategoryId == 1
                        && entity.EnabledMark == 1
                        && Obmevex.Util.Extensions.IsNotEmpty(entity.DataId)
                    )
                    {
                        // The stored row is read before the update so that its DeleteMark, DataId
                        // and DataCategory can be compared with the incoming values. If no row has
                        // keyValue, channel is null, the comparison below throws to the outer
                        // catch, and the update does not run.
                        var channel = GetChannelDetailEntity(keyValue);
                        if (channel.DeleteMark != entity.DeleteMark
                            || channel.DataId != entity.DataId
                        )
                        {
                            try
                            {
                                //失效或把商户商品更换
                                //1.1 将已添加的客户的记录失效||变为有效
                                var 原商品Id = channel.DataId;
                                // The incoming DataCategory is used only when it differs from the
                                // stored one and is non-empty. For example, stored 1 with incoming
                                // 3 gives 3, while stored 1 with incoming null gives 1.
                                var entityDataCategory = entity.DataCategory != channel.DataCategory
                                                        && Obmevex.Util.Extensions.IsNotEmpty(entity.DataCategory) ? entity.DataCategory : channel.DataCategory;
                                StoreActiveChannelsService storeActiveChannelsService = new StoreActiveChannelsService();
                                // The active channel of the incoming row supplies the ChannelCode
                                // that scopes both statements below.
                                ActiveChannelsEntity activeChannelsEntity = storeActiveChannelsService.GetEntity(entity.ActiveChannelId);
                                // Rewrites every detail row that still holds the old DataId in any
                                // channel with the same ChannelCode. Each gets the new DataId and
                                // category and the stored row's EnabledMark. Its DeleteMark
                                // becomes 1 only when the incoming DeleteMark is 1, and 0
                                // otherwise.
                                this.BaseRepository("WSDataLink").ExecuteBySql(@" update t set t.DataId=@DataId,t.DataCategory=@DataCategory,t.EnabledMark=@EnabledMark,t.DeleteMark=@DeleteMark FROM Store_ChannelDetails t where DataId=@OldDataId AND EXISTS(SELECT 1 FROM dbo.Store_ActiveChannels a WHERE 1=1 AND a.ActiveChannelId=t.ActiveChannelId AND ChannelCode=@ChannelCode); ",
                                    new { DataId = entity.DataId, DataCategory = entityDataCategory, EnabledMark = channel.EnabledMark, DeleteMark = (entity.DeleteMark == 1 ? 1 : 0), OldDataId = 原商品Id, ChannelCode = activeChannelsEntity.ChannelCode });


                                //1.2 给已自定义频道未添加的客户新增
                                if (entity.DeleteMark != 1
                                )
                                {
                                    // This block runs, and new copies are made, only when the row
                                    // is not being marked deleted, that is, when DeleteMark is
                                    // anything other than 1.
                                    new Application.TwoDevelopment.TALBEREN_WisdomStore.CustomerRoleDetailBLL().GetEntitiesByQuery(Obmevex.Util.Extensions.ToJson(new { ChannelId = "IsCustomActive" }), null);

                                    // Finds enabled channels with the same ChannelCode whose
                                    // customer holds a role with ChannelId IsCustomActive and that
                                    // have no detail row for the new DataId yet. A customer who
                                    // already holds the item therefore gets no duplicate.
                                    IEnumerable<ActiveChannelsEntity> list = this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>(@"
                                        SELECT * FROM Store_ActiveChannels t with(nolock) WHERE 1=1 AND EXISTS(
                                            SELECT a.StoreCustomerId FROM dbo.Store_CustomerRoleDetail a WHERE 1=1
                                            AND EXISTS (SELECT 1 FROM dbo.Store_CustomerRole a1 WHERE 1=1 AND a1.CustomerRoleId=a.CustomerRoleId AND a1.ChannelId='IsCustomActive' )
                                            AND a.StoreCustomerId=t.customerId)
                                        AND NOT EXISTS (SELECT 1 FROM Store_ChannelDetails b WHERE 1=1 AND b.ActiveChannelId=t.ActiveChannelId AND b.DataId=@DataId  )
                                        AND t.ChannelCode=@ChannelCode and t.EnabledMark=1 ",
                                        new { DataId = entity.DataId, ChannelCode = activeChannelsEntity.ChannelCode });
                                    List<ChannelDetailsEntity> channelDetailsEntities = new List<ChannelDetailsEntity>();


                                    ChannelDetailsEntity channelDetailsEntity = new ChannelDetailsEntity();
                                    foreach (ActiveChannelsEntity item in list)
                                    {
                                        // Each copy starts from the stored row, then takes the
                                        // target channel, a new key, ActiveCategoryId 11 and
                                        // SortCode 1. It is set enabled and not deleted, with the
                                        // customer id as its creator.
                                        CommonMethod.Mapper(channel, ref channelDetailsEntity);
                                        channelDetailsEntity.ActiveChannelId = item.ActiveChannelId;
                                        channelDetailsEntity.ChannelDetailId = Guid.NewGuid().ToString();
                                        channelDetailsEntity.ActiveCategoryId = 11;
                                        channelDetailsEntity.CreateDate = DateTime.Now;
                                        channelDetailsEntity.CreateUserId = item.CustomerId;
                                        channelDetailsEntity.CreateUserName = item.CustomerId;
                                        channelDetailsEntity.SortCode = 1;
                                        //添加时，非自定义的为有效状态
                                        channelDetailsEntity.EnabledMark = 1;
                                        channelDetailsEntity.DeleteMark = 0;//失效执行删除所以不需要设置



                                        // DataCategory falls back to 1 when the incoming row has
                                        // none.
                                        if (Obmevex.Util.Extensions.IsNotEmpty(entity.DataCategory))
                                        {
                                            channelDetailsEntity.DataCategory = entity.DataCategory;
                                        }
                                        else
                                        {
                                            channelDetailsEntity.DataCategory = 1;
                                        }
                                        if (Obmevex.Util.Extensions.IsNotEmpty(entity.DataId))
                                        {
                                            channelDetailsEntity.DataId = entity.DataId;
                                        }
                                        channelDetailsEntities.Add(channelDetailsEntity);
                                        // A new instance on each pass keeps every list entry a
                                        // distinct object. Reusing one would add the same object
                                        // several times, each holding only the last channel's
                                        // values.
                                        channelDetailsEntity = new ChannelDetailsEntity();
                                    }
                                    // The insert is skipped when no channel qualified.
                                    if (channelDetailsEntities.IsNotEmptyList())
                                    {
                                        this.BaseRepository("WSDataLink").Insert(channelDetailsEntities);
                                    }
                                }
                            }
                            catch (Exception e1)
                            {
                                // Failures in the copy step are logged and swallowed, so the row's
                                // own update below still runs.
                                Obmevex.Util.Utils.Info("SaveEntity", $"SaveEntity ChannelDetailsEntity;1.1 将已添加的客户的记录失效||变为有效、1.2 给已自定义频道未添加的客户新增 ;{e1.Message}");
                            }
                        }
                    }
                    // The incoming row is written with keyValue as its key, whether or not the
                    // copy step ran.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // The row is inserted first. Copies to other customers are made only for a row
                    // with ActiveCategoryId 1 that is enabled, not deleted and has a DataId.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);

                    //添加状态为选中，且自定义商品
                    if (entity.ActiveCategoryId == 1
                        && entity.EnabledMark == 1
                        && entity.DeleteMark == 0
                        && Obmevex.Util.Extensions.IsNotEmpty(entity.DataId)
                        )
                    {
                        //给新建加【添加的DataId商品】到已自定义专区客户

                        try
                        {
                            //给新建加【添加的DataId商品】到已自定义专区客户
                            StoreActiveChannelsService storeActiveChannelsService = new StoreActiveChannelsService();

                            ActiveChannelsEntity activeChannelsEntity = storeActiveChannelsService.GetEntity(entity.ActiveChannelId);

                            new Application.TwoDevelopment.TALBEREN_WisdomStore.CustomerRoleDetailBLL().GetEntitiesByQuery(Obmevex.Util.Extensions.ToJson(new { ChannelId = "IsCustomActive" }), null);

                            // Same selection as in the update branch, written with IN over the
                            // customer ids: enabled channels of this ChannelCode, owned by an
                            // IsCustomActive customer, that do not yet hold this DataId.
                            IEnumerable<ActiveChannelsEntity> list = this.BaseRepository("WSDataLink").FindList<ActiveChannelsEntity>(@"
                                        SELECT * FROM Store_ActiveChannels t with(nolock) WHERE 1=1 AND t.CustomerId IN (
                                            SELECT a.StoreCustomerId FROM dbo.Store_CustomerRoleDetail a WHERE 1=1
                                            AND EXISTS (SELECT 1 FROM dbo.Store_CustomerRole a1 WHERE 1=1 AND a1.CustomerRoleId=a.CustomerRoleId AND a1.ChannelId='IsCustomActive' ) )
                                        AND NOT EXISTS (SELECT 1 FROM Store_ChannelDetails b WHERE 1=1 AND b.ActiveChannelId=t.ActiveChannelId AND b.DataId=@DataId )
                                        AND t.ChannelCode=@ChannelCode  and t.EnabledMark=1  ",
                                        new { DataId = entity.DataId, ChannelCode = activeChannelsEntity.ChannelCode });



                            List<ChannelDetailsEntity> channelDetailsEntities = new List<ChannelDetailsEntity>();


                            ChannelDetailsEntity channelDetailsEntity = new ChannelDetailsEntity();

                            foreach (ActiveChannelsEntity item in list)
                            {
                                // Here each copy starts from the incoming row rather than a stored
                                // one, then gets the same overrides as in the update branch.
                                CommonMethod.Mapper(entity, ref channelDetailsEntity);
                                channelDetailsEntity.ActiveChannelId = item.ActiveChannelId;
                                channelDetailsEntity.ChannelDetailId = Guid.NewGuid().ToString();
                                channelDetailsEntity.ActiveCategoryId = 11;
                                channelDetailsEntity.CreateDate = DateTime.Now;
                                channelDetailsEntity.CreateUserId = item.CustomerId;
                                channelDetailsEntity.CreateUserName = item.CustomerId;
                                channelDetailsEntity.SortCode = 1;
                                //添加时，非自定义的为有效状态
                                channelDetailsEntity.EnabledMark = 1;
                                channelDetailsEntity.DeleteMark = 0;//失效执行删除所以不需要设置

                                if (Obmevex.Util.Extensions.IsNotEmpty(entity.DataCategory))
                                {
                                    channelDetailsEntity.DataCategory = entity.DataCategory;
                                }
                                else
                                {
                                    channelDetailsEntity.DataCategory = 1;
                                }
                                if (Obmevex.Util.Extensions.IsNotEmpty(entity.DataId))
                                {
                                    channelDetailsEntity.DataId = entity.DataId;
                                }
                                channelDetailsEntities.Add(channelDetailsEntity);
                                channelDetailsEntity = new ChannelDetailsEntity();
                            }
                            this.BaseRepository("WSDataLink").Insert(channelDetailsEntities);
                        }
                        catch (Exception e1)
                        {
                            // As in the update branch, errors here are logged and not rethrown, so
                            // the caller sees success once the insert above has run.
                            Obmevex.Util.Utils.Info("SaveEntity", $"SaveEntity ChannelDetailsEntity;1.2 给已自定义频道未添加的客户新增 ;{e1.Message}");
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
        /// 删除实体数据
        /// </summary>
        /// <param name="dataId">数据主键</param>
        public bool DeleteEntityByDataId(string dataId)
        {
            try
            {
                // Removes every Store_ChannelDetails row whose DataId equals the argument,
                // whatever its channel or ActiveCategoryId. Returns true when at least one row was
                // removed.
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

        public bool DeleteSpecialStyleBySpecialId(string specialId)
        {
            try
            {
                // Plain SQL with a bound parameter. Returns true when at least one
                // Store_CustomSpecialStyle row was deleted, and false when the zone had none.
                string sql = "delete from Store_CustomSpecialStyle where SpecialMainId = @SpecialMainId";
                return this.BaseRepository("WSDataLink").ExecuteBySql(sql, new { SpecialMainId = specialId }) > 0;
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

    /// <summary>
    /// Forwards each call to a StoreCustomSpecialMainService and adds a second layer of exception
    /// handling.
    /// </summary>
    public class StoreCustomSpecialMainBLL : StoreCustomSpecialMainIBLL
    {
        /// <summary>
        /// Created along with the BLL, so all calls on one BLL instance share the same service.
        /// </summary>
        private StoreCustomSpecialMainService storeCustomSpecialMainService = new StoreCustomSpecialMainService();

        #region 获取数据

        /// <summary>
        /// 获取列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public IEnumerable<CustomSpecialMainEntity> GetList(string queryJson)
        {
            try
            {
                return storeCustomSpecialMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Errors already wrapped by the service arrive as ExceptionEx and pass
                    // through. Only other exceptions become business exceptions.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取分页列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public IEnumerable<CustomSpecialMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeCustomSpecialMainService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>  
        /// 获取单挑数据数据实体
        /// </summary>
        /// <param name="keyValue">实体主键</param>
        /// <returns></returns>
        public CustomSpecialMainEntity GetEntity(string keyValue)
        {
            try
            {
                return storeCustomSpecialMainService.GetEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion

        /// <summary>
        /// 获取列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public IEnumerable<CustomActivityModel> GetCustomActivityList(string queryJson)
        {
            try
            {
                return storeCustomSpecialMainService.GetCustomActivityList(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// 获取列表数据 
        /// </summary>
        /// <param name="queryJson">查询条件集合Json</param>
        /// <returns>列表对象</returns>
        public CustomActivityModel GetCustomActivityModel(string queryJson)
        {
            try
            {
                return storeCustomSpecialMainService.GetCustomActivityModel(queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        #region 提交数据
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">实体主键</param>
        public bool DeleteEntity(string keyValue)
        {
            try
            {
                return storeCustomSpecialMainService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public string SaveEntity(string keyValue, CustomSpecialMainEntity entity)
        {
            try
            {
                // Returns the saved key, or an empty string when the service's write affected no
                // rows.
                return storeCustomSpecialMainService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        public string SaveEntity(string id, ReqCrCustomActivity data)
        {
            try
            {
                // Returns the zone key: the given id on update, or a new one on insert.
                return storeCustomSpecialMainService.SaveEntity(id, data);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion
    }
}
