/*
 * Declares the database operations that services use: transaction control, raw SQL, entity insert,
 * update and delete, and queries by key, by lambda condition or by SQL, with optional paging.
 * Repository implements all of them synchronously, and each call runs at once against the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using Obmevex.Util;

namespace Obmevex.DataBase.Repository
{
    /// <summary>
    /// 数据库操作接口：SQL 的参数以 Dapper 参数对象（匿名对象、DynamicParameters）传入
    /// </summary>
    public interface IRepository
    {
        #region 事务
        /// <summary>
        /// Returns the repository itself so calls can chain; in Repository, later calls on the same
        /// instance join the transaction until Commit or Rollback.
        /// </summary>
        IRepository BeginTrans();
        void Commit();
        void Rollback();
        /// <summary>
        /// Repository has nothing pending to save and returns 0.
        /// </summary>
        int SaveChanges();
        /// <summary>
        /// In Repository this is a new, unopened connection that the caller must open and dispose.
        /// </summary>
        DbConnection getDbConnection();
        #endregion

        #region 执行 SQL
        int ExecuteBySql(string strSql);
        int ExecuteBySql(string strSql, object dbParameter);
        #endregion

        #region 对象实体 增删改
        int Insert<T>(T entity) where T : class;
        int Insert<T>(List<T> entity) where T : class;
        int Update<T>(T entity) where T : class;
        int Update<T>(List<T> entity) where T : class;
        int Delete<T>(T entity) where T : class;
        int Delete<T>(List<T> entity) where T : class;
        /// <summary>
        /// WhereSql translates the condition to SQL, and only the shapes it supports are accepted.
        /// </summary>
        int Delete<T>(Expression<Func<T, bool>> condition) where T : class, new();
        #endregion

        #region 查询
        /// <summary>
        /// Matches the single primary key found by EntityMap; gives null when no row matches.
        /// </summary>
        T FindEntity<T>(object keyValue) where T : class;
        T FindEntity<T>(Expression<Func<T, bool>> condition) where T : class, new();
        T FindEntity<T>(string strSql, object dbParameter);
        /// <summary>
        /// Repository loads the matching rows first, so any further LINQ on the result runs in
        /// memory.
        /// </summary>
        IQueryable<T> IQueryable<T>(Expression<Func<T, bool>> condition) where T : class, new();
        IEnumerable<T> FindList<T>() where T : class, new();
        IEnumerable<T> FindList<T>(Expression<Func<T, bool>> condition) where T : class, new();
        /// <summary>
        /// Fills pagination.records with the total count and returns only the requested page.
        /// </summary>
        IEnumerable<T> FindList<T>(Expression<Func<T, bool>> condition, Pagination pagination) where T : class, new();
        IEnumerable<T> FindList<T>(string strSql);
        IEnumerable<T> FindList<T>(string strSql, object dbParameter);
        IEnumerable<T> FindList<T>(string strSql, Pagination pagination);
        IEnumerable<T> FindList<T>(string strSql, object dbParameter, Pagination pagination);
        /// <summary>
        /// countSql must accept the same parameters as strSql.
        /// </summary>
        IEnumerable<T> FindList<T>(string strSql, object dbParameter, Pagination pagination, string countSql);
        object FindObject(string strSql);
        object FindObject(string strSql, object dbParameter);
        DataTable FindTable(string strSql, object dbParameter);
        #endregion
    }
}
