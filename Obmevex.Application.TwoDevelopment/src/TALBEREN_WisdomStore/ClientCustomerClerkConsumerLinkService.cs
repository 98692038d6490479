/*
 * Reads and writes Client_CustomerClerkConsumerLink rows through the "WSDataLink" repository. It
 * supports key lookups, a paged list joined to customer and consumer tables, a filtered list that
 * carries Client_ConsumerLink level data, single-row save and delete, a transactional save that
 * can also write a ConsumerLink row, and a clerk hand-over that re-points links and removes the
 * old clerk's rows. Filters come from a JSON string: each recognised key appends an AND clause and
 * adds a named DynamicParameters value, so filter values travel as parameters and not as SQL text.
 * Inside each try, an ExceptionEx is rethrown and any other exception is wrapped with
 * ThrowServiceException; the two transactional methods roll back first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ClientCustomerClerkConsumerLinkService : RepositoryFactory
    {
        /// <summary>
        /// Comma-separated list of the link table's eleven columns, all under the alias t, so any
        /// query that appends it must name the table with alias t. It is built once in the
        /// constructor and shared by GetList and GetWcfEntity.
        /// </summary>
        private string fieldSql;
        public ClientCustomerClerkConsumerLinkService()
        {
            #region 字段拼接
            fieldSql = @"
                t.CustomerClerkConsumerLinkId,
                t.CustomerId,
                t.CustomerClerkId,
                t.ConsumerId,
                t.OriginalId,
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
        /// 获取导购业务员客户关系列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkConsumerLinkEntity> GetList(string queryJson)
        {
            try
            {
               // Builds SELECT with fieldSql FROM Client_CustomerClerkConsumerLink t and no WHERE
               // clause, so the result holds every row of the table.
               StringBuilder strSql=new StringBuilder();
                strSql.Append(@"SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(@" FROM Client_CustomerClerkConsumerLink t ");
               return this.BaseRepository("WSDataLink").FindList<CustomerClerkConsumerLinkEntity>(strSql.ToString());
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
        /// 获取导购代理顾客表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件json</param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkConsumerModel> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // strSql collects the optional AND conditions that are appended after "where 1=1";
                // left empty, it applies no filter. For example, {"CustomerClerkId":"X"} adds "
                // and t.CustomerClerkId = @CustomerClerkId " and binds X as a string parameter.
                string strSql = "";
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();
                    if (!queryParam["CustomerClerkId"].IsEmpty())
                    {
                        string customerId = queryParam["CustomerClerkId"].ToString();
                        strSql += @" and t.CustomerClerkId = @CustomerClerkId ";
                        dp.Add("CustomerClerkId", customerId, DbType.String);
                    }
                }
                // Each column alias carries a Link_, Cus_, Con_ or OrgCus_ prefix and matches a
                // property name of CustomerClerkConsumerModel one for one. Renaming an alias
                // without also renaming its property breaks that match.
                StringBuilder strSql2 = new StringBuilder();
                strSql2.Append("SELECT ");
                strSql2.Append(@" t.CustomerClerkConsumerLinkId Link_CustomerClerkConsumerLinkId, t.CustomerId Link_CustomerId, t.CustomerClerkId Link_CustomerClerkId, 
                    t.ConsumerId Link_ConsumerId, t.OriginalId Link_OriginalId, t.CreateDate Link_CreateDate, t.CreateUserId Link_CreateUserId,
                    t.CreateUserName Link_CreateUserName, t.ModifyDate Link_ModifyDate, t.ModifyUserId Link_ModifyUserId, t.ModifyUserName Link_ModifyUserName,");
                strSql2.Append(@" a.CustomerIntId Cus_CustomerIntId, a.EnCode Cus_EnCode, a.LoginName Cus_LoginName, 
                    a.UserName Cus_UserName, a.Nickname Cus_Nickname,a.BrandName Cus_BrandName,
                    a.Province Cus_Province, a.City Cus_City, a.County Cus_County, a.Street Cus_Street, a.Address Cus_Address, a.Contact Cus_Contact, 
                    a.Mobile Cus_Mobile, a.SMSMobile Cus_SMSMobile, a.Tel Cus_Tel, a.Fax Cus_Fax, a.QQ Cus_QQ, a.Email Cus_Email, ");
                strSql2.Append(@" b.UniteId Con_UniteId, b.OpenId Con_OpenId, b.NickName Con_NickName,
                    b.City Con_City, b.Province Con_Province,
                    b.EnabledMark Con_EnabledMark, b.CreateDate Con_CreateDate, b.ModifyDate Con_ModifyDate, b.Mobile Con_Mobile, b.RealName Con_RealName,");
                // Client_CustomerMain is joined twice: alias a is reached through CustomerId and
                // feeds the Cus_ columns, and alias c is reached through OriginalId and feeds the
                // OrgCus_ columns. This segment has no trailing comma because FROM follows it.
                strSql2.Append(@" c.CustomerIntId OrgCus_CustomerIntId, c.EnCode OrgCus_EnCode, c.LoginName OrgCus_LoginName, 
                    c.UserName OrgCus_UserName, c.Nickname OrgCus_Nickname,c.BrandName OrgCus_BrandName,
                    c.Province OrgCus_Province, c.City OrgCus_City, c.County OrgCus_County, c.Street OrgCus_Street, c.Address OrgCus_Address, c.Contact OrgCus_Contact, 
                    c.Mobile OrgCus_Mobile, c.SMSMobile OrgCus_SMSMobile, c.Tel OrgCus_Tel, c.Fax OrgCus_Fax, c.QQ OrgCus_QQ, c.Email OrgCus_Email ");
                // Left joins keep a link row even when its customer, consumer or original customer
                // row is missing; the columns from the missing table then come back null.
                strSql2.Append(@" FROM Client_CustomerClerkConsumerLink t 
                                left join Client_CustomerMain a on(t.CustomerId=a.CustomerId) 
                                left join Client_ConsumerMain b on(t.ConsumerId=b.ConsumerMainId) 
                                left join Client_CustomerMain c on(t.OriginalId=c.CustomerId) where 1=1 "
                                + strSql);
                // The filter parameters and the Pagination object go together to the paged
                // FindList overload.
                return this.BaseRepository("WSDataLink").FindList<CustomerClerkConsumerModel>(strSql2.ToString(), dp, pagination);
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
        /// 获取导购代理顾客表实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public CustomerClerkConsumerLinkEntity GetEntity(string keyValue)
        {
            try
            {
                // The entity is looked up by its key value alone; no filter or join applies.
                return this.BaseRepository("WSDataLink").FindEntity<CustomerClerkConsumerLinkEntity>(keyValue);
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
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes only rows of the link table whose CustomerClerkConsumerLinkId equals
                // keyValue. Consumer and clerk tables are not touched.
                this.BaseRepository("WSDataLink").Delete<CustomerClerkConsumerLinkEntity>(t => t.CustomerClerkConsumerLinkId == keyValue);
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
        /// 保存导购代理顾客表表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CustomerClerkConsumerLinkEntity entity)
        {
            try
            {
                // A non-empty keyValue means update: Modify sets the key and ModifyDate before
                // Update runs. A null or empty keyValue means insert: Create assigns a new GUID
                // key and CreateDate.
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
        #region 对外服务
        public IEnumerable<ResCustomerClerkConsumerLinkModel> GetWcfPageList(Pagination pagination, string queryJson)
        {
            try
            {
                System.Text.StringBuilder strSql = new System.Text.StringBuilder();
                var dp = new DynamicParameters(new { });
                // Both tables are read with NOLOCK hints. The left join on ConsumerId adds
                // LevelNums and ParentConsumerId, which are null when no Client_ConsumerLink row
                // exists. A link row appears once for each matching ConsumerLink row.
                strSql.Append($@" SELECT t.CustomerClerkConsumerLinkId,t.CustomerId,t.CustomerClerkId,t.ConsumerId,t.OriginalId,t.CreateDate,t.CreateUserId,t.CreateUserName
			                ,a.LevelNums,a.ParentConsumerId
			                FROM Client_CustomerClerkConsumerLink t(NOLOCK)
			                LEFT JOIN dbo.Client_ConsumerLink a(NOLOCK) ON a.ConsumerId=t.ConsumerId
			                WHERE 1=1 ");
                // Each recognised key whose value IsNotEmpty adds an AND clause and a string
                // parameter of the same name, so keys combine as AND. For example,
                // {"CustomerId":"A","OpenId":"B"} returns only the links of customer A whose
                // consumer has OpenId B.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["CustomerClerkConsumerLinkId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.CustomerClerkConsumerLinkId=@CustomerClerkConsumerLinkId ");
                        dp.Add("CustomerClerkConsumerLinkId", queryParam["CustomerClerkConsumerLinkId"].ToString(), DbType.String);
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.CustomerId=@CustomerId ");
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                    }
                    if (queryParam["CustomerClerkId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.CustomerClerkId=@CustomerClerkId ");
                        dp.Add("CustomerClerkId", queryParam["CustomerClerkId"].ToString(), DbType.String);
                    }
                    if (queryParam["ConsumerId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.ConsumerId=@ConsumerId ");
                        dp.Add("ConsumerId", queryParam["ConsumerId"].ToString(), DbType.String);
                    }
                    if (queryParam["OriginalId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND t.OriginalId=@OriginalId ");
                        dp.Add("OriginalId", queryParam["OriginalId"].ToString(), DbType.String);
                    }
                    // OpenId and ConsumerCode are held in Client_ConsumerMain, so they are tested
                    // with EXISTS subqueries. Unlike a join to that table, the subquery cannot add
                    // extra result rows.
                    if (queryParam["OpenId"].IsNotEmpty())
                    {
                        strSql.Append(@" AND EXISTS (SELECT * FROM dbo.Client_ConsumerMain b(NOLOCK) WHERE 1=1 AND t.ConsumerId=b.ConsumerMainId AND b.OpenId=@OpenId) ");
                        dp.Add("OpenId", queryParam["OpenId"].ToString(), DbType.String);
                    }
                    if (queryParam["ConsumerCode"].IsNotEmpty())
                    {
                        strSql.Append(@" AND EXISTS (SELECT * FROM dbo.Client_ConsumerMain b(NOLOCK) WHERE 1=1 AND t.ConsumerId=b.ConsumerMainId AND b.ConsumerCode=@ConsumerCode) ");
                        dp.Add("ConsumerCode", queryParam["ConsumerCode"].ToString(), DbType.String);
                    }
                }
                // When pagination.IsEmpty() is true, the two-argument FindList returns the whole
                // filtered list; otherwise the paged overload is used.
                if (pagination.IsEmpty())
                {
                    return this.BaseRepository("WSDataLink").FindList<ResCustomerClerkConsumerLinkModel>(strSql.ToString(), dp);
                }
                return this.BaseRepository("WSDataLink").FindList<ResCustomerClerkConsumerLinkModel>(strSql.ToString(), dp, pagination);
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

        public ResCustomerClerkConsumerLinkModel GetWcfEntity(string keyValue)
        {
            try
            {
                // The query reuses fieldSql, so the row is mapped into
                // ResCustomerClerkConsumerLinkModel by the link table's column names.
                // FirstOrDefault returns null when no row has that key.
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                dp.Add("keyValue", keyValue, DbType.String);
                strSql.Append(@"SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(@" FROM Client_CustomerClerkConsumerLink t(nolock) where 1=1 and CustomerClerkConsumerLinkId=@keyValue");
                return this.BaseRepository("WSDataLink").FindList<ResCustomerClerkConsumerLinkModel>(strSql.ToString(), dp).FirstOrDefault();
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

        public void SaveWcfEntity(string keyValue, CustomerClerkConsumerLinkEntity entity,ConsumerLinkEntity consumerLink=null)
        {
            // The transaction is opened before the try so that the catch can roll it back. Every
            // write goes through db, and nothing is committed until both objects have been
            // handled.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {

                // With a non-empty keyValue, each non-empty object is updated exactly as given,
                // with no Modify call, so the caller must already have set its key. With an empty
                // keyValue, Create runs on each object before insert and gives it a fresh GUID and
                // CreateDate.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    if (Obmevex.Util.Extensions.IsNotEmpty(entity))
                    {
                        db.Update(entity);
                    }
                    if (Obmevex.Util.Extensions.IsNotEmpty(consumerLink))
                    {
                        db.Update(consumerLink);
                    }
                }
                else
                {
                    if (Obmevex.Util.Extensions.IsNotEmpty(entity))
                    {
                        entity.Create();
                        db.Insert(entity);
                    }
                    if (Obmevex.Util.Extensions.IsNotEmpty(consumerLink))
                    {
                        consumerLink.Create();
                        db.Insert(consumerLink);
                    }
                }

                db.Commit();
            }
            catch (Exception ex)
            {
                // Rolls back any Update or Insert already issued on db before the failure, then
                // translates the exception the same way as the other methods.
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

        public void ChangeCustomerClerkModel(string OriginalId, string CustomerClerkId)
        {
            // This lookup runs outside both the try and the transaction, so an exception here is
            // not rolled back or translated. Its result is used only for the log written after
            // commit.
            var old= GetEntity(OriginalId);
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                var dp = new DynamicParameters(new { });
                dp.Add("CustomerClerkId", CustomerClerkId, DbType.String);
                dp.Add("OriginalId", OriginalId, DbType.String);
                // Hand-over step: every link row owned by OriginalId moves its current clerk into
                // OriginalId, takes the new CustomerClerkId, and gets a fresh ModifyDate. For
                // example, a row with CustomerClerkId=A, called with (A, B), ends with
                // OriginalId=A and CustomerClerkId=B.
                var sqlUpdate = @" UPDATE t SET t.OriginalId=t.CustomerClerkId,t.CustomerClerkId=@CustomerClerkId,ModifyDate=GETDATE()  FROM  Client_CustomerClerkConsumerLink t WHERE 1=1 and t.CustomerClerkId=@OriginalId ";
                db.ExecuteBySql(sqlUpdate.ToString(), dp);

                // The deletes must follow the UPDATE, because they remove the old clerk's rows in
                // Client_CustomerClerk and Client_CustomerClerkLink. All three statements take
                // effect together at Commit, or none do.
                db.ExecuteBySql(@" delete t  FROM  dbo.Client_CustomerClerk t WHERE 1=1 and t.CustomerClerkId=@OriginalId ", dp);
                db.ExecuteBySql(@" delete t  FROM  dbo.Client_CustomerClerkLink t WHERE 1=1 and t.CustomerClerkId=@OriginalId ", dp);
                db.Commit();
                // The log is written only after a successful commit; it records the entity read
                // beforehand as JSON, the method name and the UPDATE text.
                Utils.WriteLog(old.ToJson(),"ChangeCustomerClerkModel", sqlUpdate ??"");
            }
            catch (Exception ex)
            {
                db.Rollback();
                if (ex is ExceptionEx)
                {
                    throw ex;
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
