/*
 * Reads and writes customer contracts in Client_CustomerContract and keeps the contract's customer
 * row in CLIENT_CUSTOMERMAIN in step with the contract's state. A new contract starts with
 * CheckMark 1 and sets its customer's ContractMark to 1. CheckForm with 2 or 3 copies that value
 * to both, and StopCustomerContract disables the contract and sets ContractMark to 9. SaveEntity
 * requires unique contract numbers and does not let any two enabled, undeleted contracts of one
 * client share a date. It fills BusinessName from a cached user list. GetList, GetPageList,
 * GetEntity, GetClientContractList and DeleteEntity rethrow failures through ExceptionEx, while
 * SaveEntity, CheckForm and StopCustomerContract report them in a TData Tag and Message.
 */
using Dapper;
using Obmevex.Application.Organization;
using Obmevex.Cache.Base;
using Obmevex.Cache.Factory;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// BaseRepository comes from RepositoryFactory and takes a connection name. Here WSDBRead
    /// serves every read of contracts and customers, WSDataLink every contract and customer write,
    /// and BaseDb the attachment table LR_Base_AnnexesFile.
    /// </summary>
    public class CustomerContractService : RepositoryFactory
    {
        /// <summary>
        /// Read and written only by SaveEntity, which keeps the user list here under CacheId.user
        /// so that later saves skip the UserService query.
        /// </summary>
        private ICache cache = CacheFactory.CaChe();
        /// <summary>
        /// Joined with the ywyId configuration value in SaveEntity to form the key of the cached
        /// user list, so each ywyId value gets its own cache entry.
        /// </summary>
        private string cacheKey = "TALBEREN_V1_adms_user_";
        private string cacheKeyAccount = "TALBEREN_V1_adms_user_account_";
        private string cacheKeyId = "TALBEREN_V1_adms_user_Id_";
        #region 获取数据

        /// <summary>
        /// Column list aliased t, shared by GetList, GetPageList and GetClientContractList so that
        /// all three return the same columns. GetEntity selects c.* instead, so a column added to
        /// the entity appears there but must also be added here for the list queries.
        /// </summary>
        private string fieldSql;
        public CustomerContractService()
        {
            fieldSql = @"
                t.ContractId,
                t.BrandMark,
                t.ClientId,
                t.ContractNo,
                t.ContractNameA,
                t.ContractNameB,
                t.ContractNameC,
                t.StartDate,
                t.ExpirationDate,
                t.PlatformUseFee,
                t.MarginFee,
                t.DesignFee,
                t.OtherFee,
                t.TotalAmount,
                t.AddNote,
                t.CustomerName,
                t.CustomerJob,
                t.CustomerCodeNo,
                t.CustomerPhone,
                t.CustomerContact,
                t.CustomerAddress,
                t.BusinessId,
                t.BusinessName,
                t.BusinessJob,
                t.BusinessCodeNo,
                t.BusinessPhone,
                t.BusinessContact,
                t.BusinessAddress,
                t.ContractFileUrl,
                t.ContractFileAddUrl,
                t.CheckMark,
                t.CheckNote,
                t.CheckUserId,
                t.CheckUserName,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,
                t.PaymentType,
                t.RealAmount,
                t.PayDate,
                t.PayMsg
            ";
        }
        /// <summary>
        /// Returns every row of Client_CustomerContract, soft-deleted and stopped contracts
        /// included. The queryJson argument does not take part in building the query.
        /// </summary>
        public IEnumerable<CustomerContractEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_CustomerContract t ");
                return this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An exception that is already an ExceptionEx is rethrown unchanged. Any other
                // exception is passed to ExceptionEx.ThrowServiceException and what that returns
                // is thrown, so an ExceptionEx is not wrapped a second time. The same pattern
                // repeats in the other reading methods and in DeleteEntity.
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
        /// Builds the paged contract list from optional filters in queryJson: CheckMark,
        /// txt_Keyword and F_ContractNo. Each filter that is present appends one " and ..." clause
        /// and adds its value as a Dapper parameter, so the JSON values never go into the SQL text.
        /// </summary>
        public IEnumerable<CustomerContractEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Starts empty and only ever receives clauses that begin with " and". The query
                // below supplies "where 1=1" so that the first appended clause still forms valid
                // SQL.
                string strWhere = "";
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                if (!queryParam["CheckMark"].IsEmpty())
                {
                    string CheckMark = queryParam["CheckMark"].ToString();
                    strWhere += " and t.CheckMark=@CheckMark ";
                    dp.Add("CheckMark", CheckMark, DbType.String);
                }
                if (!queryParam["txt_Keyword"].IsEmpty())
                {
                    string txt_Keyword = queryParam["txt_Keyword"].ToString();
                    // One parameter is used twice. A keyword matches either part of the contract
                    // number or part of the LoginName of the client's CLIENT_CUSTOMERMAIN row, and
                    // the % wrapping on the next line turns the LIKE into a contains match.
                    strWhere += " and (t.ContractNo like @txt_Keyword or t.ClientId in(select CustomerId from CLIENT_CUSTOMERMAIN where LoginName like @txt_Keyword)) ";
                    dp.Add("txt_Keyword", "%" + txt_Keyword + "%", DbType.String);
                }
                if (!queryParam["F_ContractNo"].IsEmpty())
                {
                    // A comma list becomes one parameter per number. For example, "A1,B2" adds
                    // F_ContractNo0=A1 and F_ContractNo1=B2 and appends "t.ContractNo in
                    // (@F_ContractNo0,@F_ContractNo1)".
                    List<string> str = new List<string>();
                    str = queryParam["F_ContractNo"].ToString().Split(',').ToList();
                    List<string> contractNoParams = new List<string>();
                    for (int i = 0; i < str.Count; i++)
                    {
                        string paramName = "F_ContractNo" + i;
                        contractNoParams.Add("@" + paramName);
                        dp.Add(paramName, str[i], DbType.String);
                    }
                    strWhere += " and t.ContractNo in (" + string.Join(",", contractNoParams) + ") ";
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql + ",c.UserName as LoginName,c.ClientCategory as ClientCategory ");
                // The left join adds the customer's UserName as LoginName and ClientCategory. A
                // contract whose ClientId has no customer row is still listed, with those two
                // columns null. Rows are not filtered on DeleteMark or EnabledMark.
                strSql.Append(" FROM Client_CustomerContract t left join CLIENT_CUSTOMERMAIN c on(t.ClientId=c.CustomerId) where 1=1 " + strWhere);
                return this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(strSql.ToString(), dp, pagination);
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
        /// Loads one contract by ContractId. FirstOrDefault gives null when no row matches.
        /// </summary>
        public CustomerContractEntity GetEntity(string keyValue)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                dp.Add("ContractId", keyValue, DbType.String);
                // The join condition includes c.BrandMark<>1, so when BrandMark is 1, or null, no
                // customer row joins and m.PaymentType comes back null. Otherwise it carries the
                // customer's PaymentType.
                return this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>("select top 1 c.*,m.PaymentType from Client_CustomerContract c left join Client_CustomerMain m on(c.ClientId=m.CustomerId and c.BrandMark<>1) where c.ContractId=@ContractId ", dp).FirstOrDefault();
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
        /// Lists the contracts of one client when queryJson has ClientId, and every contract when
        /// it does not. Soft-deleted and stopped rows are included.
        /// </summary>
        public IEnumerable<CustomerContractEntity> GetClientContractList(string queryJson)
        {
            try
            {
                string strWhere = " 1=1 ";
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                if (!queryParam["ClientId"].IsEmpty())
                {
                    strWhere += @" and t.ClientId=@ClientId ";
                    dp.Add("ClientId", queryParam["ClientId"].ToString(), DbType.String);
                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Client_CustomerContract t where " + strWhere);
                return this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(strSql.ToString(), dp);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Reads and writes on the same WSDataLink connection. An unknown key finds nothing
                // and the method returns without error.
                var entity = this.BaseRepository("WSDataLink").FindEntity < CustomerContractEntity>(t => t.ContractId == keyValue);
                if (entity != null)
                {
                    // This is a soft delete: the row stays and DeleteMark 1 / EnabledMark 0 drop
                    // it from SaveEntity's overlap checks and make CheckForm and
                    // StopCustomerContract reject it. Modify is called with the key before Update.
                    entity.DeleteMark = 1;
                    entity.EnabledMark = 0;
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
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
        /// 保存实体数据（新增、编辑）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体类</param>
        public TData SaveEntity(string keyValue, CustomerContractEntity entity)
        {
            // Tag 1 means the contract was saved. Tag 0 with a message means it was rejected or
            // failed. Exceptions thrown inside the try end in the outer catch as Tag 0 instead of
            // propagating.
            TData result = new TData();
            try
            {
                // The user list is looked up by the ywyId setting and used only to turn BusinessId
                // into a real name for BusinessName.
                var getYwyId = Config.GetValue("ywyId");
                List<UserEntity> list_getUserList = cache.Read<List<UserEntity>>(cacheKey + getYwyId, CacheId.user);

                if (list_getUserList == null)
                {
                    #region 用户信息
                    // On a cache miss the list is loaded through UserService and written back, so
                    // the next save reads it from the cache.
                    list_getUserList = (List<UserEntity>)new UserService().GetList(getYwyId);
                    cache.Write<List<UserEntity>>(cacheKey + getYwyId, list_getUserList, CacheId.user);
                    #endregion
                }


                List<ClientCustomerMainEntity> listClientCustomerMainEntity = new List<ClientCustomerMainEntity>();

                // A non-empty key means editing an existing contract. An empty key creates a new
                // one in the else branch.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    #region 附件处理
                    // ToString is called on both file fields, so a null ContractFileUrl or
                    // ContractFileAddUrl throws here and the save ends as Tag 0 through the outer
                    // catch.
                    string getAPPFileUrl = entity.ContractFileUrl.ToString();
                    string getContractFileAddUrl = entity.ContractFileAddUrl.ToString();
                    // On upload, an attachment is stored with F_FolderId set to the value the form
                    // sent in ContractFileUrl or ContractFileAddUrl. Here the contract takes the
                    // real file path, and once the contract is saved the attachment row's
                    // F_FolderId is rewritten to that path. On the next save the field already
                    // holds the path, so the same row matches again and the values do not change.
                    List<Obmevex.Application.Base.SystemModule.AnnexesFileEntity> annexesFileList = this.BaseRepository("BaseDb").FindList<Obmevex.Application.Base.SystemModule.AnnexesFileEntity>(a => a.F_FolderId == getAPPFileUrl || a.F_FolderId == getContractFileAddUrl).ToList();
                    if (annexesFileList != null)
                    {
                        // One attachment row can satisfy both tests when the two fields hold the
                        // same value, and then both fields take that row's F_FilePath.
                        for (int i = 0; i < annexesFileList.Count(); i++)
                        {
                            if (annexesFileList[i].F_FolderId == getAPPFileUrl)
                            {
                                entity.ContractFileUrl = annexesFileList[i].F_FilePath;
                            }
                            if (annexesFileList[i].F_FolderId == getContractFileAddUrl)
                            {
                                entity.ContractFileAddUrl = annexesFileList[i].F_FilePath;
                            }
                        }
                    }
                    #endregion


                    #region 保存判断

                    // The number check skips the contract being edited, so keeping its own number
                    // is allowed. Soft-deleted rows still count, so their numbers cannot be
                    // reused.
                    if (this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(a => a.ContractId != keyValue && a.ContractNo == entity.ContractNo).ToList().Count() > 0)
                    {
                        result.Tag = 0;
                        result.Message = "合同编号已存在,保存失败。";
                        return result;
                    }
                    // If the key matches no contract, indexing [0] throws and the save ends as Tag
                    // 0 through the outer catch.
                    List<CustomerContractEntity> getClientContractMain = this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(a => a.ContractId == keyValue).ToList<CustomerContractEntity>();
                    // An approved contract (CheckMark 2) can no longer be edited. Other CheckMark
                    // values pass this check, and editing does not change CheckMark.
                    if (getClientContractMain[0].CheckMark == 2)
                    {
                        result.Tag = 0;
                        result.Message = "合同已审核通过,修改失败。";
                        return result;
                    }
                    // Contracts that are disabled or soft deleted, whether through DeleteEntity or
                    // StopCustomerContract, cannot be edited.
                    if (getClientContractMain[0].EnabledMark != 1 || getClientContractMain[0].DeleteMark == 1)
                    {
                        result.Tag = 0;
                        result.Message = "合同已停用,请重新提交最新合同。";
                        return result;
                    }
                    // The start must fall strictly before the expiration, so equal dates are
                    // rejected too.
                    if (entity.StartDate >= entity.ExpirationDate)
                    {
                        result.Tag = 0;
                        result.Message = "合同开始日期必须大于结束日期,保存失败。";
                        return result;
                    }
                    // The expiration must lie in the future at the time of saving.
                    if (DateTime.Now >= entity.ExpirationDate)
                    {
                        result.Tag = 0;
                        result.Message = "结束日期必须大于当前日期,保存失败。";
                        return result;
                    }
                    // Compares against the client's other enabled, undeleted contracts. The
                    // contract being edited is excluded so that it is not compared with its own
                    // stored dates.
                    var list_CustomerContractEntity = this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(a => a.ContractId != keyValue && a.ClientId == entity.ClientId && a.EnabledMark == 1 && a.DeleteMark != 1).ToList();
                    for (int i = 0; i < list_CustomerContractEntity.Count(); i++)
                    {

                        // With new range [S,E] and existing range [s,e], this check rejects
                        // S<=s<=E, which means the new contract starts no later than the other and
                        // reaches its start. For example, a new contract from day 5 to day 10
                        // against an existing one from day 10 to day 20 is rejected because they
                        // share day 10.
                        if (entity.StartDate <= list_CustomerContractEntity[i].StartDate && entity.ExpirationDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            result.Tag = 0;
                            result.Message = "合同日期重合,保存失败。";
                            return result;
                        }

                        if (entity.StartDate <= list_CustomerContractEntity[i].StartDate && entity.ExpirationDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            if (entity.ExpirationDate <= list_CustomerContractEntity[i].StartDate)
                            {
                                result.Tag = 0;
                                result.Message = "合同日期重合,保存失败。";
                                return result;
                            }
                        }

                        // This check rejects a new range lying wholly inside the existing one
                        // (s<=S and E<=e). For example, day 12 to day 15 inside day 10 to day 20
                        // is rejected.
                        if (entity.StartDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            if (entity.ExpirationDate <= list_CustomerContractEntity[i].ExpirationDate)
                            {
                                result.Tag = 0;
                                result.Message = "合同日期重合,保存失败。";
                                return result;
                            }
                        }

                        // This check rejects a range starting inside the existing one and ending
                        // at or after its end. For example, day 20 to day 30 against day 10 to day
                        // 20 is rejected. Together the checks reject any two ranges sharing at
                        // least one instant, endpoints included.
                        if (entity.StartDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            if (entity.StartDate <= list_CustomerContractEntity[i].ExpirationDate)
                            {
                                if (entity.ExpirationDate >= list_CustomerContractEntity[i].ExpirationDate)
                                {
                                    result.Tag = 0;
                                    result.Message = "合同日期重合,保存失败。";
                                    return result;
                                }
                            }
                        }

                    }

                    #endregion

                    #region 保存



                    listClientCustomerMainEntity = new List<ClientCustomerMainEntity>();
                    // The client must have a CLIENT_CUSTOMERMAIN row. With none, [0] throws and
                    // the save ends as Tag 0.
                    var listgetClientCustomerMain = this.BaseRepository("WSDBRead").FindList<ClientCustomerMainEntity>(a => a.CustomerId == entity.ClientId).ToList<ClientCustomerMainEntity>();
                    ClientCustomerMainEntity getClientCustomerMain = new ClientCustomerMainEntity();


                    getClientCustomerMain = listgetClientCustomerMain[0];
                    // The customer's SalesmanUserId follows the contract's BusinessId on every
                    // save.
                    getClientCustomerMain.SalesmanUserId = entity.BusinessId;

                    #region 法务
                    // BusinessName is overwritten only when BusinessId is found in the cached user
                    // list. Otherwise the name sent with the entity is kept.
                    List<UserEntity> list_FaUserEntity = list_getUserList.Where(a => a.F_UserId == entity.BusinessId).ToList();
                    if (list_FaUserEntity.Count() > 0)
                    {
                        entity.BusinessName = list_FaUserEntity[0].F_RealName;
                    }
                    #endregion
                    listClientCustomerMainEntity.Add(getClientCustomerMain);
                    // A null BrandMark is stored as 0. GetEntity's join treats 0 and 1
                    // differently.
                    if (entity.BrandMark == null)
                    {
                        entity.BrandMark = 0;
                    }
                    // Modify is called with the key before the contract update. The contract
                    // update and the customer update are two separate calls on WSDataLink, with no
                    // BeginTrans around them.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                    this.BaseRepository("WSDataLink").Update(listClientCustomerMainEntity);
                    // The attachment rows are rewritten only now, on a separate connection, so a
                    // save rejected above leaves them as uploaded.
                    foreach (var annexesFile in annexesFileList)
                    {
                        this.BaseRepository("BaseDb").ExecuteBySql(@"update LR_Base_AnnexesFile set F_FolderId=@FilePath where F_Id=@Id", new { FilePath = annexesFile.F_FilePath, Id = annexesFile.F_Id });
                    }
                    result.Tag = 1;
                    result.Message = "保存成功。";
                    #endregion
                }
                else
                {
                    #region 新增
                    // An empty ContractNo is replaced with a generated text from Str.GenUniqueText
                    // before the uniqueness check below.
                    if (string.IsNullOrEmpty(entity.ContractNo))
                    {
                        entity.ContractNo = Str.GenUniqueText();
                    }
                    // A new number must not match any existing contract, soft-deleted ones
                    // included.
                    if (this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(a => a.ContractNo == entity.ContractNo).ToList().Count() > 0)
                    {
                        result.Tag = 0;
                        result.Message = "合同编号已存在,保存失败。";
                        return result;
                    }
                    if (entity.StartDate >= entity.ExpirationDate)
                    {
                        result.Tag = 0;
                        result.Message = "合同开始日期必须大于结束日期,保存失败。";
                        return result;
                    }
                    if (DateTime.Now >= entity.ExpirationDate)
                    {
                        result.Tag = 0;
                        result.Message = "结束日期必须大于当前日期,保存失败。";
                        return result;
                    }


                    // Same overlap rules as the edit branch, but compared against all of the
                    // client's enabled, undeleted contracts, because the new contract is not
                    // stored yet.
                    var list_CustomerContractEntity = this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(a => a.ClientId == entity.ClientId && a.EnabledMark == 1 && a.DeleteMark != 1).ToList();
                    for (int i = 0; i < list_CustomerContractEntity.Count(); i++)
                    {

                        if (entity.StartDate <= list_CustomerContractEntity[i].StartDate && entity.ExpirationDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            result.Tag = 0;
                            result.Message = "合同日期重合,保存失败。";
                            return result;
                        }

                        if (entity.StartDate <= list_CustomerContractEntity[i].StartDate && entity.ExpirationDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            if (entity.ExpirationDate <= list_CustomerContractEntity[i].StartDate)
                            {
                                result.Tag = 0;
                                result.Message = "合同日期重合,保存失败。";
                                return result;
                            }
                        }

                        if (entity.StartDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            if (entity.ExpirationDate <= list_CustomerContractEntity[i].ExpirationDate)
                            {
                                result.Tag = 0;
                                result.Message = "合同日期重合,保存失败。";
                                return result;
                            }
                        }

                        if (entity.StartDate >= list_CustomerContractEntity[i].StartDate)
                        {
                            if (entity.StartDate <= list_CustomerContractEntity[i].ExpirationDate)
                            {
                                if (entity.ExpirationDate >= list_CustomerContractEntity[i].ExpirationDate)
                                {
                                    result.Tag = 0;
                                    result.Message = "合同日期重合,保存失败。";
                                    return result;
                                }
                            }
                        }

                    }




                    // As in the edit branch, the client must have a customer row or [0] throws and
                    // the save ends as Tag 0.
                    listClientCustomerMainEntity = new List<ClientCustomerMainEntity>();
                    var listClientCustomerMain = this.BaseRepository("WSDBRead").FindList<ClientCustomerMainEntity>(a => a.CustomerId == entity.ClientId).ToList<ClientCustomerMainEntity>();
                    ClientCustomerMainEntity clientCustomerMainEntity = new ClientCustomerMainEntity();


                    clientCustomerMainEntity = listClientCustomerMain[0];
                    clientCustomerMainEntity.SalesmanUserId = entity.BusinessId;
                    #region 法务
                    List<UserEntity> list_FaUserEntity = list_getUserList.Where(a => a.F_UserId == entity.BusinessId).ToList();
                    if (list_FaUserEntity.Count() > 0)
                    {
                        entity.BusinessName = list_FaUserEntity[0].F_RealName;
                    }
                    #endregion
                    // ContractMark 1 marks that the customer has a contract awaiting review.
                    // CheckForm later sets it to 2 or 3.
                    clientCustomerMainEntity.ContractMark = 1;
                    listClientCustomerMainEntity.Add(clientCustomerMainEntity);

                    #region 附件处理
                    string getAPPFileUrl = entity.ContractFileUrl.ToString();
                    string getContractFileAddUrl = entity.ContractFileAddUrl.ToString();
                    // Unlike the edit branch, the attachment rows are rewritten immediately, while
                    // the match is found. All rejection checks have already run at this point, and
                    // these updates on BaseDb are outside the transaction opened below.
                    List<Obmevex.Application.Base.SystemModule.AnnexesFileEntity> annexesFileList = this.BaseRepository("BaseDb").FindList<Obmevex.Application.Base.SystemModule.AnnexesFileEntity>(a => a.F_FolderId == getAPPFileUrl || a.F_FolderId == getContractFileAddUrl).ToList();
                    if (annexesFileList != null)
                    {
                        for (int i = 0; i < annexesFileList.Count(); i++)
                        {
                            if (annexesFileList[i].F_FolderId == getAPPFileUrl)
                            {
                                entity.ContractFileUrl = annexesFileList[i].F_FilePath;
                                this.BaseRepository("BaseDb").ExecuteBySql(@"update LR_Base_AnnexesFile set F_FolderId=@FilePath where F_Id=@Id", new { FilePath = annexesFileList[i].F_FilePath, Id = annexesFileList[i].F_Id });
                            }
                            if (annexesFileList[i].F_FolderId == getContractFileAddUrl)
                            {
                                entity.ContractFileAddUrl = annexesFileList[i].F_FilePath;
                                this.BaseRepository("BaseDb").ExecuteBySql(@"update LR_Base_AnnexesFile set F_FolderId=@FilePath where F_Id=@Id", new { FilePath = annexesFileList[i].F_FilePath, Id = annexesFileList[i].F_Id });
                            }
                        }
                    }
                    #endregion

                    // A missing SortCode defaults to 99. Every new contract starts with CheckMark
                    // 1, the state that CheckForm accepts for approval or sending back.
                    entity.SortCode = entity.SortCode == null ? 99 : entity.SortCode;
                    entity.CheckMark = 1;
                    if (entity.BrandMark == null)
                    {
                        entity.BrandMark = 0;
                    }
                    entity.Create();
                    // The contract insert and the customer update share one transaction on
                    // WSDataLink, so either both are stored or, after Rollback, neither is.
                    var repo = this.BaseRepository("WSDataLink").BeginTrans();
                    try
                    {
                        repo.Insert(entity);
                        repo.Update(listClientCustomerMainEntity);
                        repo.Commit();
                        result.Tag = 1;
                        result.Message = "保存成功。";
                    }
                    catch (Exception ex)
                    {
                        // The failure is reported as Tag 0 with the exception message rather than
                        // rethrown.
                        repo.Rollback();
                        result.Tag = 0;
                        result.Message = "保存失败，" + ex.Message + "。";
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Covers failures before the transaction, such as a missing customer row or a null
                // file field, and reports them with Tag 0.
                result.Tag = 0;
                result.Message = "保存失败，" + ex.Message.ToString();
            }
            return result;
        }
        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="CheckMark"></param>
        /// <param name="CheckNote"></param>
        /// <param name="RealAmount"></param>
        /// <param name="PayDate"></param>
        /// <param name="PayMsg"></param>
        /// <returns></returns>
        public TData CheckForm(string keyValue, string CheckMark, string CheckNote, string RealAmount, string PayDate, string PayMsg)
        {
            // Reviews one or more contracts. keyValue is a comma-separated list of ContractIds and
            // CheckMark is the new status. A value of 2 also copies the contract's terms to the
            // customer row, and 3 marks the customer's contract as sent back. Every failure is
            // reported with Tag -1.
            TData result = new TData();
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    UserInfo userInfo = LoginUserInfo.Get();
                    // Ids are split on commas without trimming, so "a, b" looks up "a" and " b".
                    string[] getStr = keyValue.Split(',');
                    List<string> Idlist = new List<string>(getStr);

                    // Ids that match no contract are left out of the loop without any message.
                    List<CustomerContractEntity> getClientContractMain = this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(a => Idlist.Contains(a.ContractId)).ToList<CustomerContractEntity>();
                    List<ClientCustomerMainEntity> listClientCustomerMainEntity = new List<ClientCustomerMainEntity>();
                    List<CustomerContractEntity> listClientContractMainEntity = new List<CustomerContractEntity>();
                    for (int i = 0; i < getClientContractMain.Count(); i++)
                    {
                        #region 合同判断
                        // Each rejected contract appends its own message line and sets Tag -1, and
                        // continue moves to the next one, so the final message lists every
                        // rejected contract.
                        if (getClientContractMain[i].EnabledMark != 1 || getClientContractMain[i].DeleteMark == 1)
                        {
                            result.Tag = -1;
                            result.Message += "合同" + getClientContractMain[i].ContractNo + "已作废。<br />";
                            continue;
                        }
                        if (getClientContractMain[i].CheckMark == 2)
                        {
                            result.Tag = -1;
                            result.Message += "合同" + getClientContractMain[i].ContractNo + "已审核。<br />";
                            continue;
                        }
                        if (getClientContractMain[i].CheckMark == 3)
                        {
                            result.Tag = -1;
                            result.Message += "合同" + getClientContractMain[i].ContractNo + "已打回。<br />";
                            continue;
                        }
                        if (getClientContractMain[i].EnabledMark != 1 || getClientContractMain[i].DeleteMark == 1)
                        {
                            result.Tag = -1;
                            result.Message += "合同" + getClientContractMain[i].ContractNo + "已停用。<br />";
                            continue;
                        }
                        // A contract whose ExpirationDate has already passed can no longer be
                        // reviewed.
                        if (getClientContractMain[i].ExpirationDate < DateTime.Now)
                        {
                            result.Tag = -1;
                            result.Message += "合同" + getClientContractMain[i].ContractNo + "已过期。<br />";
                            continue;
                        }
                        #endregion


                        #region 
                        CustomerContractEntity clientContractMainEntity = new CustomerContractEntity();
                        clientContractMainEntity = getClientContractMain[i];
                        clientContractMainEntity.Modify(getClientContractMain[i].ContractId);
                        // The new status comes from the CheckMark argument through ToInt. Values
                        // other than 2 or 3 update only the contract, not the customer.
                        clientContractMainEntity.CheckMark = CheckMark.ToInt();
                        // Approval copies the contract's salesman, dates and PaymentType to the
                        // customer row, sets ContractMark 2 and stamps ContractDate with the
                        // current time.
                        if (CheckMark.ToInt() == 2)
                        {

                            var listgetClientCustomerMain = this.BaseRepository("WSDBRead").FindList<ClientCustomerMainEntity>(a => a.CustomerId == clientContractMainEntity.ClientId).ToList<ClientCustomerMainEntity>();
                            ClientCustomerMainEntity getClientCustomerMain = new ClientCustomerMainEntity();

                            getClientCustomerMain = listgetClientCustomerMain[0];
                            getClientCustomerMain.SalesmanUserId = clientContractMainEntity.BusinessId;
                            // PaymentAmount on the customer comes from RealAmount through ToInt,
                            // while the contract's own RealAmount below uses ToDecimal.
                            getClientCustomerMain.PaymentAmount = RealAmount.ToInt();
                            getClientCustomerMain.StartDate = clientContractMainEntity.StartDate;
                            getClientCustomerMain.ExpirationDate = clientContractMainEntity.ExpirationDate;
                            getClientCustomerMain.PaymentType = clientContractMainEntity.PaymentType;
                            getClientCustomerMain.ContractMark = 2;
                            getClientCustomerMain.ContractDate = DateTime.Now;
                            listClientCustomerMainEntity.Add(getClientCustomerMain);

                        }
                        else if (CheckMark.ToInt() == 3)
                        {

                            // Sending back sets the customer's ContractMark to 3 with a new
                            // ContractDate. The customer's dates and payment fields are left as
                            // they were.
                            var listgetClientCustomerMain = this.BaseRepository("WSDBRead").FindList<ClientCustomerMainEntity>(a => a.CustomerId == clientContractMainEntity.ClientId).ToList<ClientCustomerMainEntity>();
                            ClientCustomerMainEntity getClientCustomerMain = new ClientCustomerMainEntity();

                            getClientCustomerMain = listgetClientCustomerMain[0];
                            getClientCustomerMain.ContractMark = 3;
                            getClientCustomerMain.ContractDate = DateTime.Now;
                            listClientCustomerMainEntity.Add(getClientCustomerMain);
                        }

                        clientContractMainEntity.RealAmount = RealAmount.ToDecimal();
                        clientContractMainEntity.PayDate = PayDate.ToDate();
                        clientContractMainEntity.PayMsg = PayMsg.ToString();
                        // The reviewer recorded on the contract is the user returned by
                        // LoginUserInfo.Get at the time of the call.
                        clientContractMainEntity.CheckUserId = userInfo.userId;
                        clientContractMainEntity.CheckUserName = userInfo.realName;
                        clientContractMainEntity.CheckNote = CheckNote.ToString();
                        listClientContractMainEntity.Add(clientContractMainEntity);

                        #endregion
                    }
                    // Any single rejection returns before any update, so a batch is stored either
                    // completely or not at all.
                    if (result.Tag == -1)
                    {
                        return result;
                    }
                    // When two contracts in the batch share a client, that client's row is loaded
                    // twice and appears twice in the list.
                    this.BaseRepository("WSDataLink").Update(listClientContractMainEntity);
                    this.BaseRepository("WSDataLink").Update(listClientCustomerMainEntity);
                    result.Tag = 1;
                    result.Message = "审核成功。";
                }
                else
                {
                    // An empty key list is reported as Tag -1.
                    result.Tag = -1;
                    result.Message = "请选择审核数据。";
                }
            }
            catch (Exception ex)
            {
                // Exceptions, such as a null CheckNote or PayMsg reaching ToString or a client
                // with no customer row, come back as Tag -1 with the message.
                result.Tag = -1;
                result.Message = "保存失败，" + ex.Message.ToString();
            }
            return result;
        }
        /// <summary>
        /// 停用
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public TData StopCustomerContract(string keyValue)
        {
            // Stops one or more contracts given as a comma-separated ContractId list. Each
            // contract is disabled and soft deleted, and its customer's ContractMark is set to 9.
            // Rejections and exceptions are reported with Tag -1.
            TData result = new TData();
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    UserInfo userInfo = LoginUserInfo.Get();
                    string[] getStr = keyValue.Split(',');
                    List<string> Idlist = new List<string>(getStr);

                    List<CustomerContractEntity> getClientContractMain = this.BaseRepository("WSDBRead").FindList<CustomerContractEntity>(a => Idlist.Contains(a.ContractId)).ToList<CustomerContractEntity>();
                    List<ClientCustomerMainEntity> listClientCustomerMainEntity = new List<ClientCustomerMainEntity>();
                    List<CustomerContractEntity> listClientContractMainEntity = new List<CustomerContractEntity>();
                    for (int i = 0; i < getClientContractMain.Count(); i++)
                    {

                        // Contracts that are already disabled or deleted are rejected. There is no
                        // continue, but the if/else leaves a rejected contract out of both update
                        // lists.
                        if (getClientContractMain[i].EnabledMark != 1 || getClientContractMain[i].DeleteMark == 1)
                        {
                            result.Tag = -1;
                            result.Message += "合同" + getClientContractMain[i].ContractNo + "已停用。<br />";
                        }
                        else
                        {
                            // A sent-back contract (CheckMark 3) cannot be stopped. Pending and
                            // approved contracts can.
                            if (getClientContractMain[i].CheckMark == 3)
                            {
                                result.Tag = -1;
                                result.Message += "合同" + getClientContractMain[i].ContractNo + "已打回。<br />";
                            }
                            else
                            {
                                // The client must have a customer row or [0] throws and the whole
                                // call ends as Tag -1.
                                var listgetClientCustomerMain = this.BaseRepository("WSDBRead").FindList<ClientCustomerMainEntity>(a => a.CustomerId == getClientContractMain[i].ClientId).ToList<ClientCustomerMainEntity>();
                                ClientCustomerMainEntity getClientCustomerMain = new ClientCustomerMainEntity();

                                getClientCustomerMain = listgetClientCustomerMain[0];
                                // ContractMark 9 on the customer records the stop, and
                                // ContractDate records when it happened.
                                getClientCustomerMain.ContractMark = 9;
                                getClientCustomerMain.ContractDate = DateTime.Now;
                                listClientCustomerMainEntity.Add(getClientCustomerMain);

                                CustomerContractEntity clientContractMainEntity = new CustomerContractEntity();
                                clientContractMainEntity = getClientContractMain[i];
                                // EnabledMark -1 with DeleteMark 1 removes the contract from
                                // SaveEntity's overlap checks. A new contract for the same client
                                // can then reuse its dates, but not its number.
                                clientContractMainEntity.EnabledMark = -1;
                                clientContractMainEntity.DeleteMark = 1;
                                listClientContractMainEntity.Add(clientContractMainEntity);
                            }
                        }
                    }
                    // As in CheckForm, one rejected contract cancels the whole batch before
                    // anything is written.
                    if (result.Tag == -1)
                    {
                        return result;
                    }
                    // Customers are updated before contracts, as two separate calls on WSDataLink.
                    this.BaseRepository("WSDataLink").Update(listClientCustomerMainEntity);
                    this.BaseRepository("WSDataLink").Update(listClientContractMainEntity);
                    result.Tag = 1;
                    result.Message = "停用成功。";
                }
                else
                {
                    result.Tag = -1;
                    result.Message = "请选择停用数据。";
                }
            }
            catch (Exception ex)
            {
                result.Tag = -1;
                result.Message = "保存失败，" + ex.Message.ToString();
            }
            return result;
        }
        #endregion
    }
}
