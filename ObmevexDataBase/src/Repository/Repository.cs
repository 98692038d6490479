/*
 * Runs Dapper commands against the connection string named at construction, building entity SQL
 * through EntityMap and lambda conditions through WhereSql. Every operation goes through Run. With
 * no transaction open, Run opens a fresh connection per call and disposes it afterwards; after
 * BeginTrans, all calls share one connection and transaction until Commit or Rollback disposes
 * both. Query results are read fully into lists before a connection closes, so returned sequences
 * stay usable. Transaction state sits in two instance fields, so each instance holds at most one
 * transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Dapper;
using MySqlConnector;
using Obmevex.Util;

namespace Obmevex.DataBase.Repository
{
    /// <summary>
    /// 数据库操作：一个连接名（配置 connectionStrings 的 name）一个仓储；providerName 选 MySqlConnector 或 SqlClient。
    /// 未开事务时每次操作自开自关连接；BeginTrans 后所有操作走同一连接与事务，直到 Commit/Rollback。
    /// </summary>
    public class Repository : IRepository
    {
        private readonly ConnectionStringSettings setting;
        /// <summary>
        /// Set together in BeginTrans and cleared together in Close; a non-null transaction is what
        /// tells Run to reuse them.
        /// </summary>
        private DbConnection tranConnection;
        private DbTransaction transaction;

        public Repository(string connName)
        {
            setting = ConfigurationManager.ConnectionStrings[connName];
            // The indexer returns null for an unknown name; throwing here surfaces a bad name at
            // construction rather than at the first query.
            if (setting == null) throw new ConfigurationErrorsException("connectionStrings has no entry named " + connName);
        }

        #region 事务
        public DbConnection getDbConnection()
        {
            // Any provider name containing MySql in any case, such as MySqlConnector, gives a
            // MySqlConnection; an empty name or anything else gives a SqlConnection.
            if ((setting.ProviderName ?? "").IndexOf("MySql", StringComparison.OrdinalIgnoreCase) >= 0)
                return new MySqlConnection(setting.ConnectionString);
            return new SqlConnection(setting.ConnectionString);
        }

        public IRepository BeginTrans()
        {
            // A second BeginTrans while one is open keeps the existing transaction, so nested
            // callers share it and the first Commit or Rollback ends it.
            if (transaction == null)
            {
                tranConnection = getDbConnection();
                tranConnection.Open();
                transaction = tranConnection.BeginTransaction();
            }
            return this;
        }

        public void Commit()
        {
            if (transaction == null) return;
            // Close runs in finally so the connection is released even when Commit throws.
            try { transaction.Commit(); } finally { Close(); }
        }

        public void Rollback()
        {
            if (transaction == null) return;
            try { transaction.Rollback(); } finally { Close(); }
        }

        /// <summary>语句即时执行，没有待提交的改动：返回 0</summary>
        public int SaveChanges()
        {
            return 0;
        }

        private void Close()
        {
            // The transaction is disposed before its connection, then both fields are cleared so
            // the next BeginTrans starts fresh.
            transaction.Dispose();
            tranConnection.Dispose();
            transaction = null;
            tranConnection = null;
        }

        private R Run<R>(Func<IDbConnection, IDbTransaction, R> work)
        {
            // Inside a transaction the shared connection is used, and it is not disposed here.
            if (transaction != null) return work(tranConnection, transaction);
            // The connection is disposed when work returns, so work must finish reading results
            // before then; FindList's ToList and FindTable's Load do that.
            using (var conn = getDbConnection())
            {
                conn.Open();
                return work(conn, null);
            }
        }
        #endregion

        #region 执行 SQL
        public int ExecuteBySql(string strSql)
        {
            return ExecuteBySql(strSql, null);
        }

        public int ExecuteBySql(string strSql, object dbParameter)
        {
            // Dapper returns the affected row count. When dbParameter is a list of objects, Dapper
            // runs the statement once per element and adds up the counts, which is how the list
            // overloads write many rows.
            return Run((c, t) => c.Execute(strSql, dbParameter, t));
        }
        #endregion

        #region 对象实体 增删改
        public int Insert<T>(T entity) where T : class
        {
            // For ClientV2AddPriceMain this gives INSERT INTO Client_V2AddPriceMain
            // (AddPriceMainId,AddPriceSaveId,CustomerId) VALUES
            // (@AddPriceMainId,@AddPriceSaveId,@CustomerId), and Dapper reads each @name from the
            // property of that name.
            return Write(entity, type => "INSERT INTO " + EntityMap.Table(type) + " (" + string.Join(",", EntityMap.Columns(type).Select(EntityMap.Column))
                + ") VALUES (" + string.Join(",", EntityMap.Columns(type).Select(p => "@" + p.Name)) + ")");
        }

        public int Insert<T>(List<T> entity) where T : class
        {
            // The explicit type argument IEnumerable<T> binds this call to the single-entity
            // overload instead of back to itself; Write then sees a sequence and uses the element
            // type.
            return Insert<IEnumerable<T>>(entity);
        }

        public int Update<T>(T entity) where T : class
        {
            // Every non-key column is set, so null properties write NULL. For ClientCustomerMain
            // this gives UPDATE Client_CustomerMain SET
            // LoginName=@LoginName,EnabledMark=@EnabledMark,ShopGoldPriceV2SetMark=@ShopGoldPriceV2SetMark
            // WHERE CustomerId=@CustomerId.
            return Write(entity, type => "UPDATE " + EntityMap.Table(type) + " SET "
                + string.Join(",", EntityMap.Columns(type).Where(p => p != EntityMap.Key(type)).Select(p => EntityMap.Column(p) + "=@" + p.Name)) + EntityMap.KeyWhere(type));
        }

        public int Update<T>(List<T> entity) where T : class
        {
            return Update<IEnumerable<T>>(entity);
        }

        public int Delete<T>(T entity) where T : class
        {
            // Only the entity's key value is used by the SQL; its other properties are ignored.
            return Write(entity, type => "DELETE FROM " + EntityMap.Table(type) + EntityMap.KeyWhere(type));
        }

        public int Delete<T>(List<T> entity) where T : class
        {
            return Delete<IEnumerable<T>>(entity);
        }

        public int Delete<T>(Expression<Func<T, bool>> condition) where T : class, new()
        {
            var dp = new DynamicParameters();
            // WhereSql fills dp while building the text, so dp must exist first. x => x.CustomerId
            // == id gives DELETE FROM Client_CustomerMain WHERE (CustomerId=@w0), with w0 set to
            // id.
            return ExecuteBySql("DELETE FROM " + EntityMap.Table(typeof(T)) + " WHERE " + WhereSql.Of(condition, dp), dp);
        }

        /// <summary>
        /// 实体或实体集合（集合时逐个执行）；SQL 由实体类型（集合时为元素类型）得出
        /// </summary>
        private int Write(object entity, Func<Type, string> sql)
        {
            var list = entity as IEnumerable;
            // A single entity maps by its runtime type, so a derived instance uses the derived
            // type's attributes and properties.
            if (list == null) return ExecuteBySql(sql(entity.GetType()), entity);
            var items = list.Cast<object>().ToList();
            // An empty sequence runs nothing and returns 0. Otherwise the first item's type
            // decides the SQL for every item, and the list goes to Dapper as per-row parameters.
            return items.Count == 0 ? 0 : ExecuteBySql(sql(items[0].GetType()), items);
        }
        #endregion

        #region 查询
        public T FindEntity<T>(object keyValue) where T : class
        {
            // For ClientCustomerMain this runs SELECT * FROM Client_CustomerMain WHERE
            // CustomerId=@keyValue, with the anonymous object's keyValue property supplying
            // @keyValue.
            return FindList<T>("SELECT * FROM " + EntityMap.Table(typeof(T)) + EntityMap.KeyWhere(typeof(T), "keyValue"), new { keyValue }).FirstOrDefault();
        }

        public T FindEntity<T>(Expression<Func<T, bool>> condition) where T : class, new()
        {
            // Reads every matching row, then keeps the first one, or null if there is none.
            return FindList(condition).FirstOrDefault();
        }

        public T FindEntity<T>(string strSql, object dbParameter)
        {
            return FindList<T>(strSql, dbParameter).FirstOrDefault();
        }

        public IQueryable<T> IQueryable<T>(Expression<Func<T, bool>> condition) where T : class, new()
        {
            // The rows are already loaded; AsQueryable only wraps the in-memory list.
            return FindList(condition).AsQueryable();
        }

        /// <summary>表的全部行</summary>
        public IEnumerable<T> FindList<T>() where T : class, new()
        {
            return FindList<T>("SELECT * FROM " + EntityMap.Table(typeof(T)));
        }

        public IEnumerable<T> FindList<T>(Expression<Func<T, bool>> condition) where T : class, new()
        {
            var dp = new DynamicParameters();
            // Same translation as the conditional Delete, with SELECT * in place of DELETE.
            return FindList<T>("SELECT * FROM " + EntityMap.Table(typeof(T)) + " WHERE " + WhereSql.Of(condition, dp), dp);
        }

        public IEnumerable<T> FindList<T>(Expression<Func<T, bool>> condition, Pagination pagination) where T : class, new()
        {
            var dp = new DynamicParameters();
            return FindList<T>("SELECT * FROM " + EntityMap.Table(typeof(T)) + " WHERE " + WhereSql.Of(condition, dp), dp, pagination);
        }

        public IEnumerable<T> FindList<T>(string strSql)
        {
            // Casting null to object selects the (string, object) overload; a plain null would
            // bind to the more specific Pagination overload.
            return FindList<T>(strSql, (object)null);
        }

        public IEnumerable<T> FindList<T>(string strSql, object dbParameter)
        {
            // ToList buffers all rows before Run disposes a per-call connection.
            return Run((c, t) => c.Query<T>(strSql, dbParameter, t).ToList());
        }

        public IEnumerable<T> FindList<T>(string strSql, Pagination pagination)
        {
            return FindList<T>(strSql, null, pagination);
        }

        /// <summary>
        /// 分页：pagination.records 得总条数，返回第 page 页（每页 rows 条，按 sidx sord 排序）
        /// </summary>
        public IEnumerable<T> FindList<T>(string strSql, object dbParameter, Pagination pagination)
        {
            // The count wraps the original query as a derived table and reuses the same
            // parameters, for example SELECT COUNT(1) FROM (SELECT * FROM Client_V2AddPriceMain
            // WHERE (CustomerId=@w0)) t.
            return FindList<T>(strSql, dbParameter, pagination, "SELECT COUNT(1) FROM (" + strSql + ") t");
        }

        /// <summary>
        /// 分页，总条数由 countSql 求得
        /// </summary>
        public IEnumerable<T> FindList<T>(string strSql, object dbParameter, Pagination pagination, string countSql)
        {
            // The count and the page run as two commands, on separate connections when no
            // transaction is open; records is set before the page is read.
            pagination.records = Convert.ToInt32(FindObject(countSql, dbParameter));
            // A sord equal to asc in any case sorts ascending; anything else, including null,
            // sorts descending. Page 2 with rows 20 asks SqlHelper for row numbers 21 to 40.
            return FindList<T>(SqlHelper.SqlPageSql(strSql, pagination.sidx, "asc".Equals(pagination.sord, StringComparison.OrdinalIgnoreCase), pagination.rows, pagination.page), dbParameter);
        }

        public object FindObject(string strSql)
        {
            return FindObject(strSql, null);
        }

        public object FindObject(string strSql, object dbParameter)
        {
            // ExecuteScalar gives the first column of the first row, or null when there is no row.
            return Run((c, t) => c.ExecuteScalar(strSql, dbParameter, t));
        }

        public DataTable FindTable(string strSql, object dbParameter)
        {
            return Run((c, t) =>
            {
                var table = new DataTable();
                // Load reads every row, and the reader is disposed before a per-call connection
                // closes.
                using (var reader = c.ExecuteReader(strSql, dbParameter, t)) table.Load(reader);
                return table;
            });
        }
        #endregion
    }
}
