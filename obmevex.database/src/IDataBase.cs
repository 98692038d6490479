using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace obmevex.database
{
    /// <summary>
    /// 数据库操作类
    /// </summary>
    public interface IDataBase
    {
        #region 事务

        /// <summary>
        /// 开启事务
        /// </summary>
        /// <returns></returns>
        IDataBase BeginTrans();
        /// <summary>
        /// 提交事务
        /// </summary>
        /// <param name="isBeginTransId">是否开启独立事务（默认web或者app的每次请求的事务中运行，isBeginTransId为true则独立开启一个事务）</param>
        void Commit(bool isBeginTransId = false);
        /// <summary>
        /// 事务回滚
        /// </summary>
        /// <param name="isBeginTransId">是否回滚独立事务（默认web或者app的每次请求的事务中运行，isBeginTransId为true则回滚独立开启一个事务的事务）</param>
        void Rollback(bool isBeginTransId = false);

        #endregion

        #region 执行sql返回结果集


        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteSql(string strSql, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="commandTimeOut"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteSql(string strSql, int commandTimeOut, List<SugarParameter> dbParameters = null);

        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteSql(string strSql, object parameters);

        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="commandTimeOut"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteSql(string strSql, int commandTimeOut, object parameters);

        /// <summary>
        /// 执行存储过程不返回结果集
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteProc(string procName, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// 执行存储过程不返回结果集
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteProc(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null);

        /// <summary>
        /// 执行存储过程返回结果集泛型对象
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        Task<T> QueryProcOne<T>(string procName, List<SugarParameter> dbParameters = null) where T : class;
        /// <summary>
        /// 执行存储过程返回结果集泛型对象
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        Task<T> QueryProcOne<T>(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null) where T : class;

        /// <summary>
        /// 执行存储过程返回结果集泛型列表
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        Task<List<T>> QueryProc<T>(string procName, List<SugarParameter> dbParameters = null) where T : class;
        /// <summary>
        /// 执行存储过程返回结果集泛型列表
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        Task<List<T>> QueryProc<T>(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null) where T : class;

        /// <summary>
        /// 执行存储过程返回结果集DataTable
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        Task<DataTable> QueryProc(string procName, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// 执行存储过程返回结果集DataTable
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        Task<DataTable> QueryProc(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null);

        /// <summary>
        /// 执行存储过程返回结果集DataSet
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        Task<DataSet> QueryProcDataSet(string procName, List<SugarParameter> dbParameters = null);
        /// <summary>
        /// 执行存储过程返回结果集DataSet
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        Task<DataSet> QueryProcDataSet(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null);
        #endregion

        #region Insert相关

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<int> Insert<T>(T entity) where T : class, new();

        /// <summary>
        /// 插入一条数据（不记录变更日志）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<int> InsertNotDiffLog<T>(T entity) where T : class, new();

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        Task Inserts<T>(List<T> entitys, bool useParameter = true) where T : class, new();

        /// <summary>
        /// 快速批量插入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        Task FastInserts<T>(List<T> entitys) where T : class, new();

        /// <summary>
        /// 插入一条数据并告诉我自增列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<bool> InsertIdentity<T>(T entity) where T : class, new();
        #endregion

        #region Update相关

        /// <summary>
        /// 更新一个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="isIgnoreNull">忽略空值</param>
        /// <param name="isNotEnableDiffLog">是否忽略写入日志</param>
        /// <returns></returns>
        Task<int> Update<T>(T entity, bool isIgnoreNull, bool isNotEnableDiffLog = false) where T : class, new();

        /// <summary>
        /// 根据条件更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dto">动态能new让model的属性推断需要序列化更新的字段</param>
        /// <param name="exp"></param>
        /// <returns></returns>
        Task<int> Update<T>(object dto, Expression<Func<T, bool>> exp) where T : class, new();

        /// <summary>
        /// 批量更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<int> Updates<T>(List<T> entitys, bool isNotEnableDiffLog) where T : class, new();

        /// <summary>
        /// 快速批量更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<int> FastUpdates<T>(List<T> entitys) where T : class, new();
        #endregion

        #region Delete相关

        /// <summary>
        /// 根据实体删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        Task<int> Delete<T>(T deleteObj) where T : class, new();
        /// <summary>
        /// 根据主键删除
        /// </summary>
        Task<int> Delete<T>(object primaryKeyValue) where T : class, new();
        /// <summary>
        /// 根据多个主键删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKeysValue"></param>
        /// <returns></returns>
        Task<int> Delete<T>(params object[] primaryKeyValues) where T : class, new();

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        Task<int> Deletes<T>(List<T> deleteObjs) where T : class, new();
        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <returns></returns>
        Task<int> Delete<T>(Expression<Func<T, bool>> exp, bool isNotEnableDiffLog = false) where T : class, new();

        #endregion

        #region 查询

        #region 单条数据查询

        /// <summary>
        /// 独立通过主键查询一个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pkValue">主键</param>
        /// <param name="noLock">是否添加锁</param>
        /// <returns></returns>
        Task<T> FindEntityByKey<T>(object pkValue, bool noLock = false) where T : class;

        /// <summary>
        /// 通过sql查询选择第一条记录
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <returns></returns>
        Task<T> FindEntity<T>(string sql, object param = null) where T : class;

        /// <summary>
        /// 查询表选择第一条记录
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="exp"></param>
        /// <param name="orderSql"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        Task<T> FindEntity<T>(Expression<Func<T, bool>> exp, string orderSql = null, bool noLock = false) where T : class;

        #endregion

        #region 列表查询
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(string sql, object param = null) where T : class;

        /// <summary>
        /// 查询事例
        /// var areaList = await FindList<BaseAreaEntity>(t => t.F_ParentId == areaId, "F_SortCode", "t.F_ParentId=@F_ParentId", new { F_ParentId = "0" }, true);
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <param name="orderSql"></param>
        /// <param name="whereSql"></param>
        /// <param name="whereParam"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, string orderSql = null, string whereSql = null, object whereParam = null, bool noLock = false) where T : class;

        /// <summary>
        /// 列表分页
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(string sql, object param, util.Pagination pagination, string whereSql = null, object whereParam = null) where T : class, new();

        /// <summary>
        /// 通过序号与过滤规则查询列表，SqlSugar 简易 json 查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pagination"></param>
        /// <param name="filter"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(util.Pagination pagination, string filter, bool noLock = false) where T : class;

        /// <summary>
        /// 查询事例：
        /// Var filterExp = ExtLinq.True<BaseAreaEntity>();
        /// if (!string.IsNullOrEmpty(filterItem.F_FullName))
        ///{
        ///     filterExp = filterExp.And(t => t.F_FullName.Contains(filterItem.F_FullName));
        /// }
        /// filterExp = filterExp.Or(t => t.F_ParentId == "0");
        ///    var res = await FindList<BaseAreaEntity>(filterExp, pagination, "t.F_ParentId=@F_ParentId", new { F_ParentId = "0" }, true);
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <param name="pagination"></param>
        /// <param name="whereSql">查询事例"t.F_ParentId=@F_ParentId"</param>
        /// <param name="whereParam">查询事例new { F_ParentId = "0" }</param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, util.Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new();

        /// <summary>
        /// 查询列表分页（指定时间分表，不跨表）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <param name="pagination"></param>
        /// <param name="whereSql"></param>
        /// <param name="whereParam"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, util.Pagination pagination, DateTime beginTime, DateTime endTime, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new();

        /// <summary>
        /// 查询列表分页（不指定时间，只查第一张分表）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <param name="pagination"></param>
        /// <param name="whereSql"></param>
        /// <param name="whereParam"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, util.Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new();

        /// <summary>
        /// 查询所有
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="orderSql"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindAll<T>(string orderSql = null, bool noLock = false) where T : class;

        /// <summary>
        /// 查询列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func, obmevex.util.Pagination pagination) where T : class, new();

        /// <summary>
        /// 查询列表不分页
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func) where T : class, new();

        #endregion

        #region Table查询

        /// <summary>
        /// Table查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        Task<DataTable> FindTable(string sql, object sqlparam = null);
        /// <summary>
        /// Table查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        Task<DataTable> FindTable(string sqlStr, string whereStr, string orderSql, object sqlparam = null);
        /// <summary>
        /// 列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        Task<DataTable> FindTable(string sqlStr, object sqlparam, util.Pagination pagination, string whereStr = null, object whereParam = null);

        #endregion

        #endregion

        #region 数据库其他操作

        /// <summary>
        /// 获取所有的表名
        /// </summary>
        /// <returns></returns>
        List<DbTableInfo> GetTableInfoList(bool isCache = false);

        /// <summary>
        /// 表是否存在
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="isCache">true使用缓存 false 不使用缓存</param>
        /// <returns></returns>
        bool IsAnyTable(string tableName, bool isCache = false);

        /// <summary>
        /// 获取表的所有列
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="isCache">true使用缓存 false 不使用缓存</param>
        /// <returns></returns>
        List<DbColumnInfo> GetColumnInfosByTableName(string tableName, bool isCache = false);

        /// <summary>
        /// 通过表名数据库主键
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        List<string> GetPrimaries(string tableName);

        /// <summary>
        /// 测试数据库链接
        /// </summary>
        /// <returns></returns>
        bool TestConnection();

        /// <summary>
        /// 获取Sql 字段
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        Task<IEnumerable<string>> GetSqlColName(string sqlStr, string whereStr = null);

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteInsert(string tableName, List<SugarParameter> dbParameters);

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <param name="pkey">主键多个，英文逗号隔开</param>
        /// <returns></returns>
        Task<int> ExecuteUpdate(string tableName, List<SugarParameter> dbParameters, string pkey);


        /// <summary>
        /// 更新数据2
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <param name="whereSql">更新条件</param>
        /// <returns></returns>
        Task<int> ExecuteUpdateByWhere(string tableName, List<SugarParameter> dbParameters, string whereSql);

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        Task<int> ExecuteDelete(string tableName, List<SugarParameter> dbParameters);

        #endregion

        #region 创建表

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="databaseDirectory">数据库目录，SQLite使用，其他可以传NULL</param>
        /// <returns></returns>
        bool CreateDatabase(string databaseDirectory = null);

        /// <summary>
        ///  创建数据库
        /// </summary>
        /// <param name="databaseName">数据库名</param>
        /// <param name="databaseDirectory">数据库目录，SQLite使用，其他可以传NULL</param>
        /// <returns></returns>
        bool CreateDatabase(string databaseName, string databaseDirectory = null);

        /// <summary>
        /// 创建表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        void InitTables<T>();

        /// <summary>
        /// 动态创建类实体
        /// </summary>
        /// <param name="genentity"></param>
        /// <param name="isDeleteOldField"></param>
        /// <returns></returns>
        TypeModel GetTypeBilder(EntitiesGen genentity, bool isDeleteOldField = false);

        /// <summary>
        /// 创建表或者修改表
        /// </summary>
        /// <param name="genentity"></param>
        /// <param name="isDeleteOldField">是否删除原来的 无用字段</param>
        void CreateOrUpdateTable(EntitiesGen genentity, bool isDeleteOldField = false);

        #endregion
    }
}
