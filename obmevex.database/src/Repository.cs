using obmevex.util;
using SqlSugar;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace obmevex.database
{
    /// <summary>
    /// 仓储模式
    /// </summary>
    public class Repository : IRepository
    {
        /// <summary>
        /// 数据库连接
        /// </summary>
        public IDataBase db;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="idatabase">数据库连接对像</param>
        public Repository(IDataBase idatabase)
        {
            // Every member below reads this field at call time and keeps no state of its own, so
            // transaction and tenant state live in the wrapped IDataBase. Because db is a public
            // field, assigning a new IDataBase redirects all later calls. That includes the commit
            // or rollback of a transaction begun on the old one.
            this.db = idatabase;
        }

        /// <summary>
        /// 数据库连接字符
        /// </summary>
        public string ConnString
        {
            get
            {
                return db.ConnString;
            }
        }
        /// <summary>
        /// 数据库类型
        /// </summary>
        public SqlSugar.DbType DataType
        {
            get
            {
                return db.DataType;
            }
        }
        /// <summary>
        /// ORM 数据库对像
        /// </summary>
        public SqlSugarClient ORM
        {
            get
            {
                // Queries built directly on this client go to the ORM without the SqlFilters,
                // SqlFiltersToSidx and SqlFilters2 passes that the Find methods apply to sort and
                // where text.
                return this.db.Orm;
            }
        }
        #region BeginTrans
        /// <summary>
        /// 开始事务
        /// </summary>
        public IRepository BeginTrans()
        {
            // Returning this rather than a new repository lets a call such as repo.BeginTrans() be
            // chained. The result shares the same db and therefore the same transaction.
            db.BeginTrans();
            return this;
        }
        /// <summary>
        /// 提交事务
        /// </summary>
        public void Commit(bool isBeginTransId = false)
        {
            // isBeginTransId goes to db unchanged, and the IDataBase implementation decides what
            // it selects. Rollback takes the same flag.
            db.Commit(isBeginTransId);
        }
        /// <summary>
        /// 回滚事务
        /// </summary>
        public void Rollback(bool isBeginTransId = false)
        {
            db.Rollback(isBeginTransId);
        }
        #endregion

        #region Procedure
        /// <summary>
        /// 执行 sql 语句
        /// </summary>
        public Task<int> ExecuteSql(string strSql, List<SugarParameter> dbParameters = null)
        {
            // This overload wins when the second argument is a statically typed
            // List<SugarParameter> or a null literal, because List<SugarParameter> is more
            // specific than object. An anonymous object such as new { id = 1 } binds to the object
            // overload instead.
            return this.db.ExecuteSql(strSql, dbParameters);
        }
        /// <summary>
        /// 执行 sql 语句
        /// </summary>
        public Task<int> ExecuteSql(string strSql, int commandTimeOut, List<SugarParameter> dbParameters = null)
        {
            return this.db.ExecuteSql(strSql, commandTimeOut, dbParameters);
        }
        /// <summary>
        /// 执行 sql 语句
        /// </summary>
        public Task<int> ExecuteSql(string strSql, object param = null)
        {
            return this.db.ExecuteSql(strSql, param);
        }
        /// <summary>
        /// 执行 sql 语句
        /// </summary>
        public Task<int> ExecuteSql(string strSql, int commandTimeOut, object param = null)
        {
            return this.db.ExecuteSql(strSql, commandTimeOut, param);
        }


        /// <summary>
        /// 执行 存储过程
        /// </summary>
        public Task<int> ExecuteProc(string procName, List<SugarParameter> cmdParms = null)
        {
            // cmdParms defaults to null and is handed to db as null, not as an empty list.
            return this.db.ExecuteProc(procName, cmdParms);
        }
        /// <summary>
        /// 执行 存储过程
        /// </summary>
        public Task<int> ExecuteProc(string procName, int commandTimeOut, List<SugarParameter> cmdParms = null)
        {
            return this.db.ExecuteProc(procName, commandTimeOut, cmdParms);
        }


        /// <summary>
        /// 返回 单个 数据库实体
        /// </summary>
        public Task<T> QueryProcOne<T>(string procName, List<SugarParameter> cmdParms = null) where T : class
        {
            return this.db.QueryProcOne<T>(procName, cmdParms);
        }
        /// <summary>
        /// 返回 单个 数据库实体
        /// </summary>
        public Task<T> QueryProcOne<T>(string procName, int commandTimeOut, List<SugarParameter> cmdParms = null) where T : class
        {
            return this.db.QueryProcOne<T>(procName, commandTimeOut, cmdParms);
        }

        /// <summary>
        /// 返回 集合 数据库实体
        /// </summary>
        public Task<List<T>> QueryProc<T>(string procName, List<SugarParameter> cmdParms = null) where T : class
        {
            return this.db.QueryProc<T>(procName, cmdParms);
        }
        /// <summary>
        /// 返回 集合 数据库实体
        /// </summary>
        public Task<List<T>> QueryProc<T>(string procName, int commandTimeOut, List<SugarParameter> cmdParms = null) where T : class
        {
            return this.db.QueryProc<T>(procName, commandTimeOut, cmdParms);
        }

        /// <summary>
        /// 返回 DataTable 数据库实体
        /// </summary>
        public Task<DataTable> QueryProc(string procName, List<SugarParameter> cmdParms = null)
        {
            return this.db.QueryProc(procName, cmdParms);
        }
        /// <summary>
        /// 返回 DataTable 数据库实体
        /// </summary>
        public Task<DataTable> QueryProc(string procName, int commandTimeOut, List<SugarParameter> cmdParms = null)
        {
            return this.db.QueryProc(procName, commandTimeOut, cmdParms);
        }


        /// <summary>
        /// 返回 DataTable 与参数
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="cmdParms">参数</param>
        public Task<DataSet> QueryProcDataSet(string procName, List<SugarParameter> cmdParms = null)
        {
            return this.db.QueryProcDataSet(procName, cmdParms);
        }
        /// <summary>
        /// 返回 DataTable 与参数
        /// </summary>
        /// <param name="procName">存储过程名</param>
        /// <param name="cmdParms">参数</param>
        public Task<DataSet> QueryProcDataSet(string procName, int commandTimeOut, List<SugarParameter> cmdParms = null)
        {
            return this.db.QueryProcDataSet(procName, commandTimeOut, cmdParms);
        }
        #endregion

        #region Insert
        /// <summary>
        /// 单个插入 并返回 IDENTITY 的 ID
        /// </summary>
        public Task<int> Insert<T>(T entity) where T : class, new()
        {
            return this.db.Insert<T>(entity);
        }
        /// <summary>
        /// 单个插入 并返回 IDENTITY 的 ID 并禁用 日志记录与缓存 (历史数据建议使用本方法)
        /// </summary>
        public Task<int> InsertNotDiffLog<T>(T entity) where T : class, new()
        {
            return this.db.InsertNotDiffLog<T>(entity);
        }
        /// <summary>
        /// 批量插入
        /// （带缓存操作方法需添加主键类型：DBEntityKEYAttribute）
        /// </summary>
        public Task Inserts<T>(List<T> entitys, bool useParameter = true) where T : class, new()
        {
            return this.db.Inserts<T>(entitys, useParameter);
        }
        /// <summary>
        /// 批量插入(快速插入，不支持递归插入)
        /// </summary>
        public Task FastInserts<T>(List<T> entitys) where T : class, new()
        {
            return this.db.FastInserts(entitys);
        }

        /// <summary>
        /// 插入返回自增量
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns> 
        public Task<bool> InsertIdentity<T>(T entity) where T : class, new()
        {
            return this.db.InsertIdentity<T>(entity);
        }

        #endregion

        #region Update
        /// <summary>
        /// 根据主键更新
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        public Task<int> Update<T>(T entity, bool isIgnoreNull = false, bool isNotEnableDiffLog = false) where T : class, new()
        {
            return this.db.Update(entity, isIgnoreNull, isNotEnableDiffLog);
        }
        /// <summary>
        /// 根据表达式更新
        /// </summary>
        public Task<int> Update<T>(object dto, Expression<Func<T, bool>> exp) where T : class, new()
        {
            return this.db.Update<T>(dto, exp);
        }
        /// <summary>
        /// 批量更新
        /// ( 缓存操作方法需添加主键类型：DBEntityKEYAttribute)
        /// </summary>
        public Task<int> Updates<T>(List<T> entitys, bool isNotEnableDiffLog = false) where T : class, new()
        {
            return this.db.Updates<T>(entitys, isNotEnableDiffLog);
        }
        /// <summary>
        /// 批量更新(快速更新不支持递归更新)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public Task<int> FastUpdates<T>(List<T> entitys) where T : class, new()
        {
            return this.db.FastUpdates(entitys);
        }
        #endregion

        #region Delete
        /// <summary>
        /// 根据主键删除
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        public Task<int> Delete<T>(T deleteObj) where T : class, new()
        {
            // A T instance binds here rather than to Delete<T>(object), because T is the more
            // specific parameter type. When T is inferred, only this overload can infer it.
            return this.db.Delete<T>(deleteObj);
        }
        /// <summary>
        /// 根据主键删除
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <param name="primaryKeyValue">主键值</param>
        public Task<int> Delete<T>(object primaryKeyValue) where T : class, new()
        {
            // The cast to dynamic defers overload resolution on db.Delete to run time, where the
            // overload matching the value's actual type is picked. This needs the Microsoft.CSharp
            // runtime binder. A value with no matching overload throws RuntimeBinderException when
            // called, not at compile time. The dynamic result is converted to Task<int> on return.
            return this.db.Delete<T>((dynamic)primaryKeyValue);
        }
        /// <summary>
        /// 根据主键批量删除
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        public Task<int> Deletes<T>(List<T> deleteObjs) where T : class, new()
        {
            return this.db.Deletes<T>(deleteObjs);
        }
        /// <summary>
        /// 根据主键批量删除
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <param name="primaryKeyValues">主键值</param>
        public Task<int> Delete<T>(object[] primaryKeyValues) where T : class, new()
        {
            // An object[] argument binds here at compile time instead of to Delete<T>(object),
            // being the more specific match. An array held in a variable typed object goes through
            // the dynamic call above.
            return this.db.Delete<T>(primaryKeyValues);
        }
        /// <summary>
        /// 根据表达式删除
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        public Task<int> Delete<T>(Expression<Func<T, bool>> exp, bool isNotEnableDiffLog = false) where T : class, new()
        {
            return this.db.Delete<T>(exp, isNotEnableDiffLog);
        }
        #endregion

        #region 条件对象
        /// <summary>
        /// 按条件对象删除: DELETE FROM the entity's table WHERE column = @column for each property of dp
        /// </summary>
        public Task<int> DeleteAny<T>(object dp) where T : class, new()
        {
            return this.db.ExecuteSql($"DELETE FROM {GetTableName<T>()} WHERE {GetWhere(dp)}", dp);
        }
        /// <summary>
        /// 按条件对象查询: the entity's rows WHERE column = @column for each property of dp
        /// </summary>
        public Task<IEnumerable<T>> FindList<T>(object dp) where T : class
        {
            return this.db.FindList<T>($"SELECT * FROM {GetTableName<T>()} WHERE {GetWhere(dp)}", dp);
        }
        private static string GetTableName<T>()
        {
            return typeof(T).GetCustomAttribute<MyTableAttribute>(true)?.Name ?? typeof(T).Name;
        }
        private static string GetWhere(object dp)
        {
            return string.Join(" AND ", dp.GetType().GetProperties().Select(p => $"{p.Name} = @{p.Name}"));
        }
        #endregion

        #region Select
        /// <summary>
        /// 通过自身主键获取获取数据
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="keyValue">自身主键值</param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <returns></returns>
        public Task<T> FindEntityByKey<T>(object keyValue, bool noLock = false) where T : class
        {
            return db.FindEntityByKey<T>(keyValue, noLock);
        }
        /// <summary>
        /// 通过 sql 查询单个实体，使用了参数化
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="param">参数、参数化</param>
        public Task<T> FindEntity<T>(string sql, object param = null) where T : class
        {
            return this.db.FindEntity<T>(sql, param);
        }
        /// <summary>
        /// 通过表达式获取一个数据实体对象
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="exp">表达式（特殊字符过滤）</param>
        /// <param name="orderSql">排序 sql （特殊字符过滤）</param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <returns></returns>
        public Task<T> FindEntity<T>(Expression<Func<T, bool>> exp, string orderSql = null, bool noLock = false) where T : class
        {
            // sql 过滤
            orderSql = DBCommonHelper.SqlFilters(orderSql);
            // orderSql, null by default, is replaced by its SqlFilters result before db sees it.
            // exp is an expression tree and passes through no filter.
            return this.db.FindEntity(exp, orderSql, noLock);
        }


        /// <summary>
        /// 通过 sql 查询主键数据集合，使用了参数化
        /// </summary>
        /// <param name="sql">查询的sql语句</param>
        /// <param name="param">参数、参数化</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindList<T>(string sql, object param = null) where T : class
        {
            return this.db.FindList<T>(sql, param);
        }
        /// <summary>
        /// 通过 sql 查询数据集合(自定义分页)，使用了参数化
        /// </summary>
        /// <param name="sql">查询的sql语句(特殊字符过滤)</param>
        /// <param name="param">参数、参数化</param>
        /// <param name="pagination">分页信息<必填字段,排序使用 sqlserver :主键名，mysql :主键名, 其他数据库 :主键名(特殊字符过滤)></param>
        /// <param name="whereSql">后面的 where 语句(特殊字符过滤)</param>
        /// <param name="whereParam">参数、参数化</param>
        public Task<IEnumerable<T>> FindList<T>(string sql, object param, Pagination pagination, string whereSql = null, object whereParam = null) where T : class, new()
        {
            // sql 过滤
            pagination.sidx = DBCommonHelper.SqlFiltersToSidx(pagination.sidx);
            // The caller's Pagination is changed in place. After this call its sidx and sord hold
            // the filtered text, and reusing the same object keeps those values. A null pagination
            // throws NullReferenceException here, synchronously, before any Task exists, so an
            // awaiting caller sees it at the call rather than at the await.
            pagination.sord = DBCommonHelper.SqlFiltersToSidx(pagination.sord);
            // where 过滤
            whereSql = DBCommonHelper.SqlFilters2(whereSql);
            // Only sidx, sord and whereSql pass through filters here. sql, param and whereParam
            // reach db as given, so values belong in param and whereParam rather than in the text.
            return this.db.FindList<T>(sql, param, pagination, whereSql, whereParam);
        }
        /// <summary>
        /// 通过表达式获取数据列表
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="exp">表达式（特殊字符过滤）</param>
        /// <param name="orderSql">排序 sql （特殊字符过滤）</param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, string orderSql = null, string whereSql = null, object whereParam = null, bool noLock = false) where T : class
        {
            // sql 过滤
            orderSql = DBCommonHelper.SqlFilters(orderSql);
            // where 过滤
            whereSql = DBCommonHelper.SqlFilters2(whereSql);
            // orderSql and whereSql go through different filters, SqlFilters and SqlFilters2, so
            // changing one filter leaves the other string's handling as it was.
            return this.db.FindList<T>(exp, orderSql, whereSql, whereParam, noLock);
        }
        /// <summary>
        /// 通过表达式 查询数据集合(自定义分页)
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="exp">表达式</param>
        /// <param name="pagination">分页信息(特殊字符过滤)</param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new()
        {
            // sql 过滤
            pagination.sidx = DBCommonHelper.SqlFiltersToSidx(pagination.sidx);
            // Same in-place rewrite of pagination as in the overload above, with the same
            // synchronous failure on a null pagination.
            pagination.sord = DBCommonHelper.SqlFiltersToSidx(pagination.sord);
            // where 过滤
            whereSql = DBCommonHelper.SqlFilters2(whereSql);
            return this.db.FindList<T>(exp, pagination, whereSql, whereParam, noLock);
        }
        /// <summary>
        /// 通过表达式 查询数据集合(自定义分页) 分表处理
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="exp">表达式</param>
        /// <param name="pagination">分页信息(特殊字符过滤)</param>
        /// <param name="beginTime">记录开始时间</param>
        /// <param name="endTime">记录结束时间</param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, Pagination pagination, DateTime beginTime, DateTime endTime, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new()
        {
            // sql 过滤
            pagination.sidx = DBCommonHelper.SqlFiltersToSidx(pagination.sidx);
            pagination.sord = DBCommonHelper.SqlFiltersToSidx(pagination.sord);
            // where 过滤
            whereSql = DBCommonHelper.SqlFilters2(whereSql);
            // beginTime and endTime are forwarded unchanged. This layer does not check that
            // beginTime precedes endTime or that the range is non-empty.
            return this.db.FindListBySplitTable<T>(exp, pagination, beginTime, endTime, whereSql, whereParam, noLock);
        }
        /// <summary>
        /// 通过表达式 查询数据集合(自定义分页) 分表处理
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="exp">表达式</param>
        /// <param name="pagination">分页信息(特殊字符过滤)</param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new()
        {
            // sql 过滤
            pagination.sidx = DBCommonHelper.SqlFiltersToSidx(pagination.sidx);
            pagination.sord = DBCommonHelper.SqlFiltersToSidx(pagination.sord);
            // where 过滤
            whereSql = DBCommonHelper.SqlFilters2(whereSql);
            // With no time range given, db decides which split tables are read.
            return this.db.FindListBySplitTable<T>(exp, pagination, whereSql, whereParam, noLock);
        }
        /// <summary>
        /// 通过 sql 查询数据集合(自定义分页、join 过滤，多表查询)
        /// ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <param name="pagination">分页信息(特殊字符过滤)</param>
        /// <param name="filter">
        /// join 过滤
        /// (必须 左()括号 右()，第一个为 and、or 字符
        /// 例如：[0] ( a."f_id" = @f_id_0 ) [or|and] ( a."f_id" = b."f_id" and a."f_id" = c."f_id" )
        /// </param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindList<T>(Pagination pagination, string filter, bool noLock = false) where T : class
        {
            // sql 过滤
            pagination.sidx = DBCommonHelper.SqlFiltersToSidx(pagination.sidx);
            pagination.sord = DBCommonHelper.SqlFiltersToSidx(pagination.sord);
            // filter goes to db as written, with no filter pass. It must already follow the form
            // in the summary: a leading and or or, with each condition in parentheses, for example
            // and ( a."f_id" = @f_id_0 ).
            return this.db.FindList<T>(pagination, filter, noLock);
        }
        /// <summary>
        /// 查询全部数据集合
        /// </summary>
        /// <param name="orderSql">排序sql（特殊字符过滤）</param>
        /// <param name="noLock">NoLock排他锁（脏读）</param>
        /// <typeparam name="T">返回结果类型</typeparam>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindAll<T>(string orderSql = null, bool noLock = false) where T : class
        {
            // sql 过滤
            orderSql = DBCommonHelper.SqlFilters(orderSql);
            // sql 过滤
            orderSql = DBCommonHelper.SqlFilters(orderSql);
            return this.db.FindAll<T>(orderSql, noLock);
        }
        /// <summary>
        /// 使用委托和分页查询数据集合（事务内的查询也能获取最新值，PageHelper，RowNumber）
        /// </summary>
        ///<typeparam name="T">返回结果类型</typeparam>
        ///<param name="pagination">分页信息</param>
        ///<param name="func">sourceQuery.AS("b.dbo.t_org").LeftJoin<SysUserEntity>((i, j) => i.f_user_id == j.F_UserId).OrderByIF(!string.IsNullOrWhiteSpace(pagination.sidx), $@"{pagination.sidx} {pagination.sord}");</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func, Pagination pagination) where T : class, new()
        {
            // sql 过滤
            pagination.sidx = DBCommonHelper.SqlFiltersToSidx(pagination.sidx);
            pagination.sord = DBCommonHelper.SqlFiltersToSidx(pagination.sord);
            // The filtering has to come before the db call. A func like the summary example reads
            // pagination.sidx and pagination.sord when db invokes it, so it sees the filtered
            // values only because they were written back first. The query that func builds is not
            // filtered.
            return this.db.FindListByQueryable(func, pagination);
        }
        /// <summary>
        /// 使用委托查询数据集合（事务内的查询也能获取最新值） 查询全部
        /// </summary>
        /// <typeparam name="T">返回类型</typeparam>
        /// <param name="func">sourceQuery.AS("b.dbo.t_org").LeftJoin<SysUserEntity>((i, j) => i.f_user_id == j.F_UserId).OrderByIF(!string.IsNullOrWhiteSpace(pagination.sidx), $@"{pagination.sidx} {pagination.sord}");</param>
        /// <returns></returns>
        public Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func) where T : class, new()
        {
            // No pagination is involved, so nothing is filtered, and any order comes only from
            // what func adds.
            return this.db.FindListByQueryable(func);
        }
        /// <summary>
        /// 通过 sql 查询 DataTable(没有实体化)
        /// </summary>
        /// <param name="sql">只允许用参数化查询的方式，String.Format 或者 用 + 号的方式会有注入风险</param>
        /// <param name="param">参数、参数化</param>
        /// <returns>返回DataTable</returns>
        public Task<DataTable> FindTable(string sql, object param = null)
        {
            return this.db.FindTable(sql, param);
        }
        /// <summary>
        /// 通过 sql 查询 DataTable(自定义分页，没有实体化)
        /// </summary>
        /// <param name="sqlStr">只允许用参数化查询的方式，String.Format 或者 用 + 号的方式会有注入风险</param>
        /// <param name="sqlparam">参数化参数、参数化</param>
        /// <param name="pagination">分页信息<必填字段,排序使用 sqlserver :主键名，mysql :主键名, 其他数据库 :主键名(特殊字符过滤)></param>
        /// <param name="whereStr">后面的 where 语句(特殊字符过滤)</param>
        /// <returns></returns>
        public Task<DataTable> FindTable(string sqlStr, object sqlparam, Pagination pagination, string whereStr = null, object whereParam = null)
        {
            // sql 过滤
            pagination.sidx = DBCommonHelper.SqlFiltersToSidx(pagination.sidx);
            pagination.sord = DBCommonHelper.SqlFiltersToSidx(pagination.sord);
            // where 过滤
            whereStr = DBCommonHelper.SqlFilters2(whereStr);
            return this.db.FindTable(sqlStr, sqlparam, pagination, whereStr, whereParam);
        }
        /// <summary>
        /// 通过 sql 查询 DataTable(没有实体化)
        /// </summary>
        /// <param name="sqlStr">查询的sql语句</param>
        /// <param name="whereStr">后面的 where 语句</param>
        /// <param name="orderSql">排序 sql</param>
        /// <returns></returns>
        public Task<DataTable> FindTable(string sqlStr, string whereStr, string orderSql, object param = null)
        {
            return this.db.FindTable(sqlStr, whereStr, orderSql, param);
        }
        #endregion

        #region DbFirst
        /// <summary>
        /// 获取当前数据库下面的所有表
        /// </summary>
        /// <param name="isCache">是否缓存</param>
        /// <returns></returns>
        public List<DbTableInfo> GetTableInfoList(bool isCache = false)
        {
            // The schema and connection methods from here on return plain values, not Tasks, so
            // the calling thread blocks until db returns.
            return this.db.GetTableInfoList(isCache);
        }
        /// <summary>
        /// 检测表是否存在
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="isCache">是否缓存</param>
        /// <returns></returns>
        public bool IsAnyTable(string tableName, bool isCache = false)
        {
            return this.db.IsAnyTable(tableName, isCache);
        }
        /// <summary>
        /// 根据表名查询
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="isCache">是否缓存</param>
        /// <returns></returns>
        public List<DbColumnInfo> GetColumnInfosByTableName(string tableName, bool isCache = false)
        {
            return this.db.GetColumnInfosByTableName(tableName, isCache);
        }
        /// <summary>
        /// 根据表名查询所有键名
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public List<string> GetPrimaries(string tableName)
        {
            return this.db.GetPrimaries(tableName);
        }
        /// <summary>
        /// 获取数据源
        /// </summary>
        public string GetDataSource()
        {
            return this.db.GetDataSource();
        }
        /// <summary>
        /// 测试数据库是否连通
        /// </summary>
        /// <returns></returns>
        public bool TestConnection()
        {
            return this.db.TestConnection();
        }
        /// <summary>
        /// 获取数据库表字段信息
        /// </summary>
        public Task<IEnumerable<string>> GetSqlColName(string sqlStr, string whereStr = null)
        {
            return this.db.GetSqlColName(sqlStr, whereStr);
        }
        #endregion

        #region Execute
        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dbParameters">参数</param>
        /// <returns></returns>
        public Task<int> ExecuteInsert(string tableName, List<SugarParameter> dbParameters)
        {
            return this.db.ExecuteInsert(tableName, dbParameters);
        }
        /// <summary>
        /// 更新记录 ( 缓存操作方法需添加主键类型：DBERPCache)
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dbParameters">参数</param>
        /// <param name="pkey">主键</param>
        /// <returns></returns>
        public Task<int> ExecuteUpdate(string tableName, List<SugarParameter> dbParameters, string pkey)
        {
            return this.db.ExecuteUpdate(tableName, dbParameters, pkey);
        }
        /// <summary>
        /// 更新记录 ( 缓存操作方法需添加主键类型：DBERPCache)
        /// 只支持单一条件
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dbParameters">参数</param>
        /// <param name="whereSql">条件</param>
        /// <returns></returns>
        public Task<int> ExecuteUpdateByWhere(string tableName, List<SugarParameter> dbParameters, string whereSql)
        {
            return this.db.ExecuteUpdateByWhere(tableName, dbParameters, whereSql);
        }
        /// <summary>
        /// 删除记录 ( 缓存操作方法需添加主键类型：DBEntityKEY)
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="dbParameters">参数</param>
        /// <returns></returns>
        public Task<int> ExecuteDelete(string tableName, List<SugarParameter> dbParameters)
        {
            return this.db.ExecuteDelete(tableName, dbParameters);
        }
        #endregion

        #region Database
        /// <summary>
        /// 创建org数据
        /// </summary>
        /// <param name="databaseDirectory"></param>
        /// <returns></returns>
        public bool CreateDatabase(string databaseDirectory = null)
        {
            // A one-argument call such as CreateDatabase("erp") binds to this overload, since it
            // needs no default filled in. "erp" is then taken as databaseDirectory, not as a
            // database name. To reach the overload below, pass the name with a second argument,
            // even null.
            return this.db.CreateDatabase(databaseDirectory);
        }
        /// <summary>
        /// 创建数据
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="databaseDirectory"></param>
        /// <returns></returns>
        public bool CreateDatabase(string databaseName, string databaseDirectory = null)
        {
            return this.db.CreateDatabase(databaseName, databaseDirectory);
        }
        /// <summary>
        /// 初始化表
        /// </summary>
        /// <typeparam name="T">自动创建的类型</typeparam>
        public void InitTables<T>()
        {
            this.db.InitTables<T>();
        }
        /// <summary>
        /// 根据实体类自动生成代码文件 
        /// </summary>
        /// <param name="genentity"></param>
        /// <returns></returns>
        public TypeModel GetTypeBilder(EntitiesGen genentity, bool isDeleteOldField = false)
        {
            return this.db.GetTypeBilder(genentity, isDeleteOldField);
        }
        /// <summary>
        /// 根据实体类自动生成代码文件 
        /// </summary>
        /// <param name="genentity"></param>
        /// <returns></returns>
        public void CreateOrUpdateTable(EntitiesGen genentity, bool isDeleteOldField = false)
        {
            this.db.CreateOrUpdateTable(genentity, isDeleteOldField);
        }
        /// <summary>
        /// 开启租户
        /// </summary>
        public void OpenTenant()
        {
            // This repository keeps no tenant flag. Any effect is made on db, which is shared with
            // every holder of that IDataBase.
            this.db.OpenTenant();
        }
        /// <summary>
        /// 关闭租户
        /// </summary>
        public void ColseTenant()
        {
            this.db.ColseTenant();
        }
        #endregion
    }
}
