/*
 * Reads and writes store-customer rows in Store_CustomerMain through the "WSDataLink" repository.
 * Reads build parameterised SQL: optional filters are taken from a JSON string, and each filter
 * appends one condition and adds one Dapper parameter. Writes go through CustomerMainEntity.
 * Create and Modify stamp ids, dates and the logged-in user. Deletion and review load the rows
 * named in a comma-separated key list and write back changed flags. Saving a new customer
 * generates a per-row key and stores the password only in derived form. Any failure that is not
 * already an ExceptionEx is wrapped by ExceptionEx.ThrowServiceException.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Inherits BaseRepository from RepositoryFactory, so this.BaseRepository("WSDataLink") reaches
    /// the store database.
    /// </summary>
    public class CustomerMainService : RepositoryFactory
    {
        #region 构造函数和属性
        /// <summary>
        /// Column list used by GetList and GetPageList. Every column is prefixed with the alias t,
        /// so those queries must give Store_CustomerMain that alias.
        /// </summary>
        private string fieldSql;
        public CustomerMainService()
        {
            // Built once per instance. Because CustomerMainBLL holds a static service, in practice
            // this string is built once and then only read.
            fieldSql = @"
                t.StoreCustomerId,
                t.CustomerId,
                t.EnCode,
                t.LoginName,
                t.LoginPassword,
                t.ManaPassword,
                t.PassKey,
                t.WechatId,
                t.UserName,
                t.Nickname,
                t.Avatar,
                t.Sex,
                t.QRCodePay,
                t.QRCodeKF,
                t.BrandName,
                t.BrandADNote,
                t.Birthday,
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
                t.RealUserMark,
                t.InformationMark,
                t.Description,
                t.GrandParentId,
                t.ParentId,
                t.ClassList,
                t.Attributes,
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
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CustomerMainEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new Dapper.DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The isnull keeps rows whose DeleteMark is null or 0, which hides soft-deleted
                // rows (DeleteMark 1). "where 1=1" lets each filter below start with " and".
                strSql.Append(" FROM Store_CustomerMain t(nolock) where 1=1 and isnull(t.DeleteMark,'0')=0  ");
                // With no JSON, every row that is not deleted comes back unfiltered.
                if (!queryJson.IsEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();

                    // Each key present in the JSON adds an exact match. For example,
                    // {"LoginName":"x"} appends " and LoginName=@LoginName" with the value x, and
                    // the missing CustomerId and EnCode add nothing.
                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                        strSql.Append(" and CustomerId=@CustomerId");
                    }
                    if (!queryParam["LoginName"].IsEmpty())
                    {
                        dp.Add("LoginName", queryParam["LoginName"].ToString());
                        strSql.Append(" and LoginName=@LoginName");
                    }
                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        dp.Add("EnCode", queryParam["EnCode"].ToString());
                        strSql.Append(" and EnCode=@EnCode");
                    }
                }
                // The SQL text and its parameters are built in step, so every @name in the string
                // has a matching dp entry.
                return this.BaseRepository("WSDataLink").FindList<CustomerMainEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Non-ExceptionEx errors are wrapped here as service exceptions; the BLL then
                    // passes them on without wrapping them again.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<CustomerMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();

                var dp = new Dapper.DynamicParameters(new { });

                // This query excludes only DeleteMark 1, so null and 0 both pass, since isnull
                // turns null into '', which is not 1. GetList instead keeps only null or 0, so a
                // row with any other non-1 value would show here but not there.
                string queryStr = " and isnull(t.DeleteMark,'')<>1 ";
                //关键字（编码、账户、姓名）
                if (!queryParam["keyword"].IsEmpty())
                {
                    // The keyword is matched as a substring of code, login name or user name. For
                    // example, "01" becomes the parameter "%01%", and one parameter serves all
                    // three LIKEs.
                    string keyword = queryParam["keyword"].ToString();
                    queryStr += " and (t.EnCode like @keyword or t.LoginName like @keyword or t.UserName like @keyword)";
                    dp.Add("keyword", "%" + keyword + "%");
                }

                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql ?? "");
                // Each subquery takes the first area name whose F_AreaId equals the stored
                // province, city or county id. It reads the table through a three-part name in
                // another database, so both databases must be reachable on the same server. The
                // aliases fill the NotMapped name properties, and a missing area gives null.
                strSql.Append(",(select top 1 F_AreaName from DALVIRO_Admin76.dbo.LR_BASE_AREA where F_AreaId=t.Province) ProvinceName,");
                strSql.Append("(select top 1 F_AreaName from DALVIRO_Admin76.dbo.LR_BASE_AREA where F_AreaId=t.City) CityName,");
                strSql.Append("(select top 1 F_AreaName from DALVIRO_Admin76.dbo.LR_BASE_AREA where F_AreaId=t.County) CountyName");
                // The filter text is concatenated, but user input reaches SQL only through
                // @keyword.
                strSql.Append(" FROM Store_CustomerMain t where 1=1 " + queryStr);

                // The pagination object goes to the repository, which applies paging to this
                // query.
                return this.BaseRepository("WSDataLink").FindList<CustomerMainEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取门店客户管理实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CustomerMainEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by primary key alone; DeleteMark is not checked, so a
                // soft-deleted row is still returned.
                return this.BaseRepository("WSDataLink").FindEntity<CustomerMainEntity>(keyValue);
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
        /// 获取基础档案实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public CustomerMainEntity GetEntityByField(Expression<Func<CustomerMainEntity, bool>> expression)
        {
            try
            {
                // Returns the first entity that matches the expression, or null when none does.
                return this.BaseRepository("WSDataLink").IQueryable<CustomerMainEntity>(expression).FirstOrDefault();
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

        #region 数据处理
        /// <summary>
        /// 获取门店客户登录信息
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResCustomerLogin> GetResCustomer(string queryJson)
        {
            var strSql = new StringBuilder();
            var dp = new Dapper.DynamicParameters(new { });
            // StoreCustomerId is returned under the alias userid. The left join adds the client
            // record's EnCode as CustomerEnCode, which is null when no Client_CustomerMain row has
            // the same CustomerId. Unlike GetList, deleted rows are not filtered out.
            strSql.Append(" SELECT a.StoreCustomerId userid ," +
                "a.CustomerId,a.EnCode,a.LoginName,a.UserName,a.Nickname," +
                "a.Avatar,a.Mobile,a.CreateDate,a.QRCodePay,a.QRCodeKF," +
                "a.Description,a.EnabledMark,a.CheckMark,a.SystemMark,a.Province," +
                "a.City,a.County,a.Street,a.Address," +
                "a.Contact,a.BrandName,a.BrandADNote ,b.EnCode CustomerEnCode" +
                " FROM Store_CustomerMain a(nolock) LEFT JOIN Client_CustomerMain b(nolock) ON b.CustomerId=a.CustomerId where 1=1 ");
            try
            {
                if (!queryJson.IsEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();

                    if (!queryParam["LoginName"].IsEmpty())
                    {
                        string LoginName = queryParam["LoginName"].ToString();
                        // A single LoginName value matches either the login name or the user name,
                        // so it works as a combined account lookup.
                        strSql.Append(" and ( a.LoginName =@LoginName or " +
                            " a.UserName =@LoginName )  ");
                        dp.Add("LoginName", LoginName);
                    }
                    if (!queryParam["StoreCustomerId"].IsEmpty())
                    {
                        string StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                        strSql.Append(" and " + " a.StoreCustomerId =@StoreCustomerId  ");
                        dp.Add("StoreCustomerId", StoreCustomerId);
                    }
                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        string EnCode = queryParam["EnCode"].ToString();
                        strSql.Append(" and " + " a.EnCode =@EnCode  ");
                        dp.Add("EnCode", EnCode);
                    }
                }
                var dbFactory = new RepositoryFactory();
                var repository = dbFactory.BaseRepository("WSDataLink");

                // With no filters in the JSON, every store customer is returned.
                return repository.FindList<ResCustomerLogin>(strSql.ToString(), dp);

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
        /// 获取会员集合
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResStoreAccountInfo> GetStoreAccountList(string queryJson, Pagination pagination)
        {
            var strSql = new StringBuilder();
            var dp = new Dapper.DynamicParameters(new { });
            // OnLineMark looks at this customer's enabled links to enabled machines and takes the
            // OnlineMark of the machine with the latest AutoCheckLastDate. It is 0 when no such
            // machine exists or its mark is null.
            strSql.Append(" SELECT StoreCustomerId UserId," +
                "a.CustomerId,a.EnCode,a.LoginName,a.UserName,a.Nickname," +
                "a.Avatar,a.Mobile,a.CreateDate,a.QRCodePay,a.QRCodeKF," +
                "a.Description,a.EnabledMark,a.CheckMark,a.SystemMark,a.Province," +
                "a.City,a.County,a.Street,a.Address," +
                "a.Contact,a.BrandName,a.BrandADNote\r\n                " +
                ",ISNULL((SELECT TOP 1 a2.OnlineMark FROM dbo.Store_CustomerMachineLink a1(nolock) LEFT JOIN dbo.Store_MachineMain a2(nolock) ON a1.MachineId=a2.MachineId WHERE a2.EnabledMark=1 AND a1.EnabledMark=1 AND a1.StoreCustomerId=a.StoreCustomerId ORDER BY a2.AutoCheckLastDate DESC ),0) OnLineMark FROM Store_CustomerMain a(nolock) where 1=1 ");
            try
            {
                if (!queryJson.IsEmpty())
                {
                    JObject queryParam = queryJson.ToJObject();

                    if (!queryParam["CustomerId"].IsEmpty())
                    {
                        string CustomerId = queryParam["CustomerId"].ToString();
                        strSql.Append(" and a.CustomerId =@CustomerId ");
                        dp.Add("CustomerId", CustomerId);
                    }
                    if (!queryParam["StoreCustomerId"].IsEmpty())
                    {
                        string StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                        strSql.Append(" and " + " a.StoreCustomerId =@StoreCustomerId  ");
                        dp.Add("StoreCustomerId", StoreCustomerId);
                    }
                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        string EnCode = queryParam["EnCode"].ToString();
                        strSql.Append(" and " + " a.EnCode =@EnCode  ");
                        dp.Add("EnCode", EnCode);
                    }
                    if (!queryParam["SearchString"].IsEmpty())
                    {
                        string SearchString = queryParam["SearchString"].ToString();
                        // SearchString matches rows whose CustomerId or ParentId equals it.
                        strSql.Append(" and ( " + " a.CustomerId =@SearchString " +
                            " or " + " a.ParentId =@SearchString ) ");
                        dp.Add("SearchString", SearchString);
                    }
                }
                var dbFactory = new RepositoryFactory();
                var repository = dbFactory.BaseRepository("WSDataLink");

                // A null pagination returns the whole filtered list; otherwise the repository
                // pages it.
                return pagination == null
                    ? repository.FindList<ResStoreAccountInfo>(strSql.ToString(), dp)
                    : repository.FindList<ResStoreAccountInfo>(strSql.ToString(), dp, pagination);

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
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();
                // Ids are split on commas with no trimming. For example, "a,b" gives ["a","b"],
                // while "a, b" gives "a" and " b", and " b" matches only a stored id with that
                // leading space.
                string[] StoreCustomerIds = keyValue.Split(',');
                var StoreCustomerIdSz = new List<string>(StoreCustomerIds);
                // Only ids that exist are loaded. Unknown ids are skipped without error, and
                // repeated ids still load each row once.
                List<CustomerMainEntity> data = this.BaseRepository("WSDataLink").FindList<CustomerMainEntity>(t =>
                 StoreCustomerIdSz.Contains(t.StoreCustomerId)
                ).ToList();

                List<CustomerMainEntity> dataEntityList = new List<CustomerMainEntity>();
                for (int i = 0; i < data.Count(); i++)
                {
                    // A fresh entity carries only the id, CustomerId, DeleteMark 1, EnabledMark 0
                    // and the modify stamp. This is a soft delete that leaves the row in the
                    // table.
                    CustomerMainEntity dataEntity = new CustomerMainEntity();

                    dataEntity.StoreCustomerId = data[i].StoreCustomerId;
                    dataEntity.CustomerId = data[i].CustomerId;
                    dataEntity.DeleteMark = 1;
                    dataEntity.EnabledMark = 0;
                    dataEntity.ModifyDate = DateTime.Now;
                    dataEntity.ModifyUserId = userInfo.userId;
                    dataEntity.ModifyUserName = userInfo.realName;

                    dataEntityList.Add(dataEntity);
                }
                // All marked rows are passed to the repository in one Update call; an empty list
                // is passed when no id matched.
                this.BaseRepository("WSDataLink").Update<CustomerMainEntity>(dataEntityList);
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
        /// 审核数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void ExamForm(string keyValue)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();
                string[] StoreCustomerIds = keyValue.Split(',');
                var StoreCustomerIdSz = new List<string>(StoreCustomerIds);
                List<CustomerMainEntity> data = this.BaseRepository("WSDataLink").FindList<CustomerMainEntity>(t =>
                 StoreCustomerIdSz.Contains(t.StoreCustomerId)
                ).ToList();

                List<CustomerMainEntity> dataEntityList = new List<CustomerMainEntity>();
                for (int i = 0; i < data.Count(); i++)
                {
                    CustomerMainEntity dataEntity = new CustomerMainEntity();
                    // The loaded row itself is changed, so all of its current column values are
                    // written back along with the new flag.
                    dataEntity = data[i];
                    // CheckMark 1 replaces the -1 that SaveEntity gives new rows.
                    dataEntity.CheckMark = 1;
                    dataEntity.ModifyDate = DateTime.Now;
                    dataEntity.ModifyUserId = userInfo.userId;
                    dataEntity.ModifyUserName = userInfo.realName;

                    dataEntityList.Add(dataEntity);
                }
                // One Update call for all rows found. As in DeleteEntity, ids with no row are
                // ignored.
                this.BaseRepository("WSDataLink").Update<CustomerMainEntity>(dataEntityList);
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
        /// 保存门店客户管理表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">门店客户管理实体</param>
        public void SaveEntity(string keyValue, CustomerMainEntity entity)
        {
            try
            {
                // A non-empty key means edit; a null or empty key means insert.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // When the config value CDNUrlFlag equals Y in any letter case, every
                    // occurrence of the reqCDNUrl value in the non-empty image fields is replaced
                    // by the CDNUrl value, and the rest of each string is kept. The same three
                    // swaps run in both branches.
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" &&
                                      !string.IsNullOrEmpty(entity.Avatar))
                    {
                        entity.Avatar = entity.Avatar.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" &&
                                      !string.IsNullOrEmpty(entity.QRCodeKF))
                    {
                        entity.QRCodeKF = entity.QRCodeKF.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" &&
                                      !string.IsNullOrEmpty(entity.QRCodePay))
                    {
                        entity.QRCodePay = entity.QRCodePay.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    // Sets the primary key from keyValue, so the key passed in decides which row
                    // is updated, whatever StoreCustomerId the entity carried.
                    entity.Modify(keyValue);
                    // The key and password are cleared before the update, so the values the form
                    // sent for them are not what goes to the repository.
                    entity.PassKey = null;
                    entity.LoginPassword = null;
                    this.BaseRepository("WSDataLink").Update<CustomerMainEntity>(entity);
                }
                else
                {
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" &&
                                      !string.IsNullOrEmpty(entity.Avatar))
                    {
                        entity.Avatar = entity.Avatar.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" &&
                                      !string.IsNullOrEmpty(entity.QRCodeKF))
                    {
                        entity.QRCodeKF = entity.QRCodeKF.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    if (Config.GetValue("CDNUrlFlag").ToUpper() == "Y" &&
                                      !string.IsNullOrEmpty(entity.QRCodePay))
                    {
                        entity.QRCodePay = entity.QRCodePay.Replace(Config.GetValue("reqCDNUrl"), Config.GetValue("CDNUrl"));
                    }
                    // Create assigns a new GUID key, the create stamp, EnabledMark 1, DeleteMark 0
                    // and SortCode 99.
                    entity.Create();
                    // New customers start with CheckMark -1 until ExamForm sets it to 1. SMSMark
                    // starts at 0.
                    entity.CheckMark = -1;
                    entity.SMSMark = 0;

                    // A per-row key comes from a freshly created number, hashed by
                    // Md5Helper.Encrypt with argument 16 and lower-cased. It must be set before
                    // the next line, which uses it.
                    entity.PassKey = Md5Helper.Encrypt(CommonHelper.CreateNo(), 16).ToLower();
                    // The entered password is DES-encrypted with that key, lower-cased, hashed by
                    // Md5Helper.Encrypt with argument 32 and lower-cased again. Checking a login
                    // therefore needs both the stored PassKey and these same steps in this order.
                    entity.LoginPassword = Md5Helper.Encrypt(DESEncrypt.Encrypt(entity.LoginPassword,
                        entity.PassKey).ToLower(), 32).ToLower();
                    // Inserts the whole entity, including the generated key and the derived
                    // password.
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
