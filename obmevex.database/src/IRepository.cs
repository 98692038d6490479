using obmevex.util;
using SqlSugar;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace obmevex.database
{
    /// <summary>
    /// 数据库操作公共接口
    /// </summary>
    public interface IRepository
    {
        /// <summary>
        /// 数据库链接字符串
        /// </summary>
        string ConnString { get; }

        /// <summary>
        /// Database engine of this connection, as SqlSugar's DbType.
        /// </summary>
        SqlSugar.DbType DataType { get; }

        /// <summary>
        /// The underlying SqlSugar client. The name is ORM here and Orm on IDataBase.
        /// </summary>
        SqlSugarClient ORM { get; }

        /// <summary>
        /// Starts a transaction and returns the IRepository that runs inside it. End it with Commit
        /// or Rollback on that same instance.
        /// </summary>
        IRepository BeginTrans();
        /// <summary>
        /// Commits the transaction started by BeginTrans.
        /// </summary>
        void Commit(bool isBeginTransId = false);
        /// <summary>
        /// Rolls back the transaction started by BeginTrans, discarding its changes.
        /// </summary>
        void Rollback(bool isBeginTransId = false);
        /// <summary>
        /// 执行sql语句
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="dbParameters"></param>
        /// <returns></returns>
        Task<int> ExecuteSql(string strSql, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// Same as the overload above, with commandTimeOut applied to this call only.
        /// </summary>
        Task<int> ExecuteSql(string strSql, int commandTimeOut, List<SugarParameter> dbParameters = null);

        /// <summary>
        /// 执行SQL，参数化会区分大小写
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        Task<int> ExecuteSql(string strSql, object parameters);

        /// <summary>
        /// Object-parameter form with a timeout for this call. Member names must match the
        /// parameter names in case.
        /// </summary>
        Task<int> ExecuteSql(string strSql, int commandTimeOut, object parameters);
        /// <summary>
        /// 执行存储过程
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        Task<int> ExecuteProc(string procName, List<SugarParameter> cmdParms = null);
        /// <summary>
        /// Runs procName as a stored procedure with a timeout for this call.
        /// </summary>
        Task<int> ExecuteProc(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// 查询存储过程单条数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="procName"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        Task<T> QueryProcOne<T>(string procName, List<SugarParameter> cmdParms = null) where T : class;
        /// <summary>
        /// Reads one row of the procedure result into T, with a timeout for this call.
        /// </summary>
        Task<T> QueryProcOne<T>(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null) where T : class;
        /// <summary>
        /// 查询存储过程表格数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="procName"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        Task<List<T>> QueryProc<T>(string procName, List<SugarParameter> cmdParms = null) where T : class;
        /// <summary>
        /// Reads all result rows into a list of T, with a timeout for this call.
        /// </summary>
        Task<List<T>> QueryProc<T>(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null) where T : class;
        /// <summary>
        /// Returns the procedure result as an untyped DataTable, for results without a matching
        /// class.
        /// </summary>
        Task<DataTable> QueryProc(string procName, List<SugarParameter> cmdParms = null);
        /// <summary>
        /// DataTable form with a timeout for this call.
        /// </summary>
        Task<DataTable> QueryProc(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// Returns every result set of the procedure as a DataSet, one table per set.
        /// </summary>
        Task<DataSet> QueryProcDataSet(string procName, List<SugarParameter> cmdParms = null);
        /// <summary>
        /// DataSet form with a timeout for this call.
        /// </summary>
        Task<DataSet> QueryProcDataSet(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// 插入实体数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<int> Insert<T>(T entity) where T : class, new();

        /// <summary>
        /// Same as Insert, for callers that do not want a diff log written.
        /// </summary>
        Task<int> InsertNotDiffLog<T>(T entity) where T : class, new();

        /// <summary>
        /// 插入实体数据，参数化会区分大小写
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <param name="useParameter"></param>
        /// <returns></returns>
        Task Inserts<T>(List<T> entitys, bool useParameter = true) where T : class, new();
        /// <summary>
        /// 快速插入数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        Task FastInserts<T>(List<T> entitys) where T : class, new();
        /// <summary>
        /// 插入实体，有自增列的插入后返回自增列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<bool> InsertIdentity<T>(T entity) where T : class, new();
        /// <summary>
        /// 更新实体数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="isIgnoreNull"></param>
        /// <param name="isNotEnableDiffLog"></param>
        /// <returns></returns>
        Task<int> Update<T>(T entity, bool isIgnoreNull = false, bool isNotEnableDiffLog = false) where T : class, new();

        /// <summary>
        /// Updates the rows selected by exp with the values carried by dto, rather than with a
        /// whole entity.
        /// </summary>
        Task<int> Update<T>(object dto, Expression<Func<T, bool>> exp) where T : class, new();

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <param name="isNotEnableDiffLog"></param>
        /// <returns></returns>
        Task<int> Updates<T>(List<T> entitys, bool isNotEnableDiffLog = false) where T : class, new();
        /// <summary>
        /// 快速更新,参数化updates会区分大小写,处理不了自定义特殊key为Id
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        Task<int> FastUpdates<T>(List<T> entitys) where T : class, new();
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="deleteObj"></param>
        Task<int> Delete<T>(T deleteObj) where T : class, new();
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKeyValue"></param>
        Task<int> Delete<T>(object primaryKeyValue) where T : class, new();
        /// <summary>
        /// 批量删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="deleteObjs"></param>
        Task<int> Deletes<T>(List<T> deleteObjs) where T : class, new();
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKeyValues"></param>
        Task<int> Delete<T>(object[] primaryKeyValues) where T : class, new();

        /// <summary>
        /// Deletes every row that matches exp. isNotEnableDiffLog has the same meaning as in
        /// Update.
        /// </summary>
        Task<int> Delete<T>(Expression<Func<T, bool>> exp, bool isNotEnableDiffLog = false) where T : class, new();

        /// <summary>
        /// 按条件对象删除: each property of dp names a column that must equal its value
        /// </summary>
        Task<int> DeleteAny<T>(object dp) where T : class, new();
        /// <summary>
        /// 按条件对象查询: each property of dp names a column that must equal its value
        /// </summary>
        Task<IEnumerable<T>> FindList<T>(object dp) where T : class;
        /// <summary>
        /// 根据主键查找对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        Task<T> FindEntityByKey<T>(object keyValue, bool noLock = false) where T : class;
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        Task<T> FindEntity<T>(string sql, object param = null) where T : class;
        /// <summary>
        /// 查询树据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <returns></returns>
        Task<T> FindEntity<T>(Expression<Func<T, bool>> exp, string orderSql = null, bool noLock = false) where T : class;
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(string sql, object dp = null) where T : class;
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, string orderSql = null, string whereSql = null, object whereParam = null, bool noLock = false) where T : class;
        /// <summary>
        /// 查询分页列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql">sql分页需要带上排序</param>
        /// <param name="pagination">里面有排序跟分页码这个必须有值，因为会根据查询的字段进行分页</param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(string sql, object dp, Pagination pagination, string whereSql = null, object whereParam = null) where T : class, new();

        /// <summary>
        /// Pages over all rows of T. filter is optional here but required on IDataBase.
        /// </summary>
        Task<IEnumerable<T>> FindList<T>(Pagination pagination, string filter = null, bool noLock = false) where T : class;
        /// <summary>
        /// 查询分页列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new();

        /// <summary>
        /// Pages rows of a split table. beginTime and endTime bound which split tables are read.
        /// </summary>
        Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, Pagination pagination, DateTime beginTime, DateTime endTime, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new();

        /// <summary>
        /// Split-table paging without a time range.
        /// </summary>
        Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new();
        /// <summary>
        /// 查询全部数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="orderSql">默认排序</param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindAll<T>(string orderSql = null, bool noLock = false) where T : class;
        /// <summary>
        /// 查询队列列表 稍微复杂一点的Sql语句执行，但只针对单表查询不支持多表(分页)
        /// 不支持分表(分页)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func">查询条件</param>
        /// <param name="pagination">分页条件</param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func, Pagination pagination) where T : class, new();

        /// <summary>
        /// Unpaged form: returns every row of the query that func builds.
        /// </summary>
        Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func) where T : class, new();
        /// <summary>
        /// 查询表格数据
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        Task<DataTable> FindTable(string sql, object param = null);
        /// <summary>
        /// 查询表格数据
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        Task<DataTable> FindTable(string sqlStr, object sqlparam, Pagination pagination, string whereStr = null, object whereParam = null);

        /// <summary>
        /// Builds a DataTable from sqlStr combined with whereStr and orderSql.
        /// </summary>
        Task<DataTable> FindTable(string sqlStr, string whereStr, string orderSql, object param = null);
        /// <summary>
        /// 获取所有的表信息
        /// </summary>
        /// <param name="isCache"></param>
        /// <returns></returns>
        List<DbTableInfo> GetTableInfoList(bool isCache = false);


        /// <summary>
        /// 是否有表
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        bool IsAnyTable(string tableName, bool isCache = false);

        /// <summary>
        /// 获取表里所有的字段
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        List<DbColumnInfo> GetColumnInfosByTableName(string tableName, bool isCache = false);

        /// <summary>
        /// Names of the primary key columns of tableName.
        /// </summary>
        List<string> GetPrimaries(string tableName);

        /// <summary>
        /// 数据源
        /// </summary>
        string GetDataSource();

        /// <summary>
        /// Reports whether the database can be reached with ConnString.
        /// </summary>
        bool TestConnection();

        /// <summary>
        /// 通过sql获取的列名
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        Task<IEnumerable<string>> GetSqlColName(string sqlStr, string whereStr = null);
        /// <summary>
        /// 这个是原始的方法
        /// 执行插，确保第一个参数表名，第二个表参数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameters"></param>
        /// <returns></returns>
        Task<int> ExecuteInsert(string tableName, List<SugarParameter> dbParameters);
        /// <summary>
        /// 这个是原始的方法
        /// 对象列表的更新，需要符合更新的格式
        /// UPDATE TABLE SET COLUMN=@COLUMN WHERE TABLE_PKEY=@PKEY值
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameters"></param>
        /// <param name="pkey">主键名</param>
        /// <returns></returns>
        Task<int> ExecuteUpdate(string tableName, List<SugarParameter> dbParameters, string pkey);

        /// <summary>
        /// 这个是原始的方法
        /// 对象列表的更新，需要符合更新的格式参数化
        /// UPDATE TABLE SET COLUMN=@COLUMN WHERE  whereSql 参数
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameters"></param>
        /// <param name="whereSql">需要刷新的数据条件</param>
        /// <returns></returns>
        Task<int> ExecuteUpdateByWhere(string tableName, List<SugarParameter> dbParameters, string whereSql);

        /// <summary>
        /// 执行删除，确保第一个参数表名，第二个表参数
        /// Where 条件字段名=@字段名
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameters"></param>
        /// <returns></returns>
        Task<int> ExecuteDelete(string tableName, List<SugarParameter> dbParameters);
        /// <summary>
        /// 创建数据库,只有少部分的数据库可以使用
        /// </summary>
        /// <param name="databaseDirectory"></param>
        /// <returns></returns>
        bool CreateDatabase(string databaseDirectory = null);

        /// <summary>
        /// 创建数据库,只有少部分的数据库可以使用
        /// </summary>
        /// <param name="databaseName"></param>
        /// <param name="databaseDirectory"></param>
        /// <returns></returns>
        bool CreateDatabase(string databaseName, string databaseDirectory = null);
        /// <summary>
        /// 按照实体进行创建或者进行对比
        /// </summary>
        /// <typeparam name="T"></typeparam>
        void InitTables<T>();

        /// <summary>
        /// Builds a TypeModel from genentity. isDeleteOldField has the same meaning as in
        /// CreateOrUpdateTable.
        /// </summary>
        TypeModel GetTypeBilder(EntitiesGen genentity, bool isDeleteOldField = false);

        /// <summary>
        /// Creates the table described by genentity, or changes an existing one to match it.
        /// isDeleteOldField decides whether columns not in genentity are removed.
        /// </summary>
        void CreateOrUpdateTable(EntitiesGen genentity, bool isDeleteOldField = false);

        /// <summary>
        /// 开启多租户库隔离模式
        /// </summary>
        void OpenTenant();
        /// <summary>
        /// 关闭多租户库隔离模式
        /// </summary>
        void ColseTenant();

    }
}
