/*
 * Reads and maintains client sale-rate templates in Store_ClientSaleRate, and in SaveSaleRateModel
 * also their add-fee rows. GetList, GetPageList, GetResClientSaleRate and the lookup in
 * DeleteEntity go through the repository named WSDBRead. Single-row reads, expression queries and
 * all writes go through WSDataLink. Writes rely on ClientSaleRateEntity.Create and Modify to stamp
 * keys and dates. Deletion only sets EnabledMark to 0, after which GetList, GetPageList,
 * GetMailSaleRateList and GetSaleRateModel no longer return the row. SaveSaleRateModel and
 * SaveSaleRate each run in a transaction that commits only after its writes and rolls back on any
 * exception.
 */
using System;
using System.Text;
using System.Data;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using Obmevex.DataBase.Repository;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 客户 服务类
    /// </summary>
    public class StoreClientSaleRateService : RepositoryFactory
    {
        /// <summary>
        /// These columns are read into ClientSaleRateEntity under the alias t. UseMode is not among
        /// them, so queries built from this list do not select it.
        /// </summary>
        private string fieldSql;

        public StoreClientSaleRateService()
        {
            fieldSql = @"
                t.SaleRateId,
                t.StoreCustomerId,
                t.GoldTypeFeeId,
                t.CategoryId,
                t.SaleRateType,
                t.UnitGoldPriceMode,
                t.UnitGoldPrice,
                t.UnitFee,
                t.UnitAddFee,
                t.UnitAddFeeListMark,
                t.UnitRate,
                t.UnitExpandA,
                t.UnitExpandB,
                t.RebateA,
                t.RebateB,
                t.RebateC,
                t.EnabledMark,
                t.CreateDate,
                t.ModifyDate
            ";
        }

        #region 获取数据
        /// <summary>
        /// 获取客户列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientSaleRateEntity> GetList(string queryJson)
        {
            try
            {
                // Only enabled rows are returned: isnull maps a null EnabledMark to 0, so rows
                // with null or 0 are excluded. No customer filter or ordering is applied.
                string strSql = " 1=1 and isnull(t.EnabledMark,'')=1  ";
           
                StringBuilder strJoin = new StringBuilder();
                strJoin.Append("SELECT ");
                strJoin.Append(fieldSql);
                strJoin.Append(" FROM Store_ClientSaleRate t where " + strSql);
                return this.BaseRepository("WSDBRead").FindList<ClientSaleRateEntity>(strJoin.ToString());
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
        /// 获取客户列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientSaleRateEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                string strSql = " 1=1 and isnull(t.EnabledMark,'')=1  ";
                // An absent or empty StoreCustomerId returns the enabled templates of all
                // customers, paged.
                if (!queryParam["StoreCustomerId"].IsEmpty())
                {
                    var StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                    dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                    strSql += " and t.StoreCustomerId=@StoreCustomerId";
                }
                StringBuilder strJoin = new StringBuilder();
                strJoin.Append("SELECT ");
                strJoin.Append(fieldSql + ",c.EnCode CusEnCode,c.LoginName,c.UserName StoreCustomerName");
                // The left join fills the three NotMapped customer fields of ClientSaleRateEntity
                // by alias. A template without a matching customer row keeps them null.
                strJoin.Append(" FROM Store_ClientSaleRate t left join Store_CustomerMain c on(t.StoreCustomerId=c.StoreCustomerId) where " + strSql);
                return this.BaseRepository("WSDBRead").FindList<ClientSaleRateEntity>(strJoin.ToString(), dp, pagination);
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
        /// 获取客户实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientSaleRateEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the template up by keyValue through WSDataLink. No join with
                // Store_CustomerMain is written here, unlike in GetPageList.
                return this.BaseRepository("WSDataLink").FindEntity<ClientSaleRateEntity>(keyValue);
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
        /// 获取客户实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ClientSaleRateEntity> GetEntitysByField(Expression<Func<ClientSaleRateEntity, bool>> expression)
        {
            try
            {
                // The caller's predicate decides which rows are returned; nothing here adds an
                // EnabledMark condition.
                return this.BaseRepository("WSDataLink").IQueryable<ClientSaleRateEntity>(expression);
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
        /// 供接口获取费率信息
        /// </summary>
        /// <param name="queryJson">{UserId:'loginName'}</param>
        /// <returns></returns>
        public IEnumerable<ResClientSaleRate> GetResClientSaleRate( string queryJson)
        {
            try
            {
                var dp = new DynamicParameters(new { });
                StringBuilder strJoin = new StringBuilder();
                strJoin.Append(@"SELECT  t.SaleRateId,t.StoreCustomerId,t.GoldTypeFeeId,t.CategoryId,t.SaleRateType,t.UnitGoldPriceMode,t.UnitGoldPrice,t.UnitFee,t.UnitAddFee,t.UnitAddFeeListMark,t.UnitRate,t.UnitExpandA,t.UnitExpandB,t.RebateA,t.RebateB,t.RebateC,t.EnabledMark  ");
                strJoin.Append(" FROM Store_ClientSaleRate t where 1=1 " );
                // No EnabledMark filter is applied, so disabled templates come back too. An empty
                // queryJson returns every row of the table.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // StoreCustomerId takes precedence over UserId. UserId is read only when
                    // StoreCustomerId is absent or empty, and it is bound to the same
                    // @StoreCustomerId parameter, so it is compared with t.StoreCustomerId. For
                    // example, {UserId:'u1'} yields and t.StoreCustomerId=@StoreCustomerId with
                    // the value u1.
                    if (!queryParam["StoreCustomerId"].IsEmpty())
                    {
                        var StoreCustomerId = queryParam["StoreCustomerId"].ToString();
                        dp.Add("StoreCustomerId", StoreCustomerId, DbType.String);
                        strJoin.Append(" and t.StoreCustomerId=@StoreCustomerId ");
                    }
                    else if (!queryParam["UserId"].IsEmpty())
                    {
                        var UserId = queryParam["UserId"].ToString();
                        dp.Add("StoreCustomerId", UserId, DbType.String);
                        strJoin.Append(" and t.StoreCustomerId=@StoreCustomerId ");
                    }
                    if (!queryParam["SaleRateId"].IsEmpty())
                    {
                        var SaleRateId = queryParam["SaleRateId"].ToString();
                        dp.Add("SaleRateId", SaleRateId, DbType.String);
                        strJoin.Append(" and t.SaleRateId=@SaleRateId ");
                    }
                    // Each remaining key adds one equality filter joined with AND, with every
                    // value bound as a string. For example, SaleRateType 2 and CategoryId 5
                    // together keep only rows matching both.
                    if (!queryParam["UseMode"].IsEmpty())
                    {
                        var UseMode = queryParam["UseMode"].ToString();
                        dp.Add("UseMode", UseMode, DbType.String);
                        strJoin.Append(" and t.UseMode=@UseMode ");
                    }
                    if (!queryParam["GoldTypeFeeId"].IsEmpty())
                    {
                        dp.Add("GoldTypeFeeId", queryParam["GoldTypeFeeId"].ToString(), DbType.String);
                        strJoin.Append(" and t.GoldTypeFeeId=@GoldTypeFeeId ");
                    }
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString(), DbType.String);
                        strJoin.Append(" and t.CategoryId=@CategoryId ");
                    }
                    if (!queryParam["SaleRateType"].IsEmpty())
                    {
                        dp.Add("SaleRateType", queryParam["SaleRateType"].ToString(), DbType.String);
                        strJoin.Append(" and t.SaleRateType=@SaleRateType ");
                    }
                    if (!queryParam["UnitGoldPriceMode"].IsEmpty())
                    {
                        dp.Add("UnitGoldPriceMode", queryParam["UnitGoldPriceMode"].ToString(), DbType.String);
                        strJoin.Append(" and t.UnitGoldPriceMode=@UnitGoldPriceMode ");
                    }
                }

                return this.BaseRepository("WSDBRead").FindList<ResClientSaleRate>(strJoin.ToString(), dp);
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
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                LoginUserInfo.Get();
                // keyValue lists one or more ids separated by commas. Ids with no row are skipped.
                // A null keyValue throws at Split, and the exception is rethrown through
                // ThrowServiceException.
                List<string> SaleRateIdSz = new List<string>(keyValue.Split(','));
                // The rows are looked up through WSDBRead but written back through WSDataLink
                // below.
                var list = this.BaseRepository("WSDBRead").FindList<ClientSaleRateEntity>(x => SaleRateIdSz.Contains(x.SaleRateId)).ToList();
                List<ClientSaleRateEntity> ClientSaleRateEntitySz = new List<ClientSaleRateEntity>();
                for (int i = 0; i < list.Count(); i++)
                {
                    ClientSaleRateEntity entity = new ClientSaleRateEntity();
                    entity = list[i];
                    // Disabling takes the place of deletion: the row remains with EnabledMark 0
                    // and a fresh ModifyDate, which removes it from the enabled-only queries in
                    // this class.
                    entity.EnabledMark = 0;
                    entity.ModifyDate = DateTime.Now;
                    ClientSaleRateEntitySz.Add(entity);
                }
                this.BaseRepository("WSDataLink").Update(ClientSaleRateEntitySz);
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
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ClientSaleRateEntity entity)
        {
            try
            {
                // A non-empty keyValue updates the row with that key after Modify stamps
                // ModifyDate. An empty or null keyValue inserts after Create assigns a new GUID,
                // CreateDate and EnabledMark 1, replacing any key and enabled state the caller
                // set.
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
        /// <summary>
        /// 保存费率模板
        /// </summary>
        /// <param name="saleRateEntity"></param>
        /// <param name="saleRateAddFees"></param>
        public void SaveSaleRateModel(ClientSaleRateEntity saleRateEntity, List<ClientSaleRateAddFeeEntity> saleRateAddFees)
        {
            // The transaction is opened before the try block, and every write below goes through
            // db, so all of them commit or roll back together.
            var db = this.BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // An empty SaleRateId means a new template, and Create gives it a GUID key before
                // insert. Otherwise the existing key is kept and only ModifyDate is stamped.
                if (saleRateEntity.SaleRateId.IsEmpty())
                {
                    saleRateEntity.Create();
                    db.Insert(saleRateEntity);
                }
                else
                {
                    saleRateEntity.Modify(saleRateEntity.SaleRateId);
                    db.Update(saleRateEntity);
                }
                // The parent is saved first because new add-fee rows take its SaleRateId, which
                // Create may just have generated. Each add-fee row gets one action: with an id and
                // EnabledMark other than 1 it is deleted, with an id and EnabledMark 1 it is
                // updated, and without an id it is inserted under this template whatever its
                // EnabledMark. For example, a row with an empty id and EnabledMark 0 is inserted,
                // not skipped.
                foreach (var saleRateAddFee in saleRateAddFees)
                {
                    if (saleRateAddFee.EnabledMark != 1 && !saleRateAddFee.SaleRateAddFeeId.IsEmpty())
                    {
                        db.Delete(saleRateAddFee);
                    }
                    else if (!saleRateAddFee.SaleRateAddFeeId.IsEmpty())
                    {
                        saleRateAddFee.Modify(saleRateAddFee.SaleRateAddFeeId);
                        db.Update(saleRateAddFee);
                    }
                    else if (saleRateAddFee.SaleRateAddFeeId.IsEmpty())
                    {
                        saleRateAddFee.SaleRateId = saleRateEntity.SaleRateId;
                        saleRateAddFee.Create();
                        db.Insert(saleRateAddFee);
                    }
                }
                // Commit runs only after the parent and every add-fee row are written. A null
                // saleRateAddFees list throws in the foreach and leads to rollback.
                db.Commit();
            }
            catch (Exception)
            {
                // Any failure undoes all writes of this call. The original exception is rethrown
                // unchanged, without the ExceptionEx conversion used by the other methods of the
                // class.
                db.Rollback();
                throw;
            }
        }

        /// <summary>
        /// 获取费率模板
        /// </summary>
        /// <param name="CustomerId"></param>
        /// <param name="CategoryId"></param>
        /// <param name="UnitGoldPriceMode"></param>
        /// <returns></returns>
        public IEnumerable<ClientSaleRateEntity> GetMailSaleRateList(string CustomerId, int CategoryId, int UnitGoldPriceMode)
        {
            // Returns the enabled templates for one customer, category and gold-price mode. The
            // int arguments are compared with nullable columns, so rows where those columns are
            // null never match. ToList runs the query before returning, and exceptions reach the
            // caller unconverted.
            var data = this.BaseRepository("WSDataLink").IQueryable<ClientSaleRateEntity>(x => x.StoreCustomerId == CustomerId && x.EnabledMark == 1
            && x.CategoryId == CategoryId && x.UnitGoldPriceMode == UnitGoldPriceMode).ToList();
            return data;
        }

        /// <summary>
        /// 获取客户终端费率的运费或单价
        /// </summary>
        /// <param name="CustomerId"></param>
        /// <param name="CategoryId"></param>
        /// <param name="UnitGoldPriceMode"></param>
        /// <param name="GoldTypeFeeId"></param>
        /// <param name="SaleRateType"></param>
        /// <returns></returns>
        public ClientSaleRateEntity GetSaleRateModel(string CustomerId, int CategoryId, int UnitGoldPriceMode, string GoldTypeFeeId,int  SaleRateType)
        {
            // FindEntity returns one row even if several enabled templates match the five keys.
            var data = this.BaseRepository("WSDataLink").FindEntity<ClientSaleRateEntity>(x => x.StoreCustomerId == CustomerId && x.CategoryId == CategoryId 
            && x.UnitGoldPriceMode == UnitGoldPriceMode && x.GoldTypeFeeId == GoldTypeFeeId && x.SaleRateType == SaleRateType && x.EnabledMark==1);
            // Only enabled templates are considered, and all five keys must match exactly.
            // Exceptions reach the caller without conversion.
            return data;
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveSaleRate(string keyValue, ClientSaleRateEntity entity)
        {
            // Same insert-or-update rule as SaveEntity, but inside a transaction.
            var db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            // Commit follows the single insert or update. On any exception the transaction is
            // rolled back and the exception is rethrown as is.
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    db.Update(entity);
                }
                else
                {
                    entity.Create();
                    db.Insert(entity);
                }
                db.Commit();
            }
            catch (Exception)
            {
                db.Rollback();
                throw;
            }
        }
        #endregion
    }
}
