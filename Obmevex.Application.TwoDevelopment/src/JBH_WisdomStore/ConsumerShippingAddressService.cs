/*
 * Data access for Store_ConsumerShippingAddress, with every query on the repository named
 * WSDataLink. The generic methods read with a shared column list and choose insert or update from
 * the key. Any failure that is not an ExceptionEx is converted by
 * ExceptionEx.ThrowServiceException. The extension methods build Dapper-parameterized SQL, and
 * GetShippingAddressList assembles optional filters. AddShippingAddress and EditShippingAddress
 * call it to see whether a customer, UniqueId and category scope already has addresses. Inside a
 * transaction, they then clear that scope's other defaults when the entity is the default, and
 * then write it.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 客户收货地址管理
    /// </summary>
    public class ConsumerShippingAddressService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by GetList and GetPageList, each column prefixed with alias t to
        /// match the FROM clause; it is set once in the constructor.
        /// </summary>
        private string fieldSql;
        public ConsumerShippingAddressService()
        {
            fieldSql = @"
                t.ConsumerShippingAddressId,
                t.CustomerId,
                t.UniqueId,
                t.AddressCategory,
                t.Tags,
                t.AcceptName,
                t.AcceptProvince,
                t.AcceptCity,
                t.AcceptCounty,
                t.AcceptStreet,
                t.AcceptAddress,
                t.AcceptMobile,
                t.DefaultMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        #region 获取数据
        public IEnumerable<ConsumerShippingAddressEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
				// with(nolock) is a SQL Server hint that reads without shared locks, so rows from
				// uncommitted transactions can be returned.
				strSql.Append(" FROM Store_ConsumerShippingAddress t with(nolock) ");
               
                return this.BaseRepository("WSDataLink").FindList<ConsumerShippingAddressEntity>(strSql.ToString());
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
        public IEnumerable<ConsumerShippingAddressEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
				strSql.Append(" FROM Store_ConsumerShippingAddress t with(nolock) ");
                // Paging is left to the repository overload that takes the Pagination object; the
                // SQL has no ORDER BY or row limit of its own.
                return this.BaseRepository("WSDataLink").FindList<ConsumerShippingAddressEntity>(strSql.ToString(),pagination);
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
        public ConsumerShippingAddressEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ConsumerShippingAddressEntity> (keyValue);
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

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The lambda matches on ConsumerShippingAddressId alone, with no CustomerId
                // condition.
                this.BaseRepository("WSDataLink").Delete<ConsumerShippingAddressEntity>(t=>t.ConsumerShippingAddressId == keyValue);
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
        public void SaveEntity(string keyValue, ConsumerShippingAddressEntity entity)
        {
            try
            {
                // A non-empty keyValue means update, and Modify copies it onto the entity. A null
                // or empty key means insert, and Create first assigns a fresh GUID, CreateDate and
                // SortCode 99.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<ConsumerShippingAddressEntity>(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<ConsumerShippingAddressEntity>(entity);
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
        #region 扩展
        /// <summary>
        /// 获取客户收货地址列表数据
        /// </summary>
        /// <param name="ConsumerShippingAddressId">主键</param>
        public IEnumerable<ConsumerShippingAddressEntity> GetShippingAddressList(string CustomerId,string UniqueId, int DefaultMark, int AddressCategory, string SearchString,string ConsumerShippingAddressId="")
        {
            StringBuilder strSql = new StringBuilder();
            DynamicParameters dp = new DynamicParameters();
            // where 1=1 lets every optional filter below start with "and", whichever of them are
            // present.
            strSql.Append(" SELECT * from Store_ConsumerShippingAddress t with(nolock) where 1=1 ");
            
            if (!CustomerId.IsEmpty())
            {
                strSql.Append(" and CustomerId = @CustomerId ");
                dp.Add("@CustomerId", CustomerId, null, null, null, null, null);
            }
            if (!UniqueId.IsEmpty())
            {
                strSql.Append(" and UniqueId = @UniqueId ");
                dp.Add("@UniqueId", UniqueId, null, null, null, null, null);
            }
            // Only 1 narrows the list to default addresses; 0 or any other value lists defaults
            // and non-defaults alike.
            if (DefaultMark==1)
            {
                strSql.Append(" AND DefaultMark=1 ");
            }
            // 0 means no category filter, so EditShippingAddress's null-to-0 fallback looks across
            // all categories.
            if (AddressCategory!=0)
            {
                strSql.Append(" AND AddressCategory=@AddressCategory ");
                dp.Add("@AddressCategory", AddressCategory, null, null, null, null, null);
            }
            // An explicit id takes precedence, and the text search in the else branch is then
            // skipped even when SearchString is set.
            if (ConsumerShippingAddressId.IsNotEmpty())
            {
                strSql.Append(" AND ConsumerShippingAddressId=@ConsumerShippingAddressId ");
                dp.Add("@ConsumerShippingAddressId", ConsumerShippingAddressId, null, null, null, null, null);
            }
            else
            {
                if (SearchString.IsNotEmpty())
                {
                    strSql.Append(" AND ( AcceptName like @SearchString or AcceptMobile like @SearchString or AcceptAddress like @SearchString  or  AcceptProvince  like @SearchString  or  AcceptCity  like @SearchString  or  AcceptCounty like @SearchString  ) ");
                    // The wildcards wrap the value. For SearchString Li the parameter is %Li%,
                    // which matches rows where any of the six name, mobile, address, province,
                    // city or county columns contains Li. A % or _ typed in the search also acts
                    // as a wildcard.
                    dp.Add("@SearchString", "%" + SearchString + "%", null, null, null, null, null);
                }
            }
            // DefaultMark desc puts the default address first, then newer rows before older ones.
            // Rows with a null DefaultMark sort after 0, because SQL Server orders nulls lowest.
            strSql.Append(" order by DefaultMark desc,CreateDate desc ");
            // Runs on a new RepositoryFactory instance rather than this service, so calls from
            // AddShippingAddress and EditShippingAddress do not read through their transaction's
            // repo.
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ConsumerShippingAddressEntity>(strSql.ToString(), dp);
        }

        /// <summary>
        /// 添加客收货地址
        /// </summary>
        public void AddShippingAddress(ConsumerShippingAddressEntity entity)
        {

            // BeginTrans returns the repository used for every write below, so the reset and the
            // insert commit or roll back together.
            var repo = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // The scope is customer, UniqueId and category, with a null category treated as 5.
                // DefaultMark 0 and the empty search and id strings leave those filters off, so
                // all addresses in the scope are listed.
                var list = this.GetShippingAddressList(entity.CustomerId, entity.UniqueId,0, entity.AddressCategory ?? 5,"","");
                // No address in the scope yet, so the new one becomes the default whatever the
                // caller sent. For example, a first address for customer c1 in category 5 is
                // inserted with DefaultMark 1.
                if (!list.IsNotEmptyList())
                {
                    entity.DefaultMark = 1;
                    repo.Insert<ConsumerShippingAddressEntity>(entity);
                }
                else
                {
                    if (list.Count() >= 1)
                    {
                        //如果默认设置为1，那么修改其他为0
                        if (entity.DefaultMark == 1)
                        {
                            // Clears the scope's current default before the insert, so the new row
                            // is that scope's default. A non-default entity leaves the existing
                            // defaults untouched.
                            var strsql = @" update Store_ConsumerShippingAddress  set DefaultMark=0 where CustomerId = @CustomerId and DefaultMark=1 and UniqueId = @UniqueId and AddressCategory = @AddressCategory ";
                            DynamicParameters dp = new DynamicParameters();
                            dp.Add("@CustomerId", entity.CustomerId, null, null, null, null, null);
                            dp.Add("@UniqueId", entity.UniqueId, null, null, null, null, null);
                            dp.Add("@AddressCategory", entity.AddressCategory ?? 5, null, null, null, null, null);
                            repo.ExecuteBySql(strsql, dp);
                        }
                        repo.Insert<ConsumerShippingAddressEntity>(entity);
                    }
                }
                // Reached only after all writes; an exception from the reset or the insert skips
                // the commit and goes to the catch.
                repo.Commit();
            }
            catch (Exception)
            {
                // The rollback undoes the default reset. throw; then rethrows the original
                // exception without ExceptionEx conversion.
                repo.Rollback();
                throw;
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        public int RemoveList(List<string> AddressIds,string CustomerId)
        {
            StringBuilder strSql = new StringBuilder();
            DynamicParameters dp = new DynamicParameters();
            strSql.Append(" delete Store_ConsumerShippingAddress ");
            // CustomerId is part of the condition, so ids belonging to another customer are left
            // in place.
            strSql.Append(" where CustomerId = @CustomerId and ConsumerShippingAddressId in @AddressIds ");
            dp.Add("@CustomerId", CustomerId, null, null, null, null, null);
            // A null id list is replaced by an empty one. Dapper expands a list parameter after
            // "in" into a value list, and an empty list matches no rows, so nothing is deleted.
            dp.Add("@AddressIds", AddressIds ?? new List<string>(), null, null, null, null, null);
            return this.BaseRepository("WSDataLink").ExecuteBySql(strSql.ToString(), dp);
        }

        /// <summary>
        /// 批量查询
        /// </summary>
        public IEnumerable<ConsumerShippingAddressEntity> GetShippingAddressListForIds(List<string> AddressIds, string CustomerId)
        {
            StringBuilder strSql = new StringBuilder();
            DynamicParameters dp = new DynamicParameters();
            strSql.Append(" SELECT  * from Store_ConsumerShippingAddress  with(nolock) ");
            strSql.Append(" where 1=1 and CustomerId = @CustomerId and ConsumerShippingAddressId in @AddressIds ");
            dp.Add("@CustomerId", CustomerId, null, null, null, null, null);
            // Uses the same null-to-empty handling as RemoveList, so a null list returns no rows.
            dp.Add("@AddressIds", AddressIds ?? new List<string>(), null, null, null, null, null);
            return new RepositoryFactory().BaseRepository("WSDataLink").FindList<ConsumerShippingAddressEntity>(strSql.ToString(), dp);
        }

        public int EditShippingAddress(ConsumerShippingAddressEntity entity)
        {
            int i = 0;
            // Unlike AddShippingAddress, a null category becomes 0 here, which drops the category
            // filter in GetShippingAddressList. This lookup runs before the transaction is opened.
            var list = this.GetShippingAddressList(entity.CustomerId, entity.UniqueId,0, entity.AddressCategory ?? 0, "","");
            var repo = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                // With no address in the scope, the edited address is forced to be the default
                // before the update.
                if (list == null || list.Count() <= 0)
                {
                    entity.DefaultMark = 1;
                   i=  repo.Update<ConsumerShippingAddressEntity>(entity);
                }
                else if (list.Count() >= 1)
                {
                    //如果默认设置为1，那么修改其他为0
                    if (entity.DefaultMark == 1)
                    {
                        // This reset filters by customer, UniqueId and category, matching the
                        // scope used when adding an address.
                        var strsql = @" update Store_ConsumerShippingAddress  set DefaultMark=0 where CustomerId = @CustomerId and DefaultMark=1 and UniqueId = @UniqueId and AddressCategory=@AddressCategory ";
                        DynamicParameters dp = new DynamicParameters();
                        dp.Add("@CustomerId", entity.CustomerId, null, null, null, null, null);
                        dp.Add("@UniqueId", entity.UniqueId, null, null, null, null, null);
                        // The null fallback here is also 0, so for an entity without a category
                        // the reset matches rows whose AddressCategory is 0.
                        dp.Add("@AddressCategory", entity.AddressCategory ?? 0, null, null, null, null, null);
                        repo.ExecuteBySql(strsql, dp);
                    }
                   i= repo.Update<ConsumerShippingAddressEntity>(entity);
                }
                repo.Commit();
            }
            catch (Exception)
            {
                repo.Rollback();
                throw;
            }
            // i holds the Update result from whichever branch ran; the reset's row count is not
            // included.
            return i;
        }

        #endregion
    }
}
