/*
 * Builds and runs the SQL for rows of Store_CommonAPPSkinDetail and returns entities to the BLL
 * above. Read methods assemble a WHERE clause from optional queryJson keys, binding values as
 * Dapper parameters, and two of them share the fieldSql column list, which expects the table to be
 * aliased as t. Write methods do one of four things: soft-delete by setting marks, insert or
 * update through the entity's Create and Modify helpers, patch one field of a customer's
 * 'APPSkinStyleInfo' detail found through Store_CommonAPPSkinLink, or update a mapped batch inside
 * one transaction. The only state kept between calls is the column list.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar;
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
    /// Data access for skin details. Every query goes to the "WSDataLink" connection.
    /// Non-ExceptionEx errors are wrapped as service exceptions,
    /// and ExceptionEx is rethrown unchanged so it is never wrapped twice.
    /// </summary>
    public class CommonAPPSkinDetailService : RepositoryFactory
    {
        #region 构造函数和属性

        /// <summary>
        /// This column list is shared by GetList and GetPageList. Every entry is prefixed with t.,
        /// so any query that uses it must alias the table as t.
        /// </summary>
        private string fieldSql;

        public CommonAPPSkinDetailService()
        {
            // ParentAPPSkinName is left out because it is not a table column; GetPageList adds it
            // from its join.
            fieldSql = @"
                t.APPSkinDetailId,
                t.APPSkinId,
                t.ScenesId,
                t.SkinModel,
                t.SkinValue,
                t.SkinFont,
                t.ValueA,
                t.ValueB,
                t.ValueC,
                t.ValueD,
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

        #endregion

        #region 获取数据
        /// <summary>
        /// 获取商城通用设计列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinDetailEntity> GetList(string queryJson)
        {
            try
            {
                // 筛选
                string strWhere = @" 1=1 and isnull(t.DeleteMark,0)=0 and t.EnabledMark=1 ";
                // Values taken from queryJson are bound here by name rather than pasted into the
                // SQL. SkinModel is the one exception.
                var dp = new DynamicParameters(new { });
                // An empty queryJson skips parsing, so the query returns every row with
                // EnabledMark 1 and a DeleteMark that is null or 0.
                if (!queryJson.IsEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();
                    //设计基类
                    if (!queryParam["APPSkinId"].IsEmpty())
                    {
                        var APPSkinId = queryParam["APPSkinId"].ToString();
                        strWhere += " and t.APPSkinId=@APPSkinId ";
                        dp.Add("APPSkinId", APPSkinId);
                    }
                    //场景
                    if (!queryParam["ScenesId"].IsEmpty())
                    {
                        var ScenesId = queryParam["ScenesId"].ToString();
                        strWhere += " and t.ScenesId=@ScenesId ";
                        dp.Add("ScenesId", ScenesId);
                    }
                    //设计模式
                    if (!queryParam["SkinModel"].IsEmpty())
                    {
                        // SkinModel is converted to int before it is written into the SQL text.
                        // For example, {"SkinModel":"2"} produces ' and t.SkinModel=2 '.
                        int SkinModel = queryParam["SkinModel"].ToString().ToInt();
                        strWhere += $" and t.SkinModel={SkinModel} ";
                    }
                }
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // With only APPSkinId given, the final text is SELECT, the columns, FROM
                // Store_CommonAPPSkinDetail t(nolock) where 1=1, the mark tests, and ' and
                // t.APPSkinId=@APPSkinId '. The nolock hint reads without waiting for locks, so
                // rows that another transaction has not yet committed can appear.
                strSql.Append(" FROM Store_CommonAPPSkinDetail t(nolock) where " + strWhere);
                return this.BaseRepository("WSDataLink").FindList<CommonAPPSkinDetailEntity>(strSql.ToString(), dp);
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
        /// 获取商城通用设计列表
        /// </summary>
        /// <param name="queryJson">参数</param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinDetailEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Unlike GetList, disabled rows are kept and only rows with DeleteMark=1 are
                // excluded. A null mark passes this test through isnull.
                string strWhere = " 1=1 and isnull(t.DeleteMark,'')<>1  ";
                var dp = new DynamicParameters(new { });
                var queryParam = queryJson.ToJObject();
                // 查询条件               
                if (!queryParam["APPSkinId"].IsEmpty())
                {
                    string fkValue = queryParam["APPSkinId"].ToString();
                    strWhere += " and t.APPSkinId=@APPSkinId";
                    dp.Add("APPSkinId", fkValue);
                }
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // c.SkinName is aliased to ParentAPPSkinName so that it fills the entity's
                // NotMapped property. The left join keeps detail rows whose base record is
                // missing, and for those the name is null.
                strSql.Append(fieldSql + ",c.SkinName ParentAPPSkinName");
                strSql.Append(" FROM Store_CommonAPPSkinDetail t left join Store_CommonAPPSkin c on(t.APPSkinId=c.APPSkinId) where " + strWhere);
                // This is the pagination overload of FindList, so paging is applied to the joined
                // query.
                return this.BaseRepository("WSDataLink").FindList<CommonAPPSkinDetailEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取所有场景
        /// </summary>
        /// <param name="queryJson">参数</param>
        /// <returns></returns>
        public IEnumerable<object> GetScenesList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                // DISTINCT runs over the whole table with no mark filters, so scenes that appear
                // only on deleted or disabled rows are still listed.
                strSql.Append("SELECT DISTINCT ScenesId FROM Store_CommonAPPSkinDetail WHERE ScenesId is not null ");
                return this.BaseRepository("WSDataLink").FindList<object>(strSql.ToString());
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
        /// 获取商城通用设计实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public CommonAPPSkinDetailEntity GetEntity(string keyValue)
        {
            try
            {
                // The key goes straight to FindEntity and no mark filter is added here.
                return this.BaseRepository("WSDataLink").FindEntity<CommonAPPSkinDetailEntity>(keyValue);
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
        /// 获取当前基类下的详情
        /// </summary>
        /// <param name="appSkinId"></param>
        /// <returns></returns>
        public IEnumerable<CommonAPPSkinDetailEntity> GetListByAPPSkinId(string appSkinId)
        {
            try
            {
                // select * with no DeleteMark or EnabledMark test returns every row of the base
                // record, whether deleted or not.
                string strSql = "select * from Store_CommonAPPSkinDetail where APPSkinId=@APPSkinId ";
                var dp = new DynamicParameters(new { });
                dp.Add("APPSkinId", appSkinId);
                return this.BaseRepository("WSDataLink").FindList<CommonAPPSkinDetailEntity>(strSql, dp);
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
        /// </summary>
        /// <param name="keyValue">所有主键值 用逗号隔开</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The current login user's userId and realName are stamped onto each soft-deleted
                // row.
                UserInfo userInfo = LoginUserInfo.Get();

                // The ids are split on commas exactly as given, so 'a,b' becomes [a, b]. Ids that
                // match no row are simply skipped, and a repeated id still fetches its row only
                // once because the query tests membership in the list.
                var IdSz = new List<string>(keyValue.Split(','));
                var csys = this.BaseRepository("WSDataLink").FindList<CommonAPPSkinDetailEntity>(a => IdSz.Contains(a.APPSkinDetailId)).ToList();
                var csysdb = new List<CommonAPPSkinDetailEntity>();
                for (int i = 0; i < csys.Count(); i++)
                {
                    CommonAPPSkinDetailEntity csysdbs = new CommonAPPSkinDetailEntity();
                    csysdbs = csys[i];
                    // This is a soft delete: the row stays in the table, and these marks make
                    // GetList and GetPageList leave it out.
                    csysdbs.DeleteMark = 1;
                    csysdbs.EnabledMark = 0;

                    csysdbs.ModifyDate = DateTime.Now;
                    csysdbs.ModifyUserId = userInfo.userId;
                    csysdbs.ModifyUserName = userInfo.realName;
                    csysdb.Add(csysdbs);
                }
                // All changed rows go to the repository together in one Update call after the
                // loop.
                this.BaseRepository("WSDataLink").Update(csysdb);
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
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CommonAPPSkinDetailEntity entity)
        {
            try
            {
                // A non-empty keyValue means an edit: Modify sets the id to keyValue and sets
                // ModifyDate. Neither Create nor Modify on this entity sets any user id or name.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create assigns a new Guid id, CreateDate, EnabledMark=1 and DeleteMark=0
                    // before the insert.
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
        /// <summary>
        /// APP皮肤样式-自定义修改
        /// </summary>
        /// <param name="customer"></param>
        /// <param name="skinValue"></param>
        public void UpdateAPPSkinStyleInfo(string customer, string skinValue)
        {
            try
            {
                // The WHERE tests on p and a remove the extra rows the left joins would keep. A
                // match therefore needs a link for this customer, a detail with scene
                // 'APPSkinStyleInfo' and an enabled base record. The link's own EnabledMark is not
                // checked in this query.
                string strSql = @"select a.* from Store_CommonAPPSkin t
left join Store_CommonAPPSkinLink p on p.APPSkinId = t.APPSkinId  
left join Store_CommonAPPSkinDetail a on a.APPSkinId = t.APPSkinId 
where  p.StoreCustomerId =@StoreCustomerId 
and a.ScenesId ='APPSkinStyleInfo' and t.EnabledMark = 1";
                var dp = new DynamicParameters(new { });
                dp.Add("StoreCustomerId", customer);
                // The query has no ORDER BY, so if several details match, SQL does not fix which
                // one FirstOrDefault takes. Only that one row is updated.
                CommonAPPSkinDetailEntity ebk = this.BaseRepository("WSDataLink").FindList<CommonAPPSkinDetailEntity>(strSql, dp).FirstOrDefault();
                // When nothing matches, ebk is null and the method returns without writing
                // anything.
                if (ebk.IsNotEmpty())
                {
                    ebk.SkinValue = skinValue;
                    this.BaseRepository("WSDataLink").Update<CommonAPPSkinDetailEntity>(ebk);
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
        /// 更新主题颜色
        /// </summary>
        /// <param name="paramValue">参数值</param>
        ///  <param name="customerId">客户id</param>
        /// <returns></returns>
        public bool UpdateThemeColor(string customerId,string paramValue)
        {
            try
            {
                // This is the same lookup as in UpdateAPPSkinStyleInfo plus p.EnabledMark=1. A
                // disabled customer link therefore finds nothing, and the method returns false.
                string strSql = @"select a.* from Store_CommonAPPSkin t
left join Store_CommonAPPSkinLink p on p.APPSkinId = t.APPSkinId  
left join Store_CommonAPPSkinDetail a on a.APPSkinId = t.APPSkinId 
where  p.StoreCustomerId =@StoreCustomerId  AND p.EnabledMark=1 
and a.ScenesId ='APPSkinStyleInfo' and t.EnabledMark = 1";
                var dp = new DynamicParameters(new { });
                dp.Add("StoreCustomerId", customerId);
                CommonAPPSkinDetailEntity ebk = this.BaseRepository("WSDataLink").FindList<CommonAPPSkinDetailEntity>(strSql, dp).FirstOrDefault();
                if (ebk.IsNotEmpty())
                {
                    ebk.ValueA = paramValue;
                   // The theme colour is stored in ValueA. The method returns true only when
                   // Update reports more than zero affected rows.
                   return this.BaseRepository("WSDataLink").Update<CommonAPPSkinDetailEntity>(ebk)>0;
                }
                return false;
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
        /// 获取商城通用设计列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ResCommonAPPSkinDetail> GetResAPPSkins(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // The only filter here is EnabledMark=1; there is no DeleteMark test. The table is
                // named with its dbo schema.
                strSql.Append(" SELECT * FROM [dbo].[Store_CommonAPPSkinDetail] t with(nolock) WHERE 1=1 AND t.EnabledMark=1 ");
                if (!queryJson.IsEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();
                    if (!queryParam["APPSkinDetailId"].IsEmpty())
                    {
                        var value = queryParam["APPSkinDetailId"].ToString();
                        strSql.Append(" and t.APPSkinDetailId =@APPSkinDetailId ");
                        dp.Add("APPSkinDetailId", value);
                    }

                    if (!queryParam["APPSkinId"].IsEmpty())
                    {
                        var value = queryParam["APPSkinId"].ToString();
                        strSql.Append(" and t.APPSkinId =@APPSkinId ");
                        dp.Add("APPSkinId", value);
                    }

                    if (!queryParam["SkinModel"].IsEmpty())
                    {
                        var value = queryParam["SkinModel"].ToString();
                        strSql.Append(" and t.SkinModel =@SkinModel ");
                        dp.Add("SkinModel", value);
                    }

                    if (!queryParam["ScenesId"].IsEmpty())
                    {
                        var value = queryParam["ScenesId"].ToString();
                        strSql.Append(" and t.ScenesId =@ScenesId ");
                        dp.Add("ScenesId", value);
                    }
                    // For ScenesIds 'a,b' this adds the parameters ScenesIds0='a' and
                    // ScenesIds1='b' and the clause ' and t.ScenesId in (@ScenesIds0,@ScenesIds1)
                    // ', so each id stays bound as a parameter. If ScenesId is also given, both
                    // conditions must hold.
                    if (!queryParam["ScenesIds"].IsEmpty())
                    {
                        var value = queryParam["ScenesIds"].ToString().Split(',').ToList();
                        var names = new List<string>();
                        for (int i = 0; i < value.Count; i++)
                        {
                            names.Add("@ScenesIds" + i);
                            dp.Add("ScenesIds" + i, value[i]);
                        }
                        strSql.Append(" and t.ScenesId in (" + string.Join(",", names) + ") ");
                    }

                }
                // With or without paging, the query runs on the "WSDataLink" connection.
                if (pagination != null)
                    return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCommonAPPSkinDetail>(strSql.ToString(), dp, pagination);
                else
                    return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ResCommonAPPSkinDetail>(strSql.ToString(), dp);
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
        /// 批量保存(用于云端测试数据同步环境数据库)
        /// </summary>
        /// <param name="data">数据</param>
        public void SaveBatch(List<ResCommonAPPSkinDetail> data)
        {
            List<CommonAPPSkinDetailEntity> lsm = new List<CommonAPPSkinDetailEntity>();
            // The transaction is opened before the try so that the catch can roll it back. A
            // failure in either the mapping or the update undoes the whole batch.
            var db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                foreach (ResCommonAPPSkinDetail item in data)
                {
                    CommonAPPSkinDetailEntity detail = new CommonAPPSkinDetailEntity();
                    // CommonMethod.Mapper copies values from the transfer object into the new
                    // entity; which properties carry over is decided by that mapper.
                    CommonMethod.Mapper(item, ref detail);
                    lsm.Add(detail);
                }
                // Every mapped row goes through Update, not Insert, so items whose ids do not
                // already exist in this database are not added.
                db.Update(lsm);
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
        }
        #endregion
    }
}
