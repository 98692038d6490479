using obmevex.util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace obmevex.database
{
    /// <summary>
    /// 数据库操作公共接口
    /// </summary>
    public interface IDataBase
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
        /// The underlying SqlSugar client, for work the members here do not cover.
        /// </summary>
        SqlSugarClient Orm { get; }

        /// <summary>
        /// Starts a transaction and returns the IDataBase to run it on. Finish it with Commit or
        /// Rollback.
        /// </summary>
        IDataBase BeginTrans();
        /// <summary>
        /// 提交事务
        /// </summary>
        void Commit(bool isBeginTransId = false);
        /// <summary>
        /// 回滚事务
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
        /// Parameter values come from the members of the passed object, not from a SugarParameter
        /// list.
        /// </summary>
        Task<int> ExecuteSql(string strSql, object parameters);

        /// <summary>
        /// Object-parameter form with a timeout for this call.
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
        Task<DataSet> QueryProcDataSet(string procName, List<SugarParameter> dbParameters = null);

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
        /// 插入实体数据，参数化区分大小写
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <param name="useParameter"></param>
        /// <returns></returns>
        Task Inserts<T>(List<T> entitys,bool useParameter = true) where T : class, new();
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
        Task<int> Update<T>(T entity, bool isIgnoreNull, bool isNotEnableDiffLog = false) where T : class, new();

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
        Task<int> Updates<T>(List<T> entitys, bool isNotEnableDiffLog) where T : class, new();
        /// <summary>
        /// 快速更新,参数化sql会区分大小写，处理不了自定义特殊key为Id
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
        /// <returns></returns>
        Task<int> Delete<T>(T deleteObj) where T : class, new();
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKeyValue"></param>
        /// <returns></returns>
        Task<int> Delete<T>(object primaryKeyValue) where T : class, new();
        /// <summary>
        /// 批量删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="deleteObjs"></param>
        /// <returns></returns>
        Task<int> Deletes<T>(List<T> deleteObjs) where T : class, new();
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKeyValues"></param>
        /// <returns></returns>
        Task<int> Delete<T>(object[] primaryKeyValues) where T : class, new();

        /// <summary>
        /// Deletes every row that matches exp. isNotEnableDiffLog has the same meaning as in
        /// Update.
        /// </summary>
        Task<int> Delete<T>(Expression<Func<T, bool>> exp, bool isNotEnableDiffLog = false) where T : class, new();

        /// <summary>
        /// 根据主键查找对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pkValue"></param>
        /// <returns></returns>
        Task<T> FindEntityByKey<T>(object pkValue, bool noLock = false) where T : class;
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        Task<T> FindEntity<T>(string sql, object param = null) where T : class;

        /// <summary>
        /// Returns one entity matching exp. orderSql decides which one when several match, and
        /// noLock asks for a read without locks.
        /// </summary>
        Task<T> FindEntity<T>(Expression<Func<T, bool>> exp, string orderSql = null,bool noLock = false) where T : class;
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(string sql, object param = null) where T : class;

        /// <summary>
        /// whereSql and whereParam add a raw SQL condition and its values on top of exp.
        /// </summary>
        Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, string orderSql = null, string whereSql = null, object whereParam = null, bool noLock = false) where T : class;

        /// <summary>
        /// Pages a raw SQL query. pagination supplies sort and page, and whereSql with whereParam
        /// narrows the rows.
        /// </summary>
        Task<IEnumerable<T>> FindList<T>(string sql, object param, Pagination pagination, string whereSql = null, object whereParam = null) where T : class, new();

        /// <summary>
        /// Pages over all rows of T, narrowed by the filter string.
        /// </summary>
        Task<IEnumerable<T>> FindList<T>(Pagination pagination, string filter, bool noLock = false) where T : class;

        /// <summary>
        /// Pages rows matching exp, with an optional raw condition and its values.
        /// </summary>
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
        /// Returns every row of T, in the order given by orderSql.
        /// </summary>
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
        /// Pages a raw SQL query into a DataTable, with an optional extra condition and its values.
        /// </summary>
        Task<DataTable> FindTable(string sqlStr, object sqlparam,Pagination pagination, string whereStr = null, object whereParam = null);

        /// <summary>
        /// Builds a DataTable from sqlStr combined with whereStr and orderSql.
        /// </summary>
        Task<DataTable> FindTable(string sqlStr, string whereStr, string orderSql, object sqlparam = null);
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
        Task<IEnumerable<string>> GetSqlColName(string sqlStr,string whereStr = null);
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
        Task<int> ExecuteUpdate(string tableName, List<SugarParameter> dbParameters,string pkey);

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
        /// 执行删除
        /// 确保第一个参数表名，第二个表参数是Where条件字段为 = 的条件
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
