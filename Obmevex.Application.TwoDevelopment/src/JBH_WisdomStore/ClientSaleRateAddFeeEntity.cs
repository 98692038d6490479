/*
 * Maps rows of Store_ClientSaleRateAddFee to ClientSaleRateAddFeeEntity and reads and writes them
 * through StoreClientSaleRateAddFeeService. Reads use the repository named WSDBRead and writes use
 * WSDataLink. The list queries build a WHERE clause from optional keys of a JSON string and add
 * one Dapper parameter per condition. Rows are soft-deleted: DeleteEntity sets EnabledMark to 0,
 * and GetList and GetPageList keep only rows whose EnabledMark is 1. SaveEntity inserts or updates
 * depending on whether a key is passed, and first calls the entity's Create or Modify to stamp the
 * id and dates.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 报价附加费表
    /// </summary>
    [Table("Store_ClientSaleRateAddFee")]
    public class ClientSaleRateAddFeeEntity
    {
        /// <summary>
        /// 报价附加费ID
        /// </summary>
        [Column("SALERATEADDFEEID")]
        public string SaleRateAddFeeId { get; set; }
        /// <summary>
        /// 报价ID
        /// </summary>
        [Column("SALERATEID")]
        public string SaleRateId { get; set; }
        /// <summary>
        /// 附加费名称
        /// </summary>
        [Column("PROCESSFEENAME")]
        public string ProcessFeeName { get; set; }
        /// <summary>
        /// 损耗范围起始
        /// </summary>
        [Column("PROCESSFEESTART")]
        public decimal? ProcessFeeStart { get; set; }
        /// <summary>
        /// 损耗范围结束
        /// </summary>
        [Column("PROCESSFEEEND")]
        public decimal? ProcessFeeEnd { get; set; }
        /// <summary>
        /// 附加费每克
        /// </summary>
        [Column("PROCESSFEE")]
        public decimal? ProcessFee { get; set; }
        /// <summary>
        /// 有效性标识1有效，0无效
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 客户编码
        /// </summary>
        [NotMapped]
        public string CusEnCode { get; set; }
        /// <summary>
        /// 登录账户
        /// </summary>
        [NotMapped]
        public string LoginName { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        [NotMapped]
        public string StoreCustomerName { get; set; }

        /// <summary>
        /// 金类型附加费ID
        /// </summary>
        [NotMapped]
        public string GoldTypeFeeId { get; set; }
        
        /// <summary>
        /// Prepares a new row for insert: it gives a fresh GUID key, sets CreateDate to now and
        /// sets EnabledMark to 1, so the list queries, which filter on EnabledMark = 1, will return
        /// it.
        /// </summary>
        public void Create()
        {
            this.SaleRateAddFeeId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.EnabledMark = 1;
        }
        /// <summary>
        /// Prepares an existing row for update by forcing the key to keyValue and stamping
        /// ModifyDate. CreateDate and EnabledMark keep whatever values the caller put on the
        /// entity.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.SaleRateAddFeeId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }

    

        /// <summary>
        /// Holds the data access for add-fee rows. Each public method catches failures: an
        /// ExceptionEx is rethrown with its stack intact, and any other exception is passed to
        /// ExceptionEx.ThrowServiceException and the result is thrown.
        /// </summary>
        public class StoreClientSaleRateAddFeeService : RepositoryFactory
    {
        /// <summary>
        /// Holds the column list that GetList and GetPageList share. It is set once in the
        /// constructor and read after every SELECT keyword.
        /// </summary>
        string fieldSql;
        public StoreClientSaleRateAddFeeService()
        {
            fieldSql = @"
                t.SaleRateAddFeeId,
                t.SaleRateId,
                t.ProcessFeeName,
                t.ProcessFeeStart,
                t.ProcessFeeEnd,
                t.ProcessFee,
                t.EnabledMark,
                t.CreateDate,
                t.ModifyDate
            ";
        }

        #region 获取数据
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientSaleRateAddFeeEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder sbWhere = new StringBuilder();
                var dp = new DynamicParameters(new { });
                // The base condition lets every optional filter below be appended as " and ...".
                // Rows with a null EnabledMark are compared through isnull, so only rows marked 1
                // pass.
                sbWhere.Append(@" 1=1 and isnull(t.EnabledMark,'')=1  ");
                // A null or empty queryJson skips all the filters and returns every enabled row.
                if (!queryJson.IsEmpty())
                {
                    JObject xml = queryJson.ToJObject();
                    if (!xml["SaleRateId"].IsEmpty())
                    {
                        string SaleRateId = xml["SaleRateId"].ToString();
                        sbWhere.Append(" and t.SaleRateId=@SaleRateId ");
                        dp.Add("SaleRateId", SaleRateId, DbType.String);
                    }
                    // Builds one parameter per id so that no id is concatenated into the SQL. For
                    // example, "a,b,c" becomes "in (@SaleRateIds0,@SaleRateIds1,@SaleRateIds2)"
                    // with the three values bound in that order. Because Split keeps empty parts,
                    // "a,,b" binds an empty string as the second id.
                    if (!xml["SaleRateIds"].IsEmpty())
                    {
                        List<string> SaleRateIds = xml["SaleRateIds"].ToString().Split(',').ToList();
                        List<string> saleRateIdParams = new List<string>();
                        for (int i = 0; i < SaleRateIds.Count; i++)
                        {
                            string paramName = "SaleRateIds" + i;
                            saleRateIdParams.Add("@" + paramName);
                            dp.Add(paramName, SaleRateIds[i], DbType.String);
                        }
                        sbWhere.Append(" and t.SaleRateId in (" + string.Join(",", saleRateIdParams) + ") ");
                    }
                    if (!xml["SaleRateAddFeeId"].IsEmpty())
                    {
                        string SaleRateAddFeeId = xml["SaleRateAddFeeId"].ToString();
                        sbWhere.Append(" and t.SaleRateAddFeeId=@SaleRateAddFeeId ");
                        dp.Add("SaleRateAddFeeId", SaleRateAddFeeId, DbType.String);
                    }
                    if (!xml["ProcessFeeName"].IsEmpty())
                    {
                        string ProcessFeeName = xml["ProcessFeeName"].ToString();
                        sbWhere.Append(" and t.ProcessFeeName=@ProcessFeeName ");
                        dp.Add("ProcessFeeName", ProcessFeeName, DbType.String);
                    }
                }
                StringBuilder sb = new StringBuilder();
                sb.Append(@"SELECT ");
                sb.Append(fieldSql);
                // The table is read with the nolock hint, and the WHERE text assembled above is
                // appended after "where".
                sb.Append(@" FROM Store_ClientSaleRateAddFee t(nolock) where " + sbWhere);
                return this.BaseRepository("WSDBRead").FindList<ClientSaleRateAddFeeEntity>(sb.ToString(), dp);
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
        /// 获取分页列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ClientSaleRateAddFeeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Unlike GetList, this method parses queryJson without first checking whether it
                // is empty.
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                // This is the same enabled-only base condition as GetList, here built with string
                // concatenation.
                string sbWhere = " 1=1 and isnull(t.EnabledMark,'')=1  ";
                // Filters on the customer of the parent rate row (alias s) rather than on a column
                // of the fee table.
                if (!queryParam["StoreCustomerId"].IsEmpty())
                {
                    string StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                    sbWhere = sbWhere + " and s.StoreCustomerId=@StoreCustomerId ";
                    dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                }

                StringBuilder sb = new StringBuilder();
                sb.Append(@"SELECT ");
                // The aliases CusEnCode, LoginName and StoreCustomerName match the names of the
                // entity's NotMapped properties, so the joined customer fields are filled on each
                // result row.
                sb.Append(fieldSql + ",c.EnCode CusEnCode,c.LoginName,c.UserName StoreCustomerName ");
                // Both joins are left joins, so a fee row without a matching rate or customer
                // still appears with null customer fields, unless the StoreCustomerId filter is
                // applied.
                sb.Append(@" FROM Store_ClientSaleRateAddFee t left join Store_ClientSaleRate s on(t.SaleRateId=s.SaleRateId) left join Store_CustomerMain c on(s.StoreCustomerId=c.StoreCustomerId) where " + sbWhere);
                // This overload takes the Pagination object, so the repository pages the result
                // instead of returning the full list.
                return this.BaseRepository("WSDBRead").FindList<ClientSaleRateAddFeeEntity>(sb.ToString(), dp, pagination);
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
        /// 获取Store_ClientSaleRateAddFee表实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientSaleRateAddFeeEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                var dp = new DynamicParameters(new { });
                sb.Append(@"select ");

                // Takes the first matching row with all fee columns, plus GoldTypeFeeId from the
                // parent rate, which fills the NotMapped GoldTypeFeeId property. No EnabledMark
                // condition applies, so a soft-deleted row can still be fetched by its key.
                sb.Append(@" top 1 t.*,s.GoldTypeFeeId");
                sb.Append(@" FROM Store_ClientSaleRateAddFee t left join Store_ClientSaleRate s on(t.SaleRateId=s.SaleRateId) where t.SaleRateAddFeeId=@SaleRateAddFeeId");
                dp.Add("SaleRateAddFeeId", keyValue, DbType.String);
                // FirstOrDefault returns null when no row has the key.
                return this.BaseRepository("WSDBRead").FindList<ClientSaleRateAddFeeEntity>(sb.ToString(), dp).FirstOrDefault();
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
        /// 获取返回WCF Store_ClientSaleRateAddFee表实体数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResClientSaleRateAddFee> GetResClientSaleRateAddFee(string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                var dp = new DynamicParameters(new { });

                // Selects a fixed subset of columns for the ResClientSaleRateAddFee result type.
                // CreateDate and ModifyDate are not among them.
                sb.Append(@"SELECT t.SaleRateAddFeeId,t.SaleRateId,t.ProcessFeeName,t.ProcessFeeStart,t.ProcessFeeEnd,t.ProcessFee,t.EnabledMark ");
                // Unlike GetList, there is no EnabledMark condition here, so disabled rows are
                // returned too. "1=1" lets each filter be appended with "and".
                sb.Append(@" FROM Store_ClientSaleRateAddFee t(nolock) where 1=1 ");


                if (!queryJson.IsEmpty())
                {
                    JObject xml = queryJson.ToJObject();
                    if (!xml["SaleRateId"].IsEmpty())
                    {
                        string SaleRateId = xml["SaleRateId"].ToString();
                        sb.Append(" and t.SaleRateId=@SaleRateId ");
                        dp.Add("SaleRateId", SaleRateId, DbType.String);
                    }
                    if (!xml["SaleRateAddFeeId"].IsEmpty())
                    {
                        string SaleRateAddFeeId = xml["SaleRateAddFeeId"].ToString();
                        sb.Append(" and t.SaleRateAddFeeId=@SaleRateAddFeeId ");
                        dp.Add("SaleRateAddFeeId", SaleRateAddFeeId, DbType.String);
                    }
                    if (!xml["ProcessFeeName"].IsEmpty())
                    {
                        string ProcessFeeName = xml["ProcessFeeName"].ToString();
                        sb.Append(" and t.ProcessFeeName=@ProcessFeeName ");
                        dp.Add("ProcessFeeName", ProcessFeeName, DbType.String);
                    }
                }

                // Returns a list of ResClientSaleRateAddFee built from the selected columns, not
                // entity objects.
                return this.BaseRepository("WSDBRead").FindList<ResClientSaleRateAddFee>(sb.ToString(), dp);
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
                UserInfo userInfo = LoginUserInfo.Get();
                // keyValue may carry several ids separated by commas. For example, "id1,id2" is
                // processed as two keys.
                List<string> SaleRateAddFeeIdSz = keyValue.Split(',').ToList();
                // Loads the rows to delete. Ids that match no row are skipped without error.
                var ls = this.BaseRepository("WSDBRead").FindList<ClientSaleRateAddFeeEntity>(a => SaleRateAddFeeIdSz.Contains(a.SaleRateAddFeeId)).ToList();

                List<ClientSaleRateAddFeeEntity> updLs = new List<ClientSaleRateAddFeeEntity>();
                // Marks each loaded row disabled and stamps its time, so the row stays in the
                // table but drops out of GetList and GetPageList.
                for (int i = 0; i < ls.Count(); i++)
                {
                    ClientSaleRateAddFeeEntity model = new ClientSaleRateAddFeeEntity();
                    model = ls[i];
                    model.EnabledMark = 0;
                    model.ModifyDate = DateTime.Now;
                    updLs.Add(model);
                }
                // Writes all the changed rows in one Update call through WSDataLink.
                this.BaseRepository("WSDataLink").Update(updLs);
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
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ClientSaleRateAddFeeEntity entity)
        {
            try
            {
                // A non-empty keyValue means an edit of that row. A null or empty keyValue means a
                // new row, whose key comes from Create.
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
