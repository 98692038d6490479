/*
 * Reads and writes machine records in Store_MachineMain through Dapper parameters and repository
 * calls. Queries use the WSDBRead connection and writes use WSDataLink; GetEntitysByField also
 * queries through WSDataLink. List methods start from a fixed SELECT, append a WHERE fragment only
 * for each key present in queryJson, and bind every value as a named parameter. The fieldSql
 * column list is built once in the constructor and shared by GetList, GetPageList and GetEntity.
 * Deletion is soft (DeleteMark 1, EnabledMark 0), and customer binding spans Store_MachineMain,
 * Store_CustomerMain and Store_CustomerMachineLink.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Application.Base.SystemModule;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class MachineMainService : RepositoryFactory
    {
        /// <summary>
        /// Column list written against the alias t, so any query that uses it must alias
        /// Store_MachineMain as t; a column added here changes the results of all three methods
        /// that use it.
        /// </summary>
        private string fieldSql;
        public MachineMainService()
        {
            fieldSql = @"
                t.MachineId,
                t.EnCode,
                t.Nickname,
                t.MachineSupplier,
                t.MachineBatchNo,
                t.MachineCode,
                t.MachineName,
                t.MachineSystem,
                t.MachineCreateDate,
                t.MachineInitMark,
                t.MachineAppId,
                t.WechatId,
                t.Avatar,
                t.CustTypeId,
                t.CustLevelId,
                t.Province,
                t.City,
                t.County,
                t.Street,
                t.Address,
                t.Contact,
                t.Mobile,
                t.SMSMobile,
                t.Tel,
                t.Fax,
                t.QQ,
                t.Email,
                t.SortCode,
                t.DeleteMark,
                t.EnabledMark,
                t.CheckMark,
                t.SystemMark,
                t.SMSMark,
                t.WifiMark,
                t.OnlineMark,
                t.AutoCheckMark,
                t.AutoCheckLastDate,
                t.ErrorCode,
                t.Attributes,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        /// <summary>
        /// 机器元机器列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<MachineMainEntity> GetList(string queryJson)
        {
            try
            {
                // isnull maps a NULL DeleteMark to 0, so rows with DeleteMark 0 or NULL are
                // returned and marked-deleted rows are not.
                string strWhere = " 1=1 and isnull(t.DeleteMark,'0')=0  ";
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT " + fieldSql);
                strSql.Append(" FROM Store_MachineMain t(nolock) where " + strWhere + " ");
                // An empty queryJson skips parsing and returns every non-deleted machine; each
                // filter is added only when its key is present and non-empty, and both bind their
                // values as strings.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (!queryParam["MachineCode"].IsEmpty())
                    {
                        dp.Add("MachineCode", queryParam["MachineCode"].ToString(), DbType.String);
                        strSql.Append(" and t.MachineCode=@MachineCode");

                    }
                    //是否生效
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString(), DbType.String);
                        strSql.Append(" and t.EnabledMark=@EnabledMark");
                    }
                }
                return this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(strSql.ToString(), dp);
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
        /// 机器元机器列表-分页
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<MachineMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // A NULL DeleteMark counts as 0 here as well, so rows never marked are listed.
                string strWhere = " 1=1 and isnull(t.DeleteMark,0)=0 ";
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                // The customer and advertisement filters use IN subqueries on the link tables
                // rather than joins, so each adds one parameter and no extra rows.
                if (!queryParam["StoreCustomerId"].IsEmpty())
                {
                    string StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                    dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                    strWhere = strWhere + " and t.MachineId in (select MachineId from Store_CustomerMachineLink where StoreCustomerId=@StoreCustomerId)";
                }
                if (!queryParam["APPADId"].IsEmpty())
                {
                    string APPADId = queryParam["APPADId"].ToString();
                    dp.Add("APPADId", APPADId, DbType.String);
                    strWhere = strWhere + " and t.MachineId in (select MachineId from Store_CommonAPPADMachineLink where APPADId=@APPADId)";
                }
                if (!queryParam["keyword"].IsEmpty())
                {
                    string keyword = queryParam["keyword"].ToString();
                    dp.Add("keyword", "%" + keyword + "%", DbType.String);
                    // Wraps the keyword for a contains match, e.g. abc becomes %abc%, and reuses
                    // one @keyword parameter in every LIKE. getable.LoginName only resolves
                    // because the left join below is appended before strWhere.
                    strWhere = strWhere + " and (t.EnCode like @keyword or t.Nickname like @keyword or t.MachineName like @keyword or t.MachineCode like @keyword or getable.LoginName like @keyword)";
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT " + fieldSql);
                strSql.Append(" FROM Store_MachineMain t ");
                // Left joins each machine to its linked customers through
                // Store_CustomerMachineLink. A machine linked to more than one customer appears
                // once per link, and an unlinked machine still appears with NULL customer columns.
                strSql.Append(" left join (select StoreCustomerId,EnCode,LoginName,MachineId from (select m.*,c.MachineId from Store_CustomerMain m(nolock)  left join Store_CustomerMachineLink c(nolock)  on(m.StoreCustomerId=c.StoreCustomerId)) linktable) getable on (t.MachineId=getable.MachineId) ");
                strSql.Append(" where " + strWhere);
                return this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(strSql.ToString(), dp, pagination);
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
        /// 机器列表-分页
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<MachineMainEntity> GetMachinePageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation = null)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // Only machines with EnabledMark 1 are listed, and no DeleteMark condition is
                // applied. The address and SMS fields come from the client customer c, not from
                // the machine row.
                strSql.Append(@" SELECT  c.LoginName,c.UserName CustomerName,t.MachineId,t.EnCode,t.MachineCode,t.MachineName,t.MachineAppId,t.WechatId,t.Avatar,c.Province,c.City,c.County,c.Street,c.Address,c.SMSMobile,t.SortCode,t.DeleteMark,t.EnabledMark,t.AutoCheckLastDate,t.ErrorCode,t.Attributes
			  ,a.StoreCustomerId,b.EnCode CusEnCode,b.UserName,b.Nickname,b.LoginName MLoginName,b.Mobile
			  FROM Store_MachineMain t WITH(nolock) 
			  LEFT JOIN Store_CustomerMachineLink a WITH(nolock) ON a.MachineId=t.MachineId
			  LEFT JOIN  Store_CustomerMain b WITH(nolock) on b.StoreCustomerId=a.StoreCustomerId
			  LEFT JOIN  dbo.Client_CustomerMain c WITH(NOLOCK) ON c.CustomerId=b.CustomerId
			  WHERE  1=1 and t.EnabledMark=1 ");
                // The ownership filter applies only when a relation with a non-empty OperatorType
                // and CustomerId is given and OperatorType is 0; any other OperatorType adds no
                // restriction.
                if (promoterRelation.IsNotEmpty() && !promoterRelation.OperatorType.IsEmpty() && promoterRelation.CustomerId.IsNotEmpty())
                {
                    //按上级归属
                    var cusId = promoterRelation.CustomerId;
                    if (promoterRelation.OperatorType == 0)
                    {
                        dp.Add("cusId", cusId, DbType.String);
                        // Keeps machines whose client customer is cusId itself or a direct child
                        // of cusId (ParentId equal to cusId); customers further down are not
                        // matched.
                        strSql.Append(@" AND EXISTS (SELECT 1 FROM dbo.Client_CustomerMain a1 with(nolock) WHERE  1=1 AND (c.ParentId=a1.CustomerId OR c.CustomerId=a1.CustomerId ) AND a1.CustomerId=@cusId  )  ");
                    }

                }
                var queryParam = queryJson.ToJObject();
                if (!queryParam["StoreCustomerId"].IsEmpty())
                {
                    string StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                    dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                    // Filters on the linked store customer b, so machines without a link are
                    // excluded whenever StoreCustomerId is given.
                    strSql.Append(" and b.StoreCustomerId =@StoreCustomerId ");
                }
                if (!queryParam["APPADId"].IsEmpty())
                {
                    string APPADId = queryParam["APPADId"].ToString();
                    dp.Add("APPADId", APPADId, DbType.String);
                    strSql.Append(" and t.MachineId in (select MachineId from Store_CommonAPPADMachineLink where APPADId=@APPADId)");
                }
                if (!queryParam["keyword"].IsEmpty())
                {
                    string keyword = queryParam["keyword"].ToString();
                    dp.Add("keyword", "%" + keyword + "%", DbType.String);
                    strSql.Append(" and (t.EnCode like @keyword or t.Nickname like @keyword or t.MachineName like @keyword or t.MachineCode like @keyword or b.LoginName like @keyword  or c.LoginName like @keyword )");
                }

                //是否游客机器（是否在线）
                if (!queryParam["CraeteDateStart"].IsEmpty() && !queryParam["CraeteDateEnd"].IsEmpty())
                {
                    string sTime = queryParam["CraeteDateStart"].ToString();
                    string eTime = queryParam["CraeteDateEnd"].ToString();
                    dp.Add("sTime", sTime, DbType.String);
                    dp.Add("eTime", eTime, DbType.String);
                    if (!queryParam["OnMark"].IsEmpty())
                    {
                        //游客机器
                        if (queryParam["OnMark"].ToInt() == 0)
                        {
                            strSql.Append(" and t.AutoCheckLastDate NOT BETWEEN @sTime AND @eTime ");
                        }
                        else
                        {
                            strSql.Append(" and t.AutoCheckLastDate BETWEEN @sTime AND @eTime ");
                        }
                    }
                    else
                    {
                        strSql.Append(" and t.AutoCheckLastDate BETWEEN @sTime AND @eTime ");
                    }
                }

                // A null pagination returns every matching row unpaged; otherwise the repository
                // applies the paging settings.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(strSql.ToString(), dp);

                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(strSql.ToString(), dp, pagination);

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
        /// 机器元机器实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public MachineMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Only the first id of a comma-separated key is used, e.g. m1,m2 looks up m1; a
                // null key stays null and is bound as the parameter value.
                keyValue = keyValue?.Split(',')[0]?.ToString();
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                dp.Add("MachineId", keyValue, DbType.String);
                strSql.Append("SELECT " + fieldSql);
                strSql.Append(" FROM Store_MachineMain t with(nolock) where MachineId=@MachineId ");
                // Returns null when no row matches; deleted rows are not excluded by this query.
                return this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(strSql.ToString(), dp).FirstOrDefault();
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
        /// 机器元机器实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public IEnumerable<MachineMainEntity> GetEntitysByField(System.Linq.Expressions.Expression<Func<MachineMainEntity, bool>> expression)
        {
            try
            {
                // Queries through the WSDataLink connection rather than WSDBRead, and passes the
                // expression to the repository unchanged.
                return this.BaseRepository("WSDataLink").IQueryable(expression);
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
        /// 机器-分页
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回列表</returns>
        public IEnumerable<ResMachineMain> GetResMachineMain(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append(@"SELECT ");
                strSql.Append(" t.MachineId ,t.EnCode ,t.Nickname ,t.MachineSupplier ,t.MachineBatchNo ,t.MachineCode ,t.MachineName ,t.MachineSystem ,t.MachineCreateDate ,t.MachineInitMark ,t.MachineAppId ,t.WechatId ,t.Avatar ,t.CustTypeId ,t.CustLevelId ,t.Province ,t.City ,t.County ,t.Street ,t.Address ,t.Contact ,t.Mobile ,t.SMSMobile ,t.Tel ,t.Fax ,t.QQ ,t.Email ,t.SortCode ,t.DeleteMark ,t.EnabledMark ,t.CheckMark ,t.SystemMark ,t.SMSMark ,t.WifiMark ,t.OnlineMark ,t.AutoCheckMark ,t.AutoCheckLastDate ,t.ErrorCode ,t.Attributes ,t.CreateDate ,t.CreateUserId ,t.CreateUserName ,t.ModifyDate ,t.ModifyUserId ,t.ModifyUserName ");
                strSql.Append(" FROM Store_MachineMain t");
                strSql.Append(" where 1=1 ");
                var queryParam = queryJson.ToJObject();
                // Builds one parameter per id, e.g. a,b gives @MachineId0 and @MachineId1 and the
                // clause t.MachineId in (@MachineId0,@MachineId1), so the list length sets the
                // parameter count. Without MachineIds no filter is added, and deleted or disabled
                // machines are included.
                if (!queryParam["MachineIds"].IsEmpty())
                {
                    string MachineIds = queryParam["MachineIds"].ToString();
                    string[] MachineIdArray = MachineIds.Split(',');
                    List<string> paramNames = new List<string>();
                    for (int i = 0; i < MachineIdArray.Length; i++)
                    {
                        dp.Add("MachineId" + i, MachineIdArray[i], DbType.String);
                        paramNames.Add("@MachineId" + i);
                    }
                    strSql.Append(" and t.MachineId in (" + string.Join(",", paramNames) + ") ");
                }
                if (pagination == null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResMachineMain>(strSql.ToString(), dp);
                }
                return this.BaseRepository("WSDBRead").FindList<ResMachineMain>(strSql.ToString(), dp, pagination);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The logged-in user supplies the modify stamp. Ids are split from keyValue and
                // matched against existing rows, and ids with no row are skipped.
                UserInfo userInfo = LoginUserInfo.Get();
                List<string> MachineIds = new List<string>();
                string[] arraykeys = keyValue.Split(',');
                for (int i = 0; i < arraykeys.Length; i++)
                {
                    MachineIds.Add(arraykeys[i]);
                }
                List<MachineMainEntity> MachineMainLst = this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(t => MachineIds.Contains(t.MachineId)).ToList();
                List<MachineMainEntity> lst = new List<MachineMainEntity>();
                for (int i = 0; i < MachineMainLst.Count(); i++)
                {
                    // A fresh entity carrying only the id, the two marks and the modify stamp is
                    // passed to Update, not the loaded row.
                    MachineMainEntity entity = new MachineMainEntity();
                    entity.MachineId = MachineMainLst[i].MachineId;
                    entity.DeleteMark = 1;
                    entity.EnabledMark = 0;
                    entity.ModifyDate = DateTime.Now;
                    entity.ModifyUserId = userInfo.userId;
                    entity.ModifyUserName = userInfo.realName;
                    lst.Add(entity);
                }
                this.BaseRepository("WSDataLink").Update<MachineMainEntity>(lst);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">机器元机器实体</param>
        public TData SaveEntity(string keyValue, MachineMainEntity entity)
        {
            TData obj = new TData();
            try
            {
                // A non-empty keyValue selects the update path; an empty or null one inserts a new
                // machine with a generated EnCode.
                if (!string.IsNullOrEmpty(keyValue))
                {

                    // When CDNUrlFlag is Y in either letter case, the request CDN prefix in Avatar
                    // is replaced with the configured CDN prefix before saving.
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.Avatar))
                    {
                        entity.Avatar = entity.Avatar.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }

                    // Only the first id of a comma-separated key is saved, and MachineId is set
                    // from it after Modify so the entity targets that row.
                    keyValue = keyValue.Split(',')[0];
                    entity.Modify(keyValue);
                    entity.MachineId = keyValue;
                    // Looks for active rows (DeleteMark 0, EnabledMark 1) that share MachineCode
                    // or EnCode. The machine's own row is skipped below, and for each other row a
                    // MachineCode clash is reported before an EnCode clash.
                    List<MachineMainEntity> MachineMainList = this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(a => (a.MachineCode == entity.MachineCode || a.EnCode == entity.EnCode) && a.DeleteMark == 0 && a.EnabledMark == 1).ToList();
                    if (MachineMainList.Count() > 0)
                    {
                        for (int i = 0; i < MachineMainList.Count(); i++)
                        {
                            if (MachineMainList[i].MachineId != entity.MachineId)
                            {
                                if (MachineMainList[i].MachineCode == entity.MachineCode)
                                {
                                    obj.Tag = 0;
                                    obj.Message = "机器唯一标识已存在!";
                                    return obj;
                                }
                                if (MachineMainList[i].EnCode == entity.EnCode)
                                {
                                    obj.Tag = 0;
                                    obj.Message = "机器序号必须唯一!";
                                    return obj;
                                }
                            }
                        }
                    }
                    // The six-character EnCode rule is checked after uniqueness, so a duplicate is
                    // reported first; a Tag 0 return leaves the database unchanged.
                    if (entity.EnCode.Length != 6)
                    {
                        obj.Tag = 0;
                        obj.Message = "机器序号必须6位唯一编号!";
                        return obj;
                    }
                    this.BaseRepository("WSDataLink").Update<MachineMainEntity>(entity);
                    obj.Tag = 1;
                }
                else
                {
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" && !string.IsNullOrEmpty(entity.Avatar))
                    {
                        entity.Avatar = entity.Avatar.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }

                    CodeRuleBLL codeRuleBLL = new CodeRuleBLL();
                    // The caller's EnCode is replaced by the next code from the MachineEnCode
                    // rule, and the uniqueness and length checks then run on that generated value.
                    string EnCode = codeRuleBLL.GetBillCode("MachineEnCode", "");
                    entity.EnCode = EnCode;
                    // On insert there is no own row to exclude, so any active row sharing
                    // MachineCode or the generated EnCode rejects the save.
                    List<MachineMainEntity> MachineMainList = this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(a => (a.MachineCode == entity.MachineCode || a.EnCode == entity.EnCode) && a.DeleteMark == 0 && a.EnabledMark == 1).ToList();
                    if (MachineMainList.Count() > 0)
                    {
                        for (int i = 0; i < MachineMainList.Count(); i++)
                        {
                            if (MachineMainList[i].MachineCode == entity.MachineCode)
                            {
                                obj.Tag = 0;
                                obj.Message = "机器唯一标识已存在!";
                                return obj;
                            }
                            if (MachineMainList[i].EnCode == entity.EnCode)
                            {
                                obj.Tag = 0;
                                obj.Message = "机器序号必须唯一!";
                                return obj;
                            }
                        }
                    }
                    if (entity.EnCode.Length != 6)
                    {
                        obj.Tag = 0;
                        obj.Message = "机器序号必须6位唯一编号!";
                        return obj;
                    }
                    entity.EnCode = EnCode;
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<MachineMainEntity>(entity);
                    obj.Tag = 1;
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    obj.Tag = 0;
                    obj.Message = ex.Message;
                    throw;
                }
                else
                {
                    obj.Tag = 0;
                    obj.Message = ex.Message;
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
            // Tag 1 here means the update or insert was issued.
            return obj;
        }
        public void MachineSelfCheck(MachineMainEntity entity)
        {
            try
            {
                // Does nothing when the entity, MachineId or AutoCheckLastDate is empty. It writes
                // only AutoCheckLastDate and leaves the modify stamp unchanged.
                if (entity.IsNotEmpty() && entity.MachineId.IsNotEmpty() && entity.AutoCheckLastDate.IsNotEmpty())
                {
                    var dp = new DynamicParameters(new { });
                    // AutoCheckLastDate is added without a DbType, so Dapper infers the parameter
                    // type from the value.
                    dp.Add("AutoCheckLastDate", entity.AutoCheckLastDate);
                    dp.Add("MachineId", entity.MachineId, DbType.String);
                    this.BaseRepository("WSDataLink").ExecuteBySql(" update Store_MachineMain set AutoCheckLastDate=@AutoCheckLastDate where MachineId=@MachineId ", dp);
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

        public void ExamForm(string keyValue)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();
                // Every listed id is looked up; ids without a row are skipped.
                List<string> MachineIdSz = new List<string>(keyValue.Split(','));
                List<MachineMainEntity> entitySZ = this.BaseRepository("WSDBRead").FindList<MachineMainEntity>(a => MachineIdSz.Contains(a.MachineId)).ToList();
                List<MachineMainEntity> entityExamSZ = new List<MachineMainEntity>();
                for (int i = 0; i < entitySZ.Count(); i++)
                {
                    MachineMainEntity entityExam = new MachineMainEntity();
                    // The loaded row itself is changed, so Update writes it back with CheckMark 1
                    // and a new modify stamp.
                    entityExam = entitySZ[i];
                    entityExam.CheckMark = 1;
                    entityExam.ModifyDate = DateTime.Now;
                    entityExam.ModifyUserId = userInfo.userId;
                    entityExam.ModifyUserName = userInfo.realName;
                    entityExamSZ.Add(entityExam);
                }
                this.BaseRepository("WSDataLink").Update<MachineMainEntity>(entityExamSZ);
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

        public void BindCustomer(string StoreCustomerId, string MachineId)
        {
            try
            {
                //根据会员绑定机器
                UserInfo userInfo = LoginUserInfo.Get();
                List<CustomerMachineLinkEntity> CustomerMachineLinkListAdd = new List<CustomerMachineLinkEntity>();
                List<MachineMainEntity> macList = new List<MachineMainEntity>();
                // MachineId may hold several comma-separated ids; the existing links for all of
                // them are read once, so each machine can be checked without another query.
                string[] MachineIds = MachineId.Split(',');
                List<CustomerMachineLinkEntity> CustomerMachineLinkList = this.BaseRepository("WSDBRead").FindList<CustomerMachineLinkEntity>(a => MachineIds.Contains(a.MachineId)).ToList();
                // The profile copied below comes from the first customer row for StoreCustomerId.
                // If there is none, CustomerMainList[0] throws before any write and the exception
                // is wrapped.
                List<CustomerMainEntity> CustomerMainList = this.BaseRepository("WSDBRead").FindList<CustomerMainEntity>(a => a.StoreCustomerId == StoreCustomerId).ToList();

                for (int i = 0; i < MachineIds.Length; i++)
                {
                    MachineMainEntity machineMainEntity = new MachineMainEntity();
                    machineMainEntity.MachineId = MachineIds[i].ToString();
                    // Each machine receives a copy of the customer's WeChat id, avatar, type,
                    // level, address and contact fields, plus the current modify stamp.
                    machineMainEntity.WechatId = CustomerMainList[0].WechatId;
                    machineMainEntity.Avatar = CustomerMainList[0].Avatar;
                    machineMainEntity.CustTypeId = CustomerMainList[0].CustTypeId;
                    machineMainEntity.CustLevelId = CustomerMainList[0].CustLevelId;
                    machineMainEntity.Province = CustomerMainList[0].Province;
                    machineMainEntity.City = CustomerMainList[0].City;
                    machineMainEntity.County = CustomerMainList[0].County;
                    machineMainEntity.Street = CustomerMainList[0].Street;
                    machineMainEntity.Address = CustomerMainList[0].Address;
                    machineMainEntity.Contact = CustomerMainList[0].Contact;
                    machineMainEntity.Mobile = CustomerMainList[0].Mobile;
                    machineMainEntity.SMSMobile = CustomerMainList[0].SMSMobile;
                    machineMainEntity.Tel = CustomerMainList[0].Tel;
                    machineMainEntity.Fax = CustomerMainList[0].Fax;
                    machineMainEntity.QQ = CustomerMainList[0].QQ;
                    machineMainEntity.Email = CustomerMainList[0].Email;
                    machineMainEntity.ModifyDate = DateTime.Now;
                    machineMainEntity.ModifyUserId = userInfo.userId;
                    machineMainEntity.ModifyUserName = userInfo.realName;
                    macList.Add(machineMainEntity);

                    // A link row is created only when the machine has no link at all. A machine
                    // already linked, to this or another customer, keeps its existing link, though
                    // its profile fields are still overwritten above.
                    if (CustomerMachineLinkList.Where(a => a.MachineId == MachineIds[i].ToString()).Count() <= 0)
                    {
                        CustomerMachineLinkEntity CustomerMachineLinkEntity = new CustomerMachineLinkEntity();
                        CustomerMachineLinkEntity.CustomerMachineLinkId = Guid.NewGuid().ToString();
                        CustomerMachineLinkEntity.StoreCustomerId = StoreCustomerId;
                        CustomerMachineLinkEntity.MachineId = MachineIds[i].ToString();
                        CustomerMachineLinkEntity.EnabledMark = 1;
                        CustomerMachineLinkEntity.DeleteMark = 0;
                        // SortCode is the machine's position in the id list, e.g. 0 for the first
                        // id.
                        CustomerMachineLinkEntity.SortCode = i;
                        CustomerMachineLinkEntity.CreateDate = DateTime.Now;
                        CustomerMachineLinkEntity.CreateUserId = userInfo.userId;
                        CustomerMachineLinkEntity.CreateUserName = userInfo.realName;
                        CustomerMachineLinkListAdd.Add(CustomerMachineLinkEntity);
                    }
                }
                this.BaseRepository("WSDataLink").Update<MachineMainEntity>(macList);
                this.BaseRepository("WSDataLink").Insert<CustomerMachineLinkEntity>(CustomerMachineLinkListAdd);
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
        public void CancelBindCustomer(string MachineId)
        {
            try
            {
                List<string> MachineIdss = new List<string>();
                string[] arraykeys = MachineId.Split(',');
                for (int i = 0; i < arraykeys.Length; i++)
                {
                    MachineIdss.Add(arraykeys[i]);
                }
                // Hard-deletes every link row for the listed machines, whichever customer it
                // belongs to; the customer fields that BindCustomer copied onto the machines are
                // left as they are.
                this.BaseRepository("WSDataLink").Delete<CustomerMachineLinkEntity>(a => MachineIdss.Contains(a.MachineId));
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
    }
}
