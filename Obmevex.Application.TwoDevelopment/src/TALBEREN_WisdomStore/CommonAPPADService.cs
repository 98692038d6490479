/*
 * Reads and writes advertisement rows and their machine links through repositories named WSDBRead
 * for queries and WSDataLink for writes and transactions. The list queries build SQL text from a
 * shared column list and add filters as Dapper parameters taken from a JSON query string. Writes
 * stamp audit fields through the entity's Create and Modify, or set them by hand, before insert or
 * update. Deletion is a soft delete that flips the marks instead of removing rows. Every method
 * passes ExceptionEx on unchanged and wraps any other exception with
 * ExceptionEx.ThrowServiceException.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    using Dapper;
    using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
    using Obmevex.DataBase.Repository;
    using Obmevex.Util;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;

    public class CommonAPPADService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList, GetPageList and GetEntity, so a column added to the
        /// entity must also be added here to come back from those queries.
        /// </summary>
        private string fieldSql;
        public CommonAPPADService()
        {
            fieldSql = @"
                t.APPADId,
                t.StoreCustomerId,
                t.Title,
                t.CategoryId,
                t.GlobalMark,
                t.FileUrl,
                t.FileParameterJson,
                t.FileCoordinateJson,
                t.ADLinkUrl,
                t.ADLinkMark,
                t.BrowseNums,
                t.ShopMark,
                t.SystemMark,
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

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPADEntity> GetList(string queryJson)
        {
            try
            {
                // The isnull wrapper keeps rows whose DeleteMark is null from being dropped by an
                // unknown comparison, so only rows marked 1 are excluded.
                string judicialsql = " 1=1 and isnull(t.DeleteMark,'')<>1 ";

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CommonAPPAD t where " + judicialsql+" ");
                // The queryJson argument does not reach the SQL, so this returns every row that is
                // not soft-deleted.
                return this.BaseRepository("WSDBRead").FindList<CommonAPPADEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with its stack intact, while any other exception is
                // wrapped by ThrowServiceException so callers see one exception type; the same
                // pattern closes every method below.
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
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPADEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // queryJson must parse as a JSON object, because the keys below are read from it
                // without a null check on porder.
                JObject porder = queryJson.ToJObject();
                string judicialsql = " 1=1 and isnull(t.DeleteMark,'')<>1  ";
                var dp = new DynamicParameters(new { });

                if (!porder["keyword"].IsEmpty())
                {
                    string keyword = porder["keyword"].ToString();
                    judicialsql = judicialsql + " and t.Title like @keyword ";
                    // The keyword is bound as a parameter with wildcards on both sides. For
                    // example, "sale" matches the titles "Big sale" and "Salesroom".
                    dp.Add("keyword", "%" + keyword + "%", DbType.String);
                }

                // The StoreCustomers key filters on one tenant id taken as a single string, not a
                // list.
                if (!porder["StoreCustomers"].IsEmpty())
                {
                    string id = porder["StoreCustomers"].ToString();
                    judicialsql = judicialsql + " and (t.StoreCustomerId=@StoreCustomerId)";
                    dp.Add("StoreCustomerId", id, DbType.String);
                }


                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // The left join keeps ads whose tenant has no Store_CustomerMain row; for those,
                // StoreCustomerName comes back null.
                strSql.Append(fieldSql + ",c.LoginName  as StoreCustomerName");
                strSql.Append(" FROM Store_CommonAPPAD t left join Store_CustomerMain c on(t.StoreCustomerId =c.StoreCustomerId) where " + judicialsql);
                // The pagination object is passed to the repository along with the SQL, and the
                // paging is done there.
                return this.BaseRepository("WSDBRead").FindList<CommonAPPADEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CommonAPPADEntity GetEntity(string keyValue)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                dp.Add("APPADId", keyValue, DbType.String);
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The nolock hint reads the row without taking shared locks, so it may see data
                // from uncommitted writes.
                strSql.Append(" FROM Store_CommonAPPAD t(nolock)  where APPADId=@APPADId ");
                // FirstOrDefault returns null when no row has this key.
                return this.BaseRepository("WSDBRead").FindList<CommonAPPADEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// 绑定广告和机器
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="MachineIds"></param>
        public void SaveBindCommonAPPAD(string keyValue, string MachineIds)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();

                List<CommonAPPADMachineLinkEntity> ListCommonAPPADMachineLinkEntity = new List<CommonAPPADMachineLinkEntity>();
                // MachineIds is a comma-separated list, and its order decides each new link's
                // SortCode.
                string[] MachineIdList = MachineIds.Split(',');
                List<string> MachineIdSz = new List<string>(MachineIdList);

                // Existing links for this ad and the listed machines are loaded once, so the loop
                // can skip them without querying per machine.
                List<CommonAPPADMachineLinkEntity> oldlist = this.BaseRepository("WSDBRead").FindList<CommonAPPADMachineLinkEntity>(a => a.APPADId == keyValue && MachineIdSz.Contains(a.MachineId)).ToList();

                for (int i = 0; i < MachineIdList.Length; i++)
                {
                    var cou = oldlist.Where(a => a.APPADId == keyValue && a.MachineId == MachineIdList[i].ToString()).Count();

                    // Only machines not yet linked get a new row, so calling this again with the
                    // same list inserts nothing new.
                    if (cou <= 0)
                    {
                        CommonAPPADMachineLinkEntity APPADMachineLinkentity = new CommonAPPADMachineLinkEntity();
                        APPADMachineLinkentity.APPADMachineLinkId = Guid.NewGuid().ToString();
                        APPADMachineLinkentity.APPADId = keyValue;
                        APPADMachineLinkentity.MachineId = MachineIdList[i].ToString();
                        APPADMachineLinkentity.EnabledMark = 1;
                        APPADMachineLinkentity.DeleteMark = 0;
                        // SortCode is the machine's position in the input. For "m1,m2,m3" with m2
                        // already linked, m1 is inserted with 0 and m3 with 2.
                        APPADMachineLinkentity.SortCode = i;
                        APPADMachineLinkentity.CreateDate = DateTime.Now;
                        APPADMachineLinkentity.CreateUserId = userInfo.userId;
                        APPADMachineLinkentity.CreateUserName = userInfo.realName;
                        ListCommonAPPADMachineLinkEntity.Add(APPADMachineLinkentity);
                    }
                }
                // All new links go to WSDataLink in one Insert call after the loop.
                this.BaseRepository("WSDataLink").Insert<CommonAPPADMachineLinkEntity>(ListCommonAPPADMachineLinkEntity);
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
        /// 获取广告列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ResCommonAPPAD> GetResCommonAPPAD(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });

                // StoreCustomerId is returned under the alias UserId, and ModifyDate falls back to
                // CreateDate for rows never modified. No DeleteMark filter is applied unless the
                // query asks for one.
                strSql.Append(@" SELECT t.APPADId, t.StoreCustomerId UserId,t.Title,t.CategoryId,t.GlobalMark,t.FileUrl,t.FileParameterJson,t.FileCoordinateJson,t.ADLinkUrl,t.ADLinkMark,t.BrowseNums,t.ShopMark,t.SystemMark,t.EnabledMark,t.DeleteMark,t.SortCode,t.CreateDate,t.CreateUserId,t.CreateUserName,isnull(t.ModifyDate,t.CreateDate) ModifyDate,t.ModifyUserId,t.ModifyUserName FROM Store_CommonAPPAD t 
                                --inner JOIN Store_CommonAPPADMachineLink a  ON  a.APPADId=t.APPADId AND a.EnabledMark=1
                                WHERE 1=1 ");

                // An empty queryJson skips all filters, and each key present adds one AND clause
                // with a bound parameter.
                if (!queryJson.IsEmpty())
                {
                    JObject queryData = queryJson.ToJObject();

                    if (!queryData["StoreCustomerId"].IsEmpty())
                    {
                        strSql.Append(" and t.StoreCustomerId =@StoreCustomerId ");
                        dp.Add("StoreCustomerId", queryData["StoreCustomerId"].ToString(), DbType.String);
                    }
                    if (!queryData["APPADId"].IsEmpty())
                    {
                        strSql.Append(" and t.APPADId =@APPADId ");
                        dp.Add("APPADId", queryData["APPADId"].ToString(), DbType.String);
                    }

                    if (!queryData["CategoryId"].IsEmpty())
                    {
                        strSql.Append(" and t.CategoryId =@CategoryId ");
                        dp.Add("CategoryId", queryData["CategoryId"].ToString(), DbType.String);
                    }
                    if (!queryData["GlobalMark"].IsEmpty())
                    {
                        strSql.Append(" and t.GlobalMark =@GlobalMark ");
                        dp.Add("GlobalMark", queryData["GlobalMark"].ToString(), DbType.String);
                    }
                    if (!queryData["ADLinkMark"].IsEmpty())
                    {
                        strSql.Append(" and t.ADLinkMark =@ADLinkMark ");
                        dp.Add("ADLinkMark", queryData["ADLinkMark"].ToString(), DbType.String);
                    }
                    if (!queryData["EnabledMark"].IsEmpty())
                    {
                        strSql.Append(" and t.EnabledMark =@EnabledMark ");
                        dp.Add("EnabledMark", queryData["EnabledMark"].ToString(), DbType.String);
                    }

                    if (!queryData["DeleteMark"].IsEmpty())
                    {
                        strSql.Append(" and t.DeleteMark =@DeleteMark ");
                        dp.Add("DeleteMark", queryData["DeleteMark"].ToString(), DbType.String);
                    }
                }
                // A null pagination returns every matching row unpaged; otherwise the repository
                // pages the same SQL.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResCommonAPPAD>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResCommonAPPAD>(strSql.ToString(), dp, pagination);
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
        /// 根据指定条件获取实体列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CommonAPPADEntity> GetEntitiesByField(Expression<Func<CommonAPPADEntity, bool>> expression)
        {
            try
            {
                // The caller's expression goes to the WSDataLink repository as is, so the caller
                // must exclude soft-deleted rows itself.
                return this.BaseRepository("WSDataLink").IQueryable<CommonAPPADEntity>(expression);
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
        /// <param name="keyValue">主键值</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();

                // keyValue is a comma-separated list of ad ids, so one call can soft-delete
                // several ads. Ids with no matching row are skipped silently.
                List<string> APPADIdSz = new List<string>(keyValue.Split(','));

                List<CommonAPPADEntity> ListReleaseSubjectEntity = this.BaseRepository("WSDBRead").FindList<CommonAPPADEntity>(a => APPADIdSz.Contains(a.APPADId)).ToList();

                List<CommonAPPADEntity> ListCommonAPPADEntityL = new List<CommonAPPADEntity>();

                for (int i = 0; i < ListReleaseSubjectEntity.Count(); i++)
                {
                    CommonAPPADEntity en = new CommonAPPADEntity();
                    en = ListReleaseSubjectEntity[i];

                    // A soft delete sets DeleteMark to 1 and also disables the row, then records
                    // who made the change and when.
                    en.DeleteMark = 1;
                    en.EnabledMark = 0;
                    en.ModifyDate = DateTime.Now;
                    en.ModifyUserId = userInfo.userId;
                    en.ModifyUserName = userInfo.realName;

                    ListCommonAPPADEntityL.Add(en);
                }

                // All changed rows are written in one Update call on WSDataLink.
                this.BaseRepository("WSDataLink").Update<CommonAPPADEntity>(ListCommonAPPADEntityL);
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
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CommonAPPADEntity entity)
        {
            try
            {
                // A non-empty keyValue means edit, and an empty one means create; both branches
                // apply the same CDN rewrite first.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    //按配置把URL转为CDN URL
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y")
                    {
                        // The rewrite runs only when CDNUrlFlag is Y in either case. It replaces
                        // every occurrence of reqCDNUrl with CDNUrl. For example, with reqCDNUrl
                        // "A" and CDNUrl "B", "A/img/1.png" becomes "B/img/1.png".
                        if (!string.IsNullOrEmpty(entity.FileUrl))
                        {
                            entity.FileUrl = entity.FileUrl.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                        }
                    }

                    // Modify must run before Update so the key and modify fields are set on the
                    // entity that gets written.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<CommonAPPADEntity>(entity);
                }
                else
                {
                    //按配置把URL转为CDN URL
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y")
                    {
                        if (!string.IsNullOrEmpty(entity.FileUrl))
                        {
                            entity.FileUrl = entity.FileUrl.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                        }
                    }

                    // Create gives the entity a new key and default marks before Insert.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<CommonAPPADEntity>(entity);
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
        /// 删除广告和机器的绑定
        /// </summary>
        /// <param name="APPADId"></param>
        /// <param name="MachineId"></param>
        public void DeleteGLMachine(string APPADId, string MachineId)
        {
            try
            {
                // The delete runs only when both ids are given; otherwise the call does nothing.
                if (!string.IsNullOrEmpty(APPADId) && !string.IsNullOrEmpty(MachineId))
                {
                    // This removes the link row physically, unlike DeleteEntity's soft delete of
                    // ads.
                    this.BaseRepository("WSDataLink").Delete<CommonAPPADMachineLinkEntity>(a => a.APPADId == APPADId && a.MachineId == MachineId);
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

        public void SaveAPPADModel(CommonAPPADModel data)
        {
            // A transaction on WSDataLink is opened from a separate RepositoryFactory. The ad and
            // its activity content are then written through it together.
            var observer = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                var info = new CommonAPPADEntity();
                // When no ad entity is supplied, nothing is written and Commit is not reached.
                if (data.CommonAPPADEntity != null)
                {
                    info = data.CommonAPPADEntity;

                    var model = data.ActivityContentMainEntity;
                    // A null activity content leaves ADLinkUrl as the caller sent it.
                    if (data.ActivityContentMainEntity != null)
                    {
                        model = data.ActivityContentMainEntity;
                        // Content without an id is new: it gets a GUID, the ad's ADLinkUrl is
                        // pointed at that id, and the content is inserted.
                        if (model.ActivityContentMainId.IsEmpty())
                        {
                            model.ActivityContentMainId = Guid.NewGuid().ToString();
                            info.ADLinkUrl = model.ActivityContentMainId;
                            observer.Insert(model);
                            // The content insert is saved within the open transaction before the
                            // ad row is written.
                            observer.SaveChanges();
                        }
                        else
                        {
                            // For existing content, the ad is linked to it, its CreateDate is
                            // reset to now and its ModifyDate cleared, and the content row is
                            // updated.
                            info.ADLinkUrl = model.ActivityContentMainId;
                            info.CreateDate = DateTime.Now;
                            info.ModifyDate = null;
                            observer.Update(model);
                        }
                    }


                    // The ad's key decides between insert and update. Create and Modify are not
                    // called here, so the marks, sort code and user fields keep what the caller
                    // set.
                    if (string.IsNullOrEmpty(data.CommonAPPADEntity.APPADId))
                    {
                        data.CommonAPPADEntity.APPADId = Guid.NewGuid().ToString();
                        observer.Insert(data.CommonAPPADEntity);
                    }
                    else
                    {
                        observer.Update(data.CommonAPPADEntity);
                    }
                    // Commit makes the content and ad writes take effect together.
                    observer.Commit();
                }
            }
            catch (Exception ex)
            {
                // Any failure rolls back both writes before the exception is rethrown or wrapped.
                observer.Rollback();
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
    }
}
