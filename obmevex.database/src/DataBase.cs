/*
 * Wraps one SqlSugarClient per instance and runs inserts, updates, deletes, queries,
 * stored-procedure calls and schema changes through it. Tenant handling, diff logging and
 * PostgreSQL name casing are decided once in the constructor. Most raw-SQL methods pass their text
 * through TenantHelper.CheckTenantId and DBCommonHelper.GetTranslationColumnNameBySql, while
 * expression queries add an F_TenantId condition themselves when _isTenant is set. Statements the
 * client executes then pass the OnExecutingChangeSql hook, which reads _isTenant and
 * _isReplaceTenant, so several bulk and conditional write methods clear _isReplaceTenant while
 * they run and restore it in finally. Paged queries check Pagination sort text in GetOrderBySql
 * and write the total back to pagination.records, and table sync merges the live column list into
 * an EntitiesGen before running code-first under temporary mapping services.
 */
using obmevex.util;
using Npgsql;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DbType = SqlSugar.DbType;

namespace obmevex.database
{
    /// <summary>
    /// 数据库操作类
    /// </summary>
    public class DataBase : IDataBase
    {
        #region 属性

        /// <summary>
        /// Returns the stored string. For PostgreSQL this is the string GetPgSqlIsAutoToLower
        /// handed back in the constructor, so it can differ from the connString argument.
        /// </summary>
        public string ConnString
        {
            get
            {
                return this._connString;
            }
        }

        public DbType DataType
        {
            get
            {
                return this._dataType;
            }
        }

        /// <summary>
        /// The client is shared by every method of this instance, so settings changed through it,
        /// such as Ado.CommandTimeOut or the external services, stay in effect for later calls.
        /// </summary>
        public SqlSugarClient Orm
        {
            get
            {
                return this._orm;
            }
        }

        private string _connString { get; set; }

        private DbType _dataType { get; set; }

        private SqlSugarClient _orm { get; set; }

        /// <summary>
        /// Decides whether the execute hook passes SQL and parameters to TenantHelper and whether
        /// queries add an F_TenantId condition. It is set in the constructor and later changed by
        /// OpenTenant and ColseTenant.
        /// </summary>
        private bool _isTenant { get; set; }

        /// <summary>
        /// Copied from configuration once. Methods pass it to EnableDiffLogEventIF, so
        /// OnDiffLogEvent fires only when it is true and the call has not switched logging off.
        /// </summary>
        private bool _isEnableDiffLog { get; set; }

        /// <summary>
        /// Read by the execute hook only when _isTenant is false. It starts true; several write
        /// methods clear it while they run and set it back in finally. Because it is an instance
        /// field, any concurrent call on the same instance sees the cleared value too.
        /// </summary>
        private bool _isReplaceTenant { get; set; }

        /// <summary>
        /// Stays true for every database except PostgreSQL, where the connection-string helper
        /// decides it. It feeds the client's MoreSettings and every column-name translation call in
        /// this class.
        /// </summary>
        private bool _pgSqlIsAutoToLower { get; set; }

        /// <summary>
        /// 是否开启事务
        /// </summary>
        bool isOpenTrans = false;

        #endregion

        #region 构造函数

        /// <summary>
        /// Order matters here. The flags are fixed first, the PostgreSQL connection string is
        /// rewritten before ConnectionConfig captures it, and the hooks are attached only after the
        /// client exists.
        /// </summary>
        public DataBase(DbType dataType, string connString, bool isSlave, List<SlaveConnectionConfig> slaveConnectionConfigs, bool isTenant = true)
        {
            this._connString = connString;
            this._dataType = dataType;
            _isReplaceTenant = true;
            // The diff flag is simply the configuration's IsEnableDiffLog value at construction
            // time; later configuration changes do not reach this instance.
            if (obmevex.util.ConfigHelper.GetConfig().IsEnableDiffLog)
            {
                _isEnableDiffLog = true;
            }
            else
            {
                _isEnableDiffLog = false;
            }
            // The isTenant argument counts only when both IsSass and IsSassTable are on. Otherwise
            // tenant handling starts off whatever the caller passes, until OpenTenant is called.
            if (obmevex.util.ConfigHelper.GetConfig().IsSass && obmevex.util.ConfigHelper.GetConfig().IsSassTable)
            {
                this._isTenant = isTenant;
            }
            else
            {
                this._isTenant = false;
            }
            this._pgSqlIsAutoToLower = true;
            ConnectionConfig config;
            if (dataType == DbType.PostgreSQL)
            {
                (bool, string) connInfo = DBCommonHelper.GetPgSqlIsAutoToLower(connString);
                // The helper returns a flag and a connection string. The string replaces the
                // stored one and is what ConnectionConfig and ConnString see.
                this._connString = connInfo.Item2;
                // The branches amount to copying the helper's flag. A false flag turns off both
                // PgSqlIsAutoToLower settings below, and that false value is also passed to every
                // name translation in this class.
                if (!connInfo.Item1)
                {
                    this._pgSqlIsAutoToLower = false;
                }
                else
                {
                    this._pgSqlIsAutoToLower = true;
                }
            }
            // InitKeyType.Attribute takes key and identity information from attributes, and
            // EntityService below supplies it from the project's Column attribute.
            config = new ConnectionConfig()
            {
                ConnectionString = this._connString,
                DbType = this._dataType,
                IsAutoCloseConnection = true,
                InitKeyType = InitKeyType.Attribute,
                ConfigureExternalServices = new ConfigureExternalServices()
                {
                    EntityService = (property, column) => //修改列描述
                    {
                        // Each Column flag can only switch the matching mapping flag on. A flag
                        // left false on the attribute leaves the library's value as it is.
                        var attributes = property.GetCustomAttributes(true);
                        if (attributes.Any(it => it is Column && (it as Column).IsPrimary))
                        {
                            column.IsPrimarykey = true;
                        }
                        if (attributes.Any(it => it is Column && (it as Column).IsJson))
                        {
                            column.IsJson = true;
                        }
                        if (attributes.Any(it => it is Column && (it as Column).IsIgnore))
                        {
                            column.IsIgnore = true;
                        }
                        if (attributes.Any(it => it is Column && (it as Column).IsIdentity))
                        {
                            column.IsIdentity = true;
                        }
                        if (attributes.Any(it => it is Column && (it as Column).IsNullable))
                        {
                            column.IsNullable = true;
                        }
                        // The first Column attribute with a non-empty ColumnName sets the database
                        // column name. A property without one keeps the default name.
                        var myname = (Column)attributes.FirstOrDefault(it => it is Column && !string.IsNullOrEmpty((it as Column).ColumnName));
                        if (myname != null)
                        {
                            column.DbColumnName = myname.ColumnName;
                        }
                    },
                    EntityNameService = (type, entity) => //修改表名
                    {
                        // Only a MyTableAttribute changes the table name and description; types
                        // without it keep the default table name. With several such attributes,
                        // the first one supplies both values.
                        var attributes = type.GetCustomAttributes(true);
                        if (attributes.Any(it => it is MyTableAttribute))
                        {
                            entity.DbTableName = ((attributes.First(it => it is MyTableAttribute)) as MyTableAttribute).Name;
                            entity.TableDescription = ((attributes.First(it => it is MyTableAttribute)) as MyTableAttribute).TableDescription;
                        }
                    }
                },
                MoreSettings = new ConnMoreSettings
                {
                    PgSqlIsAutoToLower = _pgSqlIsAutoToLower,//PostgreSQL 自动小写
                    PgSqlIsAutoToLowerCodeFirst = _pgSqlIsAutoToLower,
                }
            };
            if (dataType == DbType.PostgreSQL)
            {
                // For PostgreSQL the client is created with a setup callback that registers
                // NetTopologySuite on Npgsql's global type mapper. That mapper is process-wide,
                // not tied to this instance.
                this._orm = new SqlSugarClient(config, db =>
                {
                    NpgsqlConnection.GlobalTypeMapper.UseNetTopologySuite();
                });
            }
            else
            {
                this._orm = new SqlSugarClient(config);
            }
            // Slave configurations are attached only when isSlave is true and the list has at
            // least one entry. A null or empty list leaves the configuration without slaves.
            if (isSlave)
            {
                if(slaveConnectionConfigs != null && slaveConnectionConfigs.Count() > 0)
                {
                    this._orm.CurrentConnectionConfig.SlaveConnectionConfigs = slaveConnectionConfigs;
                }
            }
            // The value is in seconds. Every timeout overload below overwrites it on this same Ado
            // object and never restores it, so 120 holds only until one of them runs.
            this._orm.Ado.CommandTimeOut = 120;
            // Writes each SQL text to the Trace listeners; parameter values are not written.
            this._orm.Aop.OnLogExecuting = (sql, pars) =>
            {
                System.Diagnostics.Trace.WriteLine(sql);
            };
            // Runs before the client's statements execute and may rewrite both the SQL and the
            // parameters. In tenant mode both go to TenantHelper; otherwise SetSql runs unless a
            // write method has cleared _isReplaceTenant.
            this._orm.Aop.OnExecutingChangeSql = (sql, pars) =>
            {
                if (this._isTenant)
                {
                    pars = TenantHelper.SetParams(pars);
                    sql = TenantHelper.SetSqlTenantId(sql);
                }
                else if (this._isReplaceTenant)
                {
                    sql = TenantHelper.SetSql(sql, pars);
                }
                // Oracle binds names with a colon prefix, so any parameter name without a colon
                // gets one: F_Id becomes :F_Id, while :F_Id stays as it is.
                if (this._dataType == DbType.Oracle && pars != null)
                {
                    foreach (var item in pars)
                    {
                        if (item.ParameterName.IndexOf(":") == -1)
                        {
                            item.ParameterName = ":" + item.ParameterName;
                        }
                    }
                }
                // The returned pair is what the client executes, so changes made above take effect
                // only through it.
                return new KeyValuePair<string, SugarParameter[]>(sql, pars);
            };
            // Collects diff events per context. Each event reads the JSON under dbDiffLogs,
            // appends one DbDiffLog and writes the whole list back. After three logged writes in
            // one context the item holds a three-element array; a missing or empty item starts a
            // new list.
            this._orm.Aop.OnDiffLogEvent = it =>
            {
                var oldType = ContextHelper.GetItem("dbDiffLogs")?.ToString();
                List<DbDiffLog> oldData = new List<DbDiffLog>();
                if (!string.IsNullOrEmpty(oldType))
                {
                    oldData = oldType.ToObject<List<DbDiffLog>>();
                }
                oldData.Add(new DbDiffLog() { BeforeData = it.BeforeData, AfterData = it.AfterData, Time = it.Time, DiffType = it.DiffType });
                ContextHelper.SetItem("dbDiffLogs", oldData.ToJson());
            };
        }

        #endregion

        #region 事务

        /// <summary>
        /// 开启事务
        /// </summary>
        /// <returns></returns>
        public IDataBase BeginTrans()
        {
            // Only one transaction is begun per instance. Repeated calls return the same instance
            // without starting another. The flag is reset by Commit and Rollback, so a later call
            // on the same instance begins a new transaction.
            if (!isOpenTrans)
            {
                // The flag is set only after BeginTran returns, so a BeginTran that throws leaves
                // the instance free to try again.
                this._orm.BeginTran();
                isOpenTrans = true;
            }
            return this;
        }
        /// <summary>
        /// 提交事务
        /// </summary>
        public void Commit(bool isBeginTransId = false)
        {
            // Without isBeginTransId, a non-empty BeginTransId in the context turns Commit into a
            // no-op. Nothing is committed and isOpenTrans stays true, so BeginTrans will not start
            // another transaction on this instance. Passing true commits regardless of that item.
            if (!isBeginTransId)
            {
                string transId = ContextHelper.GetItem("BeginTransId") as string;
                if (!string.IsNullOrEmpty(transId)) return;
            }
            try
            {
                // If CommitTran throws, the exception propagates unchanged and isOpenTrans is left
                // true.
                this._orm.CommitTran();
                isOpenTrans = false;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 事务回滚
        /// </summary>
        public void Rollback(bool isBeginTransId = false)
        {
            // Same rule as Commit: a non-empty BeginTransId makes the call return early unless
            // isBeginTransId is true. A RollbackTran that throws leaves isOpenTrans true.
            if (!isBeginTransId)
            {
                string transId = ContextHelper.GetItem("BeginTransId") as string;
                if (!string.IsNullOrEmpty(transId)) return;
            }
            try
            {
                this._orm.RollbackTran();
                isOpenTrans = false;
            }
            catch (Exception)
            {
                throw;
            }
        }

        #endregion

        #region 执行sql返回结果集


        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public Task<int> ExecuteSql(string strSql, List<SugarParameter> dbParameters = null)
        {
            // The tenant check runs before name translation, so the translation sees whatever SQL
            // CheckTenantId produced. The command task is returned rather than awaited, so the
            // catch sees only exceptions from the two rewriting steps; failures of the command
            // itself surface when the caller awaits.
            try
            {
                strSql = TenantHelper.CheckTenantId(strSql, _isTenant);
                strSql = DBCommonHelper.GetTranslationColumnNameBySql(strSql, _dataType, _pgSqlIsAutoToLower);
                return this._orm.Ado.ExecuteCommandAsync(strSql, dbParameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="commandTimeOut"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public Task<int> ExecuteSql(string strSql, int commandTimeOut, List<SugarParameter> dbParameters = null)
        {
            // Sets the shared timeout before delegating, and later commands on this instance keep
            // it.
            _orm.Ado.CommandTimeOut = commandTimeOut;
            return ExecuteSql(strSql, dbParameters);
        }

        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public async Task<int> ExecuteSql(string strSql, object parameters)
        {
            // Same two rewriting steps as the list overload, but the command is awaited, so its
            // failures also pass through the catch. The parameters object is handed to the client
            // as is.
            try
            {
                strSql = TenantHelper.CheckTenantId(strSql, _isTenant);
                strSql = DBCommonHelper.GetTranslationColumnNameBySql(strSql, _dataType, _pgSqlIsAutoToLower);
                return await this._orm.Ado.ExecuteCommandAsync(strSql, parameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 执行sql返回受影响行数
        /// </summary>
        /// <param name="strSql"></param>
        /// <param name="commandTimeOut"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public Task<int> ExecuteSql(string strSql, int commandTimeOut, object parameters)
        {
            _orm.Ado.CommandTimeOut = commandTimeOut;
            return ExecuteSql(strSql, parameters);
        }

        /// <summary>
        /// 执行存储过程不返回结果集
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public async Task<int> ExecuteProc(string procName, List<SugarParameter> dbParameters = null)
        {
            try
            {
                // The helper receives the caller's own list, so anything it adds or changes is
                // still in that list after the call. No CheckTenantId or name translation is
                // applied to procName.
                TenantHelper.AddParam(dbParameters, _isTenant);
                // UseStoredProcedure makes the client run procName as a procedure name rather than
                // as SQL text.
                return await this._orm.Ado.UseStoredProcedure().ExecuteCommandAsync(procName, dbParameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 执行存储过程不返回结果集
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public Task<int> ExecuteProc(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null)
        {
            // Like every timeout overload here, this changes the instance-wide value first and
            // does not restore it.
            _orm.Ado.CommandTimeOut = commandTimeOut;
            return ExecuteProc(procName, dbParameters);
        }

        /// <summary>
        /// 执行存储过程返回结果集泛型对象
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public async Task<T> QueryProcOne<T>(string procName, List<SugarParameter> dbParameters = null) where T : class
        {
            try
            {
                TenantHelper.AddParam(dbParameters, _isTenant);
                // Same parameter handling as ExecuteProc. SqlQuerySingleAsync maps the first row
                // of the result to T.
                return await this._orm.Ado.UseStoredProcedure().SqlQuerySingleAsync<T>(procName, dbParameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 执行存储过程返回结果集泛型对象
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        public Task<T> QueryProcOne<T>(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null) where T : class
        {
            _orm.Ado.CommandTimeOut = commandTimeOut;
            return QueryProcOne<T>(procName, dbParameters);
        }

        /// <summary>
        /// 执行存储过程返回结果集泛型列表
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public async Task<List<T>> QueryProc<T>(string procName, List<SugarParameter> dbParameters = null) where T : class
        {
            try
            {
                TenantHelper.AddParam(dbParameters, _isTenant);
                // Maps every row of the procedure's result to T.
                return await this._orm.Ado.UseStoredProcedure().SqlQueryAsync<T>(procName, dbParameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 执行存储过程返回结果集泛型列表
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        public Task<List<T>> QueryProc<T>(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null) where T : class
        {
            _orm.Ado.CommandTimeOut = commandTimeOut;
            return QueryProc<T>(procName, dbParameters);
        }

        /// <summary>
        /// 执行存储过程返回结果集DataTable
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public async Task<DataTable> QueryProc(string procName, List<SugarParameter> dbParameters = null)
        {
            try
            {
                TenantHelper.AddParam(dbParameters, _isTenant);
                // Column names of the returned table pass through DtColToLow, as in FindTable. The
                // DataSet variant below returns its tables as the client produced them.
                return DBCommonHelper.DtColToLow(await this._orm.Ado.UseStoredProcedure().GetDataTableAsync(procName, dbParameters));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 执行存储过程返回结果集DataTable
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        public Task<DataTable> QueryProc(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null)
        {
            _orm.Ado.CommandTimeOut = commandTimeOut;
            return QueryProc(procName, dbParameters);
        }

        /// <summary>
        /// 执行存储过程返回结果集DataSet
        /// </summary>
        /// <param name="procName"></param>
        /// <returns></returns>
        public async Task<DataSet> QueryProcDataSet(string procName, List<SugarParameter> dbParameters = null)
        {
            try
            {
                TenantHelper.AddParam(dbParameters, _isTenant);
                // GetDataSetAllAsync keeps every result set the procedure returns, one DataTable
                // each.
                return await this._orm.Ado.UseStoredProcedure().GetDataSetAllAsync(procName, dbParameters);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 执行存储过程返回结果集DataSet
        /// </summary>
        /// <param name="procName"></param>
        /// <param name="commandTimeOut"></param>
        /// <returns></returns>
        public Task<DataSet> QueryProcDataSet(string procName, int commandTimeOut, List<SugarParameter> dbParameters = null)
        {
            _orm.Ado.CommandTimeOut = commandTimeOut;
            return QueryProcDataSet(procName, dbParameters);
        }
        #endregion

        #region Insert相关

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<int> Insert<T>(T entity) where T : class, new()
        {
            try
            {
                // The builder is created once and run in one of the two ways below, depending on
                // whether T has an identity column.
                var insertable = this._orm.Insertable<T>(entity)
                                        .EnableDiffLogEventIF(_isEnableDiffLog);
                // A table with an IDENTITY column gives back the new IDENTITY value (callers keep it
                // as the new key); any other gives the rows written.
                var identity = typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttributes(true).Any(a => a is Column c && c.IsIdentity));
                if (identity == null)
                {
                    return await insertable.ExecuteCommandAsync();
                }
                // ExecuteCommandIdentityIntoEntityAsync writes the generated value into the
                // entity, which is then read back by reflection. Convert.ToInt32 gives 0 for a
                // null value and throws OverflowException for a long identity above int.MaxValue.
                await insertable.ExecuteCommandIdentityIntoEntityAsync();
                return Convert.ToInt32(identity.GetValue(entity));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 插入一条数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<int> InsertNotDiffLog<T>(T entity) where T : class, new()
        {
            try
            {
                // Diff logging is off here whatever the configuration says. The result is the
                // number of rows written, even for tables with an identity column.
                var res = await this._orm.Insertable<T>(entity)
                                        .EnableDiffLogEventIF(false)
                                        .ExecuteCommandAsync();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 批量插入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public async Task Inserts<T>(List<T> entitys, bool useParameter = true) where T : class, new()
        {
            try
            {
                // Rows are written in pages of 500, one insert per page; for example, 1,201
                // entities give pages of 500, 500 and 201. A page that throws ends the loop.
                await this._orm.Utilities.PageEachAsync(entitys, 500, async pageList => {
                    // The parameterised path never enables diff logging. The other path enables it
                    // when configured and clears _isReplaceTenant, so the execute hook skips
                    // SetSql for its statements.
                    if (useParameter)
                    {
                        await this._orm.Insertable<T>(pageList).UseParameter().ExecuteCommandAsync();
                    }
                    else
                    {
                        _isReplaceTenant = false;
                        await this._orm.Insertable<T>(pageList).EnableDiffLogEventIF(_isEnableDiffLog).ExecuteCommandAsync();
                    }
                });
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Restores the flag even when a page fails, so later statements on this instance
                // get SetSql again.
                _isReplaceTenant = true;
            }
        }

        /// <summary>
        /// 快速批量插入
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public async Task FastInserts<T>(List<T> entitys) where T : class, new()
        {
            try
            {
                // An empty list makes no call at all, and a null list throws at Count before the
                // client is reached. BulkCopyAsync sends all rows in one bulk operation with no
                // diff logging.
                if (entitys.Count > 0)
                {
                    _isReplaceTenant = false;
                    await this._orm.Fastest<T>().BulkCopyAsync(entitys);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _isReplaceTenant = true;
            }
        }

        /// <summary>
        /// 插入一条数据并告诉我自增列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<bool> InsertIdentity<T>(T entity) where T : class, new()
        {
            try
            {
                // The boolean comes straight from the client call; the generated value itself is
                // found on the entity afterwards.
                var res = await this._orm.Insertable<T>(entity).EnableDiffLogEventIF(_isEnableDiffLog).ExecuteCommandIdentityIntoEntityAsync();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region Update相关

        /// <summary>
        /// 更新一个实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="isIgnoreNull">忽略空值</param>
        /// <returns></returns>
        public async Task<int> Update<T>(T entity, bool isIgnoreNull, bool isNotEnableDiffLog = false) where T : class, new()
        {
            try
            {
                // The per-call flag can only switch logging off. With configuration on and
                // isNotEnableDiffLog true nothing is logged, and with configuration off nothing is
                // logged either way.
                bool isDiff = _isEnableDiffLog;
                if (isNotEnableDiffLog)
                {
                    isDiff = false;
                }
                if (isIgnoreNull)
                {
                    // IgnoreColumns(true) leaves properties that are null out of the SET list, so
                    // those columns keep their stored values. The other branch writes every mapped
                    // column, nulls included.
                    var res = await this._orm.Updateable<T>(entity).IgnoreColumns(true).EnableDiffLogEventIF(isDiff).ExecuteCommandAsync();
                    return res;
                }
                else
                {
                    var res = await this._orm.Updateable<T>(entity).EnableDiffLogEventIF(isDiff).ExecuteCommandAsync();
                    return res;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据条件更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">动态格式（new { id="xxxxx1"}）</param>
        /// <param name="exp"></param>
        /// <returns></returns>
        public async Task<int> Update<T>(object dto, Expression<Func<T, bool>> exp) where T : class, new()
        {
            // The flag is cleared before the try, so the finally always restores it. During this
            // update the execute hook does not call SetSql.
            _isReplaceTenant = false;
            try
            {
                // Null members of dto are left out of the update, and exp becomes the WHERE
                // condition.
                IUpdateable<T> dbUpdate = this._orm.Updateable<T>(dto).IgnoreColumns(true).Where(exp);
                if (_isTenant)
                {
                    // In tenant mode F_TenantId is added to the condition columns of the update.
                    dbUpdate = dbUpdate.WhereColumns("F_TenantId");
                }
                var res = await dbUpdate.EnableDiffLogEventIF(_isEnableDiffLog).ExecuteCommandAsync();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _isReplaceTenant = true;
            }
        }
        /// <summary>
        /// 批量更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<int> Updates<T>(List<T> entitys, bool isNotEnableDiffLog) where T : class, new()
        {
            // Same flag handling as the conditional update: cleared for the whole run and restored
            // in finally.
            _isReplaceTenant = false;
            try
            {
                if (entitys.Count > 0)
                {
                    bool isDiff = _isEnableDiffLog;
                    if (isNotEnableDiffLog)
                    {
                        isDiff = false;
                    }
                    // Entities are updated in pages of 500, one update command per page. The
                    // method returns 0 whatever number of rows changed.
                    await this._orm.Utilities.PageEachAsync(entitys, 500, async pageList => {
                        await this._orm.Updateable<T>(pageList).EnableDiffLogEventIF(isDiff).ExecuteCommandAsync();
                    });
                }
                return 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _isReplaceTenant = true;
            }
        }
        /// <summary>
        /// 快速批量更新
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<int> FastUpdates<T>(List<T> entitys) where T : class, new()
        {
            _isReplaceTenant = false;
            try
            {
                if (entitys.Count > 0)
                {
                    // An empty list skips the call. BulkUpdateAsync runs without diff logging, and
                    // the result is 0 in both cases.
                    await this._orm.Fastest<T>().BulkUpdateAsync(entitys);
                }
                return 0;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                _isReplaceTenant = true;
            }
        }
        #endregion

        #region Delete相关

        /// <summary>
        /// 根据实体删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <returns></returns>
        public async Task<int> Delete<T>(T deleteObj) where T : class, new()
        {
            try
            {
                // The client locates the row through the entity's key values. Diff logging follows
                // the configuration only.
                var res = await this._orm.Deleteable<T>(deleteObj).EnableDiffLogEventIF(_isEnableDiffLog).ExecuteCommandAsync();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据主键删除
        /// </summary>
        public async Task<int> Delete<T>(object primaryKeyValue) where T : class, new()
        {
            try
            {
                // In(primaryKeyValue) matches the key column against that single value.
                var res = await this._orm.Deleteable<T>().EnableDiffLogEventIF(_isEnableDiffLog).In(primaryKeyValue).ExecuteCommandAsync();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据多个主键删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="primaryKeysValue"></param>
        /// <returns></returns>
        public async Task<int> Delete<T>(object[] primaryKeyValues) where T : class, new()
        {
            // The interface declares this parameter as params, so two or more loose keys passed
            // through it reach this overload. A single loose key binds to the object overload
            // above instead.
            try
            {
                var res = await this._orm.Deleteable<T>(primaryKeyValues).EnableDiffLogEventIF(_isEnableDiffLog).ExecuteCommandAsync();
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public async Task<int> Deletes<T>(List<T> deleteObjs) where T : class, new()
        {
            try
            {
                // An empty list returns 0 without sending a statement, and a null list throws at
                // Count.
                if (deleteObjs.Count > 0)
                {
                    var res = await this._orm.Deleteable<T>(deleteObjs).EnableDiffLogEventIF(_isEnableDiffLog).ExecuteCommandAsync();
                    return res;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 根据条件删除
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <returns></returns>
        public async Task<int> Delete<T>(Expression<Func<T, bool>> exp, bool isNotEnableDiffLog = false) where T : class, new()
        {
            try
            {
                var dbDelete = this._orm.Deleteable<T>().Where(exp);
                if (_isTenant)
                {
                    // The parameter is created with a null value. With _isTenant set, the execute
                    // hook passes the parameters to TenantHelper.SetParams before the statement
                    // runs.
                    dbDelete = dbDelete.Where("F_TenantId = @F_TenantId", new SugarParameter("@F_TenantId", null));
                }
                // With isNotEnableDiffLog true, EnableDiffLogEventIF is never called; otherwise
                // logging follows the configuration.
                if (isNotEnableDiffLog)
                {
                    //不记录操作日志
                    var res = await dbDelete.ExecuteCommandAsync();
                    return res;
                }
                else
                {
                    var res = await dbDelete.EnableDiffLogEventIF(_isEnableDiffLog).ExecuteCommandAsync();
                    return res;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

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
        public Task<T> FindEntityByKey<T>(object pkValue, bool noLock = false) where T : class
        {
            try
            {
                // A null key is replaced by an empty string before the lookup. WITH(NOLOCK) is a
                // SQL Server table hint, added only when noLock is true. No tenant condition is
                // added here, and the task is returned unawaited, so the catch does not see query
                // failures.
                if (noLock)
                {
                    return this._orm.Queryable<T>().With("WITH(NOLOCK) ").InSingleAsync((pkValue ?? ""));
                }
                else
                {
                    return this._orm.Queryable<T>().InSingleAsync((pkValue ?? ""));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 通过sql查询选择第一条记录
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="strSql"></param>
        /// <returns></returns>
        public Task<T> FindEntity<T>(string sql, object param = null) where T : class
        {
            try
            {
                // Same rewriting pair as ExecuteSql. SqlQuerySingleAsync maps only the first row
                // returned.
                sql = TenantHelper.CheckTenantId(sql, _isTenant);
                sql = DBCommonHelper.GetTranslationColumnNameBySql(sql, _dataType, _pgSqlIsAutoToLower);
                return this._orm.Ado.SqlQuerySingleAsync<T>(sql, param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询表选择第一条记录
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="exp"></param>
        /// <returns></returns>
        public async Task<T> FindEntity<T>(Expression<Func<T, bool>> exp, string orderSql = null, bool noLock = false) where T : class
        {
            try
            {
                // Builder calls run in this order: expression condition, optional hint, tenant
                // condition, optional ORDER BY. orderSql is inserted as given, unlike in the paged
                // methods, which check their sort text in GetOrderBySql.
                var dbSelect = this._orm.Queryable<T>().Where(exp);
                if (noLock)
                {
                    dbSelect = dbSelect.With("WITH(NOLOCK) ");//添加查询锁
                }
                if (this._isTenant)
                {
                    // The condition passes no parameter values. With _isTenant set, the execute
                    // hook hands the SQL and parameters to TenantHelper before the query runs.
                    dbSelect = dbSelect.Where(" F_TenantId = @F_TenantId ", null);
                }
                if (!string.IsNullOrEmpty(orderSql))
                {
                    //添加排序
                    dbSelect = dbSelect.OrderBy(orderSql);
                }
                return await dbSelect.FirstAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion

        #region 列表查询
        /// <summary>
        /// 查询列表
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="strSql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindList<T>(string sql, object param = null) where T : class
        {
            try
            {
                sql = TenantHelper.CheckTenantId(sql, _isTenant);
                sql = DBCommonHelper.GetTranslationColumnNameBySql(sql, _dataType, _pgSqlIsAutoToLower);
                // Rows from the raw query are passed through ToObject before being returned as a
                // sequence.
                var tempData = await this._orm.Ado.SqlQueryAsync<T>(sql, param);
                IEnumerable<T> list = tempData.ToObject<IEnumerable<T>>();
                return list;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="exp"></param>
        /// <param name="orderSql"></param>
        /// <param name="whereSql"></param>
        /// <param name="whereParam"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, string orderSql = null, string whereSql = null, object whereParam = null, bool noLock = false) where T : class
        {
            try
            {
                // Same composition as FindEntity with an expression, plus an optional raw whereSql
                // with its own parameters. The client combines all conditions with AND.
                var dbSelect = this._orm.Queryable<T>().Where(exp);
                if (noLock)
                {
                    dbSelect = dbSelect.With("WITH(NOLOCK) ");//添加查询锁
                }
                if (!string.IsNullOrEmpty(orderSql))
                {
                    //添加排序
                    dbSelect = dbSelect.OrderBy(orderSql);
                }
                if (!string.IsNullOrEmpty(whereSql))
                {
                    dbSelect = dbSelect.Where(whereSql, whereParam);
                }
                if (this._isTenant)
                {
                    dbSelect = dbSelect.Where(" F_TenantId = @F_TenantId ", null);
                }
                return await dbSelect.ToListAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Shared worker for the public SQL paging overload. It takes pageSize before pageIndex,
        /// the reverse of the order in which Pagination's page and rows are usually read.
        /// </summary>
        private async Task<(IEnumerable<T>, long)> FindList<T>(string sql, object param, string orderSql, int pageSize, int pageIndex, string whereSql, object whereParam) where T : class, new()
        {
            try
            {
                sql = TenantHelper.CheckTenantId(sql, _isTenant);
                sql = DBCommonHelper.GetTranslationColumnNameBySql(sql, _dataType, _pgSqlIsAutoToLower);
                RefAsync<int> total = 0;
                // SqlQueryable treats sql as a subquery, so the ORDER BY, WHERE and paging below
                // apply to its result. param is first turned into a dictionary by ConvertToDic.
                var tempData = this._orm.SqlQueryable<T>(sql);
                if (param != null)
                {
                    tempData = tempData.AddParameters(DBCommonHelper.ConvertToDic(param));
                }
                if (!string.IsNullOrEmpty(orderSql))
                {
                    //添加排序
                    tempData = tempData.OrderBy(orderSql);
                }
                if (!string.IsNullOrEmpty(whereSql))
                {
                    tempData = tempData.Where(whereSql, whereParam);
                }
                // The paging call fills total itself. pageIndex counts from 1, so page 3 with 20
                // rows returns the 41st to 60th rows.
                var list = await tempData.ToPageListAsync(pageIndex, pageSize, total);
                // RefAsync<int> converts to int, which widens to long for the tuple.
                return (list, total);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindList<T>(string sql, object param, util.Pagination pagination, string whereSql = null, object whereParam = null) where T : class, new()
        {
            // Sort text is checked here, before any SQL runs, so an invalid sidx or sord throws
            // ArgumentException. Only pagination.records is written back; page and rows are left
            // as they were passed.
            string sidx = GetOrderBySql(pagination);
            (IEnumerable<T> list, long total) result = await FindList<T>(sql, param, sidx, pagination.rows, pagination.page, whereSql, whereParam);
            var list = result.list;
            var total = result.total;
            pagination.records = total;
            return list;
        }

        /// <summary>
        /// 通过序号与过滤规则查询列表，SqlSugar 简易 json 查询
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pagination"></param>
        /// <param name="filter"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindList<T>(obmevex.util.Pagination pagination, string filter, bool noLock = false) where T : class
        {
            RefAsync<int> total = 0;
            string sidx = GetOrderBySql(pagination);
            // Unlike the expression overload, OrderBy is called here without checking whether sidx
            // is empty. Filter receives the filter text with false as its second argument.
            var dbSelect = this._orm.Queryable<T>().OrderBy(sidx).Filter(filter, false);
            if (noLock)
            {
                dbSelect = dbSelect.With("WITH(NOLOCK) ");//添加查询锁
            }
            if (this._isTenant)
            {
                dbSelect = dbSelect.Where(" F_TenantId = @F_TenantId ", null);
            }
            var list = await dbSelect.ToPageListAsync(pagination.page, pagination.rows, total);
            pagination.records = total;
            return list;
        }

        /// <summary>
        /// 查询列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="exp"></param>
        /// <param name="orderSql"></param>
        /// <param name="pagination"></param>
        /// <param name="whereSql"></param>
        /// <param name="whereParam"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindList<T>(Expression<Func<T, bool>> exp, obmevex.util.Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new()
        {
            RefAsync<int> total = 0;
            string sidx = GetOrderBySql(pagination);
            // Conditions come first, then ordering, then paging. pagination.records receives the
            // count of all rows matching the conditions, not the size of the page.
            var dbSelect = this._orm.Queryable<T>().Where(exp);
            if (noLock)
            {
                dbSelect = dbSelect.With("WITH(NOLOCK) ");//添加查询锁
            }
            if (!string.IsNullOrEmpty(whereSql))
            {
                dbSelect = dbSelect.Where(whereSql, whereParam);
            }
            if (this._isTenant)
            {
                dbSelect = dbSelect.Where(" F_TenantId = @F_TenantId ", null);
            }
            if (!string.IsNullOrEmpty(sidx))
            {
                dbSelect = dbSelect.OrderBy(sidx);
            }
            var list = await dbSelect.ToPageListAsync(pagination.page, pagination.rows, total);
            pagination.records = total;
            return list;
        }

        /// <summary>
        /// 查询列表分页（指定时间分表，不跨表）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="exp"></param>
        /// <param name="pagination"></param>
        /// <param name="whereSql"></param>
        /// <param name="whereParam"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, obmevex.util.Pagination pagination, DateTime beginTime, DateTime endTime, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new()
        {
            RefAsync<int> total = 0;
            string sidx = GetOrderBySql(pagination);
            var dbSelect = this._orm.Queryable<T>().Where(exp);
            if (noLock)
            {
                dbSelect = dbSelect.With("WITH(NOLOCK) ");//添加查询锁
            }
            if (!string.IsNullOrEmpty(whereSql))
            {
                dbSelect = dbSelect.Where(whereSql, whereParam);
            }
            if (this._isTenant)
            {
                dbSelect = dbSelect.Where(" F_TenantId = @F_TenantId ", null);
            }
            // SplitTable limits the query to the split tables for the beginTime to endTime range.
            // It is applied after all conditions and before ordering and paging.
            dbSelect = dbSelect.SplitTable(beginTime, endTime);
            if (!string.IsNullOrEmpty(sidx))
            {
                dbSelect = dbSelect.OrderBy(sidx);
            }
            var list = await dbSelect.ToPageListAsync(pagination.page, pagination.rows, total);
            pagination.records = total;
            return list;
        }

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
        public async Task<IEnumerable<T>> FindListBySplitTable<T>(Expression<Func<T, bool>> exp, obmevex.util.Pagination pagination, string whereSql = null, object whereParam = null, bool noLock = false) where T : class, new()
        {
            RefAsync<int> total = 0;
            string sidx = GetOrderBySql(pagination);
            var dbSelect = this._orm.Queryable<T>().Where(exp);
            if (noLock)
            {
                dbSelect = dbSelect.With("WITH(NOLOCK) ");//添加查询锁
            }
            if (!string.IsNullOrEmpty(whereSql))
            {
                dbSelect = dbSelect.Where(whereSql, whereParam);
            }
            if (this._isTenant)
            {
                dbSelect = dbSelect.Where(" F_TenantId = @F_TenantId ", null);
            }
            // tabs => tabs.Take(1) keeps only the first table of the split-table list the library
            // supplies, so rows in other split tables are neither returned nor counted.
            dbSelect = dbSelect.SplitTable(tabs => tabs.Take(1));
            if (!string.IsNullOrEmpty(sidx))
            {
                dbSelect = dbSelect.OrderBy(sidx);
            }
            var list = await dbSelect.ToPageListAsync(pagination.page, pagination.rows, total);
            pagination.records = total;
            return list;
        }

        /// <summary>
        /// 查询所有数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="orderSql"></param>
        /// <param name="noLock"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindAll<T>(string orderSql = null, bool noLock = false) where T : class
        {
            try
            {
                // Reads the whole table, filtered by tenant when enabled, with no paging, so the
                // result is as large as the table.
                var dbSelect = this._orm.Queryable<T>();
                if (noLock)
                {
                    dbSelect = dbSelect.With("WITH(NOLOCK) ");//添加查询锁
                }
                if (this._isTenant)
                {
                    dbSelect = dbSelect.Where(" F_TenantId = @F_TenantId ", null);
                }
                if (!string.IsNullOrEmpty(orderSql))
                {
                    dbSelect = dbSelect.OrderBy(orderSql);
                }
                return await dbSelect.ToListAsync();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// 查询列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func, obmevex.util.Pagination pagination) where T : class, new()
        {
            RefAsync<int> total = 0;
            string sidx = GetOrderBySql(pagination);
            // func receives a fresh queryable for T and may add joins, conditions or selections.
            // Tenant filtering, ordering and paging are then applied to whatever it returns.
            var tempData = func.Invoke(this._orm.Queryable<T>());
            if (this._isTenant)
            {
                // The condition names the alias t, so the query built by func must expose T's
                // table under that alias.
                tempData = tempData.Where("t.F_TenantId = @F_TenantId ", null);
            }
            if (!string.IsNullOrEmpty(sidx))
            {
                //添加排序
                tempData = tempData.OrderBy(sidx);
            }
            var list = await tempData.ToPageListAsync(pagination.page, pagination.rows, total);
            pagination.records = total;
            return list;
        }

        /// <summary>
        /// 查询列表不分页
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="func"></param>
        /// <returns></returns>
        public async Task<IEnumerable<T>> FindListByQueryable<T>(Func<ISugarQueryable<T>, ISugarQueryable<T>> func) where T : class, new()
        {
            // Same as the paged form, but without ordering or paging, so nothing limits the number
            // of rows.
            var tempData = func.Invoke(this._orm.Queryable<T>());
            if (this._isTenant)
            {
                tempData = tempData.Where("t.F_TenantId = @F_TenantId ", null);
            }
            var list = await tempData.ToListAsync();
            return list;
        }

        #endregion

        #region Table查询

        /// <summary>
        /// Table查询
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public async Task<DataTable> FindTable(string sql, object sqlparam = null)
        {
            try
            {
                sql = TenantHelper.CheckTenantId(sql, _isTenant);
                sql = DBCommonHelper.GetTranslationColumnNameBySql(sql, _dataType, _pgSqlIsAutoToLower);
                // The SQL is run into a DataTable through SqlQueryable<object>. sqlparam is added
                // only when it is not null, and column names pass through DtColToLow before the
                // table is returned.
                var tempData = this._orm.SqlQueryable<object>(sql);
                if (sqlparam != null)
                {
                    tempData = tempData.AddParameters(sqlparam);
                }
                var dt = await tempData.ToDataTableAsync();
                return DBCommonHelper.DtColToLow(dt);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        private async Task<(DataTable dataTable, long totalCount)> FindTable(string sqlStr, object sqlparam, string whereStr, object whereParam, string orderSql, int pageSize, int pageIndex)
        {
            try
            {
                sqlStr = TenantHelper.CheckTenantId(sqlStr, _isTenant);
                sqlStr = DBCommonHelper.GetTranslationColumnNameBySql(sqlStr, _dataType, _pgSqlIsAutoToLower);
                RefAsync<int> total = 0;
                // Same as the entity paging worker, but it returns a DataTable page. Here the
                // WHERE is added before the ORDER BY, and sqlparam is passed as is rather than
                // through ConvertToDic.
                var tempData = this._orm.SqlQueryable<object>(sqlStr);
                if (sqlparam != null)
                {
                    tempData = tempData.AddParameters(sqlparam);
                }
                if (!string.IsNullOrEmpty(whereStr))
                {
                    tempData = tempData.Where(whereStr, whereParam);
                }
                if (!string.IsNullOrEmpty(orderSql))
                {
                    //添加排序
                    tempData = tempData.OrderBy(orderSql);
                }
                var dt = await tempData.ToDataTablePageAsync(pageIndex, pageSize, total);
                return (dt, total);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        public async Task<DataTable> FindTable(string sqlStr, object sqlparam, obmevex.util.Pagination pagination, string whereStr = null, object whereParam = null)
        {
            sqlStr = TenantHelper.CheckTenantId(sqlStr, _isTenant);
            sqlStr = DBCommonHelper.GetTranslationColumnNameBySql(sqlStr, _dataType, _pgSqlIsAutoToLower);
            string sidx = GetOrderBySql(pagination);
            // Arguments go to the private overload as rows and then page, which matches its
            // pageSize, pageIndex order.
            var result = await FindTable(sqlStr, sqlparam, whereStr, whereParam, sidx, pagination.rows, pagination.page);
            var list = result.dataTable;
            var total = result.totalCount;
            pagination.records = total;
            return DBCommonHelper.DtColToLow(list);
        }
        /// <summary>
        /// 列表分页
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <param name="queryParam"></param>
        /// <returns></returns>
        public async Task<DataTable> FindTable(string sqlStr, string whereStr, string orderSql, object sqlparam = null)
        {
            try
            {
                sqlStr = TenantHelper.CheckTenantId(sqlStr, _isTenant);
                sqlStr = DBCommonHelper.GetTranslationColumnNameBySql(sqlStr, _dataType, _pgSqlIsAutoToLower);
                var tempData = this._orm.SqlQueryable<object>(sqlStr);
                if (sqlparam != null)
                {
                    tempData = tempData.AddParameters(sqlparam);
                }
                if (!string.IsNullOrEmpty(whereStr))
                {
                    // whereStr is added without parameter values of its own.
                    tempData = tempData.Where(whereStr, null);
                }
                if (!string.IsNullOrEmpty(orderSql))
                {
                    tempData = tempData.OrderBy(orderSql);
                }
                var dt = await tempData.ToDataTableAsync();
                return DBCommonHelper.DtColToLow(dt);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        #endregion

        #region 数据库其他操作

        /// <summary>
        /// 获取所有的表名
        /// </summary>
        /// <returns></returns>
        public List<DbTableInfo> GetTableInfoList(bool isCache = false)
        {
            try
            {
                return this._orm.DbMaintenance.GetTableInfoList(isCache);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 表是否存在
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="isCache">true使用缓存 false 不使用缓存</param>
        /// <returns></returns>
        public bool IsAnyTable(string tableName, bool isCache = false)
        {
            try
            {
                // isCache selects whether the client may answer from its cached table list.
                return this._orm.DbMaintenance.IsAnyTable(tableName, isCache);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 获取表的所有列
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <param name="isCache">true使用缓存 false 不使用缓存</param>
        /// <returns></returns>
        public List<DbColumnInfo> GetColumnInfosByTableName(string tableName, bool isCache = false)
        {
            try
            {
                // Each column's PropertyName is overwritten with a C# type name from
                // DBCommonHelper.GetCsType. GetEntitiesGen compares that value with
                // PropertyGen.Type to decide whether a column's type has changed.
                var reslist = this._orm.DbMaintenance.GetColumnInfosByTableName(tableName, isCache);
                foreach (var item in reslist)
                {
                    item.PropertyName = DBCommonHelper.GetCsType(this.DataType, item.DataType);
                }
                return reslist;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 通过表名数据库主键
        /// </summary>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public List<string> GetPrimaries(string tableName)
        {
            try
            {
                return this._orm.DbMaintenance.GetPrimaries(tableName);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 数据源: the server named by the connection string
        /// </summary>
        public string GetDataSource()
        {
            // Keys are tried in the order server, data source, host, matched without regard to
            // case, and the first one present wins. "Host=dbhost;Database=app" gives "dbhost"; a
            // string with none of the three keys gives null.
            var builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = this._connString };
            foreach (var name in new[] { "server", "data source", "host" })
            {
                if (builder.TryGetValue(name, out object value)) return value.ToString();
            }
            return null;
        }

        /// <summary>
        /// 测试数据库链接
        /// </summary>
        /// <returns></returns>
        public bool TestConnection()
        {
            // Returns the result of the client's connection check as a bool.
            return this._orm.Ado.IsValidConnection();
        }

        /// <summary>
        /// 获取Sql 字段
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <param name="whereStr"></param>
        /// <returns></returns>
        public async Task<IEnumerable<string>> GetSqlColName(string sqlStr, string whereStr = null)
        {
            try
            {
                DataTable dt;
                // Any occurrence of "with", in any case and at any position, selects the
                // full-query branch. Otherwise page 1 of size 1 is fetched, since one row is
                // enough to get the column list.
                if (sqlStr.IndexOf("with", StringComparison.OrdinalIgnoreCase) != -1)
                {
                    dt = await this._orm.SqlQueryable<object>(sqlStr).Where(whereStr, null).ToDataTableAsync();
                }
                else
                {
                    dt = await this._orm.SqlQueryable<object>(sqlStr).Where(whereStr, null).ToDataTablePageAsync(1, 1);
                }
                var res = new List<string>();
                foreach (DataColumn item in dt.Columns)
                {
                    // Names are lower-cased using the current culture's rules.
                    res.Add(item.ColumnName.ToLower());
                }
                return res;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public async Task<int> ExecuteInsert(string tableName, List<SugarParameter> dbParameters)
        {
            StringBuilder sql = new StringBuilder();
            StringBuilder sqlValue = new StringBuilder();
            // In tenant mode an F_TenantId parameter is appended to the caller's list. It becomes
            // one more column and value in the statement and stays in the list afterwards.
            if (_isTenant)
            {
                dbParameters.Add(new SugarParameter("F_TenantId", ""));
            }
            sql.Append(" INSERT INTO " + tableName + " ( ");
            sqlValue.Append(" ( ");
            var isfirt = true;
            // Columns and placeholders are built in list order, each column name translated by
            // GetTranslationColumnName. Parameters F_Id and F_Name give "( F_Id,F_Name ) VALUES  (
            // @F_Id,@F_Name )".
            foreach (var item in dbParameters)
            {
                if (!isfirt)
                {
                    sql.Append(",");
                    sqlValue.Append(",");
                }
                sql.Append(DBCommonHelper.GetTranslationColumnName(item.ParameterName, _dataType, _pgSqlIsAutoToLower));
                sqlValue.Append("@" + item.ParameterName);
                isfirt = false;
            }
            sql.Append(string.Format(" ) VALUES {0} )", sqlValue));
            // The finished statement goes through SqlFormat with the database type before it runs.
            string strSql = DBCommonHelper.SqlFormat(sql.ToString(), _dataType);
            return await this._orm.Ado.ExecuteCommandAsync(strSql, dbParameters);
        }

        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <param name="pkey">主键多个，英文逗号隔开</param>
        /// <returns></returns>
        public async Task<int> ExecuteUpdate(string tableName, List<SugarParameter> dbParameters, string pkey)
        {
            // pkey is split on commas without trimming, so its names must match parameter names
            // exactly: "F_Id,F_Code" works, but "F_Id, F_Code" yields " F_Code", which matches
            // nothing. A null pkey throws here.
            var pkeyList = pkey.Split(",");
            StringBuilder sql = new StringBuilder();
            sql.Append(" UPDATE " + tableName + " SET ");
            bool isfirt = true;
            foreach (var item in dbParameters)
            {
                // Parameters named in pkey stay out of the SET list. Every other parameter is
                // assigned, written as a literal null when its Value is null.
                if (!(pkeyList?.Contains(item.ParameterName) ?? false))
                {
                    if (item.Value == null)
                    {
                        if (!isfirt)
                        {
                            sql.Append(",");
                        }
                        sql.Append(DBCommonHelper.GetTranslationColumnName(item.ParameterName, _dataType, _pgSqlIsAutoToLower) + " = null ");
                        isfirt = false;
                    }
                    else
                    {
                        if (!isfirt)
                        {
                            sql.Append(",");
                        }
                        sql.Append(DBCommonHelper.GetTranslationColumnName(item.ParameterName, _dataType, _pgSqlIsAutoToLower) + " = @" + item.ParameterName + " ");
                        isfirt = false;
                    }
                }
                else
                {
                    // Key values are converted to string and trimmed, so "  7 " becomes "7". A
                    // null key value throws here.
                    item.Value = item.Value.ToString().Trim();
                }
            }
            // Each key adds one equality after WHERE 1=1. Parameters F_Id and F_Name with pkey
            // F_Id give SET F_Name = @F_Name WHERE 1=1 AND F_Id = @F_Id, with the names translated
            // for the database.
            sql.Append(" WHERE 1=1 ");
            foreach (var keyItem in pkeyList)
            {
                sql.Append(" AND " + DBCommonHelper.GetTranslationColumnName(keyItem, _dataType, _pgSqlIsAutoToLower) + " = @" + keyItem + " ");
            }
            // The tenant parameter is appended after the SET list is built, so it appears only in
            // the condition.
            if (_isTenant)
            {
                dbParameters.Add(new SugarParameter("F_TenantId", ""));
                sql.Append(" AND " + DBCommonHelper.GetTranslationColumnName("F_TenantId", _dataType, _pgSqlIsAutoToLower) + " = @F_TenantId ");
            }
            string strSql = DBCommonHelper.SqlFormat(sql.ToString(), _dataType);
            return await this._orm.Ado.ExecuteCommandAsync(strSql, dbParameters);
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <param name="whereSql">更新条件</param>
        /// <returns></returns>
        public async Task<int> ExecuteUpdateByWhere(string tableName, List<SugarParameter> dbParameters, string whereSql)
        {
            // A null or empty whereSql returns 0 without building or running any statement.
            if (string.IsNullOrEmpty(whereSql))
            {
                return 0;
            }
            StringBuilder sql = new StringBuilder();
            sql.Append(" UPDATE " + tableName + " SET ");
            bool isfirt = true;
            foreach (var item in dbParameters)
            {
                if (!isfirt)
                {
                    sql.Append(",");
                }
                isfirt = false;
                // Unlike ExecuteUpdate, every parameter goes into SET. Key conditions must be
                // written in whereSql, which is appended as given.
                if (item.Value == null)
                {
                    sql.Append(DBCommonHelper.GetTranslationColumnName(item.ParameterName, _dataType, _pgSqlIsAutoToLower) + " = null ");
                }
                else
                {
                    sql.Append(DBCommonHelper.GetTranslationColumnName(item.ParameterName, _dataType, _pgSqlIsAutoToLower) + " = @" + item.ParameterName + " ");
                }
            }

            sql.Append(" WHERE  ");
            sql.Append(whereSql);
            if (_isTenant)
            {
                dbParameters.Add(new SugarParameter("F_TenantId", ""));
                sql.Append(" AND " + DBCommonHelper.GetTranslationColumnName("F_TenantId", _dataType, _pgSqlIsAutoToLower) + " = @F_TenantId ");
            }
            string strSql = DBCommonHelper.SqlFormat(sql.ToString(), _dataType);
            return await this._orm.Ado.ExecuteCommandAsync(strSql, dbParameters);
        }

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="dbParameter"></param>
        /// <returns></returns>
        public async Task<int> ExecuteDelete(string tableName, List<SugarParameter> dbParameters)
        {
            // An empty list returns 0 before anything is built, so the tenant parameter is never
            // appended in that case.
            if (dbParameters.Count == 0)
            {
                return 0;
            }
            StringBuilder sql = new StringBuilder();
            sql.Append(" DELETE FROM " + tableName + " WHERE 1=1 ");
            foreach (var item in dbParameters)
            {
                // Column names are written in square brackets and then translated by
                // GetTranslationColumnNameBySql over the whole statement. The insert and update
                // builders instead translate each name separately.
                sql.Append(" AND [" + item.ParameterName + "] = @" + item.ParameterName + " ");
            }
            if (_isTenant)
            {
                dbParameters.Add(new SugarParameter("F_TenantId", ""));
                sql.Append(" AND [F_TenantId] = @F_TenantId ");
            }
            string strSql = DBCommonHelper.GetTranslationColumnNameBySql(sql.ToString(), _dataType, _pgSqlIsAutoToLower);
            strSql = DBCommonHelper.SqlFormat(strSql, _dataType);
            return await this._orm.Ado.ExecuteCommandAsync(strSql, dbParameters);
        }

        #endregion

        #region 创建表

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="databaseDirectory">数据库目录，SQLite使用，其他可以传NULL</param>
        /// <returns></returns>
        public bool CreateDatabase(string databaseDirectory = null)
        {
            try
            {
                return this._orm.DbMaintenance.CreateDatabase(databaseDirectory);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        ///  创建数据库
        /// </summary>
        /// <param name="databaseName">数据库名</param>
        /// <param name="databaseDirectory">数据库目录，SQLite使用，其他可以传NULL</param>
        /// <returns></returns>
        public bool CreateDatabase(string databaseName, string databaseDirectory = null)
        {
            try
            {
                return this._orm.DbMaintenance.CreateDatabase(databaseName, databaseDirectory);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// 创建或则修改表 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public void InitTables<T>()
        {
            try
            {
                // String columns without an explicit length are created with length 255.
                this._orm.CodeFirst.SetStringDefaultLength(255).InitTables<T>();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 动态创建类实体
        /// </summary>
        /// <param name="genentity"></param>
        /// <param name="isDeleteOldField">是否删除原来的 无用字段</param>
        /// <returns></returns>
        public TypeModel GetTypeBilder(EntitiesGen genentity, bool isDeleteOldField = false)
        {
            var result = new TypeModel();
            // With isExecute false, GetEntitiesGen only reads the live table and merges its
            // columns into genentity; no column is altered.
            genentity = GetEntitiesGen(genentity, false, isDeleteOldField);
            // The dynamic class takes the table name as its name.
            var myClass = this._orm.DynamicBuilder().CreateClass(genentity.TableName, new SugarTable());

            foreach (var item in genentity.PropertyGens)
            {
                SugarColumn newCol = new SugarColumn
                {
                    IsPrimaryKey = item.IsPrimaryKey,
                };
                var colName = item.DbColumnName;
                // When GetEntitiesGen recorded a new key name, the key property is created under
                // that name.
                if (item.IsPrimaryKey && !string.IsNullOrEmpty(genentity.NewPkName))
                {
                    colName = genentity.NewPkName;
                }
                // A "text" column gets a comma-separated list of large text types and marks the
                // result as holding large data.
                if (item.Type == "text")
                {
                    newCol.ColumnDataType = "varcharmax,longtext,text,clob";
                    result.IsBigData = true;
                }
                var colType = GetCsType(item.Type);
                // A byte[] column marks large data too. If there are several such columns,
                // ByteColName holds the last one.
                if (colType == typeof(byte[]))
                {
                    result.ByteColName = colName;
                    result.IsBigData = true;
                }
                myClass.CreateProperty(colName, GetCsType(item.Type), newCol);
            }
            result.ClassType = myClass.BuilderType();
            return result;
        }
        /// <summary>
        /// 创建表或者修改表
        /// </summary>
        /// <param name="genentity"></param>
        /// <param name="isDeleteOldField">是否删除原来的 无用字段</param>
        public void CreateOrUpdateTable(EntitiesGen genentity, bool isDeleteOldField = false)
        {
            // With isExecute true, GetEntitiesGen may widen string columns and relax Oracle NOT
            // NULL columns on the live table before the sync runs.
            genentity = GetEntitiesGen(genentity, true, isDeleteOldField);
            _CreateOrUpdateTable(genentity);
            if (!string.IsNullOrEmpty(genentity.NewPkName))
            {
                // GetEntitiesGen gave the key property the old column name, so the sync keeps the
                // existing key column and only this rename moves it. For example, old key F_Id and
                // requested key Id give a sync on F_Id, after which F_Id is renamed to Id.
                var oldPkName = genentity.PropertyGens.Find(t => t.IsPrimaryKey).DbColumnName;
                _orm.DbMaintenance.RenameColumn(genentity.TableName, oldPkName, genentity.NewPkName);
                System.Diagnostics.Trace.WriteLine("新增表" + genentity.TableName + " 主键名！" + oldPkName + " 变为 " + genentity.NewPkName);
            }
        }

        /// <summary>
        /// Modifies genentity in place and returns the same object. For a table that does not exist
        /// the column list is empty, so genentity comes back unchanged.
        /// </summary>
        private EntitiesGen GetEntitiesGen(EntitiesGen genentity, bool isExecute, bool isDeleteOldField = false)
        {
            var oldtabletable = new List<DbColumnInfo>();
            if (IsAnyTable(genentity.TableName))
            {
                oldtabletable = GetColumnInfosByTableName(genentity.TableName);
            }
            if (oldtabletable != null)
            {
                foreach (var oldCol in oldtabletable)
                {
                    // When set, the native Oracle type name replaces DataType, so the comparisons
                    // below and the type kept for unchanged columns use it.
                    if (!String.IsNullOrEmpty(oldCol.OracleDataType))
                    {
                        oldCol.DataType = oldCol.OracleDataType;
                    }

                    // Live and requested columns are matched by name without regard to case.
                    var oldProItem = genentity.PropertyGens.Find(t => t.DbColumnName.ToLower() == oldCol.DbColumnName.ToLower());
                    if (oldProItem != null)
                    {
                        // A column whose C# type equals the requested one is marked IsNotUpdate
                        // and keeps its live type, which the sync later forces back onto it. int4
                        // columns are never marked, so they receive the mapped type.
                        if (oldCol.PropertyName == oldProItem.Type && oldCol.DataType != "int4")
                        {
                            oldProItem.IsNotUpdate = true;
                            oldProItem.DbType = oldCol.DataType;
                        }
                        // Grows string columns only. A requested 100 over a live 50 gives 102, a
                        // requested 5000 is capped at 4000, and an NVARCHAR2 column capped at 4000
                        // is set to 2000. The new length goes on the live column description, and
                        // the ALTER runs only when isExecute is true.
                        if ((oldProItem.Length > oldCol.Length) && oldProItem.Type == "string")
                        {
                            oldCol.Length = (Int32)oldProItem.Length + 2;
                            if (oldCol.Length > 4000)
                            {
                                oldCol.Length = 4000;
                            }
                            if (oldCol.DataType == "NVARCHAR2" && oldCol.Length == 4000)
                            {
                                oldCol.Length = 2000;
                            }
                            if (isExecute)
                            {
                                _orm.DbMaintenance.UpdateColumn(genentity.TableName, oldCol);
                            }
                        }
                        // On Oracle, every matched non-key column that is NOT NULL is made
                        // nullable, whatever IsNullable was requested. Names are upper-cased and
                        // quoted in the statement.
                        if (!oldProItem.IsPrimaryKey && oldCol.IsNullable == false && DataType == DbType.Oracle)
                        {
                            if (isExecute)
                            {
                                var strSql = "";
                                strSql = "ALTER TABLE \"" + genentity.TableName.ToUpper() + "\" modify (\"" + oldCol.DbColumnName.ToUpper() + "\"  NULL )";

                                this._orm.Ado.ExecuteCommand(strSql);
                            }
                        }
                    }else if(oldCol.IsPrimarykey)
                    {
                        //主键
                        var pkProp = genentity.PropertyGens.Find(t => t.IsPrimaryKey);
                        // A live key column that is absent from the request is kept when the
                        // request has no key at all and old fields are not being dropped.
                        if (pkProp == null)
                        {
                            if (!isDeleteOldField)
                            {
                                genentity.PropertyGens.Add(new PropertyGen()
                                {
                                    DbColumnName = oldCol.DbColumnName,
                                    PropertyName = oldCol.DbColumnName,
                                    Description = oldCol.ColumnDescription,
                                    IsIdentity = oldCol.IsIdentity,
                                    IsPrimaryKey = oldCol.IsPrimarykey,
                                    IsNullable = oldCol.IsNullable,
                                    Type = oldCol.PropertyName,
                                    DbType = oldCol.DataType,
                                    Length = oldCol.Length,
                                    DecimalDigits = oldCol.DecimalDigits,
                                    IsSpecialType = false,
                                    IsIgnore = false,
                                });
                            }
                        }
                        else
                        {
                            // When the request has a different key, its name is recorded as
                            // NewPkName and the key property takes the live column's name, so the
                            // sync keeps the existing key column instead of adding a second one.
                            genentity.NewPkName = pkProp.DbColumnName;
                            pkProp.DbColumnName = oldCol.DbColumnName;
                            pkProp.PropertyName = oldCol.DbColumnName;
                        }
                    }
                    else if (!isDeleteOldField)
                    {
                        // Any other live column missing from the request is carried over unless
                        // isDeleteOldField is true, so by default existing columns stay in the
                        // generated type.
                        genentity.PropertyGens.Add(new PropertyGen()
                        {
                            DbColumnName = oldCol.DbColumnName,
                            PropertyName = oldCol.DbColumnName,
                            Description = oldCol.ColumnDescription,
                            IsIdentity = oldCol.IsIdentity,
                            IsPrimaryKey = oldCol.IsPrimarykey,
                            IsNullable = oldCol.IsNullable,
                            Type = oldCol.PropertyName,
                            DbType = oldCol.DataType,
                            Length = oldCol.Length,
                            DecimalDigits = oldCol.DecimalDigits,
                            IsSpecialType = false,
                            IsIgnore = false,
                        });
                    }
                }
            }
            return genentity;
        }

        /// <summary>
        /// 创建或者修改表
        /// </summary>
        /// <param name="genentity"></param>
        private void _CreateOrUpdateTable(EntitiesGen genentity)
        {
            foreach (var item in genentity.PropertyGens)
            {
                // GetDbType runs while Type still holds "text" or "nstring", so it sees the type
                // as requested. For "nstring" its result is then replaced by nvarchar.
                item.DbType = DBCommonHelper.GetDbType(Orm.CurrentConnectionConfig.DbType, item.DbType, item.Type);
                if (item.Type == "text")
                {
                    item.Type = "string";
                }
                if (item.Type == "nstring")
                {
                    item.Type = "string";
                    item.DbType = "nvarchar";
                }
            }
            // The class text built from genentity is turned into a Type named by ClassName, which
            // the code-first call below syncs.
            var classString = SyntaxTreeHelper.GetClassString(genentity);
            var myType = SyntaxTreeHelper.GetModelTypeByClass(classString, genentity.ClassName);
            // This temporarily replaces the external services, so the constructor's attribute
            // mapping is not active during this sync. They are restored afterwards.
            var oldExternalServices = this.Orm.CurrentConnectionConfig.ConfigureExternalServices;
            this.Orm.CurrentConnectionConfig.ConfigureExternalServices = new ConfigureExternalServices()
            {
                EntityNameService = (type, info) => //修改表
                {
                    // Only the generated entity gets a table name and description. It is
                    // recognised by its EntityName or, when that is null, by a DbTableName equal
                    // to ClassName.
                    if (info.EntityName == genentity.ClassName || (info.EntityName == null && info.DbTableName == genentity.ClassName))
                    {
                        info.EntityName = genentity.ClassName;
                        info.DbTableName = genentity.TableName;
                        info.TableDescription = genentity.Description;
                    }
                },
                EntityService = (type, info) => //修改列
                {
                    if (info.EntityName == genentity.ClassName)
                    {
                        // The lookup uses the exact column name, so every column of the generated
                        // type needs a PropertyGen with exactly that DbColumnName; otherwise
                        // oldEntity is null and the next line throws.
                        var oldEntity = genentity.PropertyGens.FirstOrDefault(it => it.DbColumnName == info.DbColumnName);
                        info.DbColumnName = oldEntity.DbColumnName;
                        info.ColumnDescription = oldEntity.Description;
                        info.IsNullable = oldEntity.IsNullable;
                        info.Length = Convert.ToInt32(oldEntity.Length);
                        info.DecimalDigits = Convert.ToInt32(oldEntity.DecimalDigits);
                        info.IsPrimarykey = oldEntity.IsPrimaryKey;
                        info.IsIdentity = oldEntity.IsIdentity;
                        info.IsIgnore = oldEntity.IsIgnore;
                        // For these types both length and precision are zeroed, whatever the
                        // PropertyGen holds.
                        if (oldEntity.DbType == "int" || oldEntity.Type == "DateTime" || oldEntity.Type == "TimeSpan" || oldEntity.DbType == "clob" || oldEntity.DbType == "text" || oldEntity.DbType == "longtext" || oldEntity.DbType == "timestamp" || oldEntity.DbType == "bit" || oldEntity.DbType == "tinyint" || oldEntity.Type == "byte[]")
                        {
                            info.Length = 0;
                            info.DecimalDigits = 0;
                        }
                        if (Orm.CurrentConnectionConfig.DbType == DbType.Oracle)
                        {
                            if (oldEntity.DbType == "clob")
                            {
                                info.DataType = "clob";
                            }
                        }
                        else
                        {
                            // text and longtext get type lists that differ between SQL Server and
                            // the other databases.
                            if (oldEntity.DbType == "text")
                            {
                                if(Orm.CurrentConnectionConfig.DbType == DbType.SqlServer)
                                {
                                    info.DataType = "nvarchar(max),ntext,text";
                                }
                                else
                                {
                                    info.DataType = "text";
                                }
                            }
                            if (oldEntity.DbType == "longtext")
                            {
                                if (Orm.CurrentConnectionConfig.DbType == DbType.SqlServer)
                                {
                                    info.DataType = "nvarchar(max),ntext,text";
                                }
                                else
                                {
                                    info.DataType = "longtext,ntext,text";
                                }
                            }
                            if (oldEntity.DbType == "timestamp")
                            {
                                info.DataType = "timestamp";
                            }
                        }
                        // On SQLite, identity columns are typed integer.
                        if (Orm.CurrentConnectionConfig.DbType == DbType.Sqlite && info.IsIdentity)
                        {
                            info.DataType = "integer";
                        }
                        if (Orm.CurrentConnectionConfig.DbType == DbType.SqlServer)
                        {
                            // On SQL Server a DateTime column lists datetime first when it was
                            // requested as datetime; any other request puts datetime2 first.
                            if (oldEntity.Type == "DateTime")
                            {
                                if (oldEntity.DbType == "datetime")
                                {
                                    info.DataType = "datetime,datetime2";
                                }
                                else
                                {
                                    info.DataType = "datetime2,datetime";
                                }
                            }
                        }
                        // The assignments below run in order and later ones win. A string column
                        // with DbType nvarchar and Length -1 on SQL Server first gets
                        // "nvarchar,varchar", then "nvarchar(MAX)".
                        if (oldEntity.Type == "string")
                        {
                            if (oldEntity.DbType == "nvarchar" || oldEntity.DbType == "varchar")
                            {
                                info.DataType = "nvarchar,varchar";
                            }
                        }
                        // Length -1 on a string column selects an unbounded type: MAX on SQL
                        // Server, clob on Oracle when requested, and text elsewhere when
                        // requested.
                        if (info.Length == -1 && oldEntity.Type == "string" && info.DataType != "text" && info.DataType != "clob")
                        {
                            if (Orm.CurrentConnectionConfig.DbType == DbType.SqlServer)
                            {
                                if (oldEntity.DbType == "nvarchar")
                                {
                                    info.DataType = "nvarchar(MAX)";
                                }
                                else
                                {
                                    info.DataType = "varchar(MAX)";
                                }
                            }
                            if (Orm.CurrentConnectionConfig.DbType == DbType.Oracle)
                            {
                                if (oldEntity.DbType == "clob")
                                {
                                    info.DataType = "clob";
                                }
                            }
                            else
                            {
                                if (oldEntity.DbType == "text")
                                {
                                    info.DataType = "text";
                                }
                            }
                        }
                        if (oldEntity.Type == "TimeSpan")
                        {
                            info.DataType = "time";
                        }
                        // This is the last assignment, so a column marked unchanged by
                        // GetEntitiesGen always keeps its live type, overriding every choice
                        // above.
                        if (oldEntity.IsNotUpdate)
                        {
                            info.DataType = oldEntity.DbType;
                        }
                    }
                }
            };
            try
            {
                // The try/finally restores the saved services even when InitTables throws.
                this.Orm.CodeFirst.InitTables(myType);
            }
            finally
            {
                this.Orm.CurrentConnectionConfig.ConfigureExternalServices = oldExternalServices;
            }
        }

        /// <summary>
        /// Checks and builds the ORDER BY text for every paged query. A null or empty sidx is
        /// returned as is, and sord is then ignored.
        /// </summary>
        private static string GetOrderBySql(obmevex.util.Pagination pagination)
        {
            string sidx = pagination.sidx;
            if (string.IsNullOrEmpty(sidx))
            {
                return sidx;
            }
            // Accepts a comma-separated list of names. Each name may be dotted, each part is a
            // word or a double-quoted, bracketed or backticked name, and each item may end in asc
            // or desc. "t.F_SortCode desc, F_Id" passes; "F_Name)" throws ArgumentException.
            const string ident = @"(?:\w+|""[^""]+""|\[[^\]]+\]|`[^`]+`)";
            string item = ident + @"(?:\." + ident + @")*(?:\s+(?:asc|desc))?";
            if (!Regex.IsMatch(sidx, @"^\s*" + item + @"(?:\s*,\s*" + item + @")*\s*$", RegexOptions.IgnoreCase))
            {
                throw new ArgumentException("Invalid sort field.", nameof(pagination));
            }
            // sord must be asc or desc, in any case. With sidx "F_Name" and sord "ASC" the result
            // is "F_Name ASC"; a non-empty invalid sord throws.
            if (!string.IsNullOrEmpty(pagination.sord))
            {
                if (!Regex.IsMatch(pagination.sord, @"^\s*(?:asc|desc)\s*$", RegexOptions.IgnoreCase))
                {
                    throw new ArgumentException("Invalid sort order.", nameof(pagination));
                }
                sidx = sidx + " " + pagination.sord;
            }
            return sidx;
        }

        /// <summary>
        /// Maps a PropertyGen type name to a runtime type. int, long and short give nullable types,
        /// bool and float give the non-nullable Boolean and Single, and text and nstring give
        /// String.
        /// </summary>
        private Type GetCsType(string csType)
        {
            var fullSystemType = csType;
            switch (csType)
            {
                case "int": return typeof(int?);
                case "long": return typeof(long?);
                case "short": return typeof(short?);
                case "bool": fullSystemType = "System.Boolean"; break;
                case "float": fullSystemType = "System.Single"; break;
                case "text": fullSystemType = "System.String"; break;
                case "nstring": fullSystemType = "System.String"; break;
                default:
                    // Other non-empty names pass through Str.FirstUpper and get the prefix
                    // "System.". Type.GetType returns null for a name it cannot resolve, and an
                    // empty name reaches it unchanged.
                    if (!string.IsNullOrEmpty(csType))
                    {
                        fullSystemType = "System." + Str.FirstUpper(csType);
                    }
                    break;
            }
            return Type.GetType(fullSystemType);
        }

        #endregion

        #region 租户处理

        /// <summary>
        /// 开启租户过滤（当前连接有效）
        /// </summary>
        public void OpenTenant()
        {
            // Affects every later call on this instance, because the execute hook and each query's
            // tenant condition read this field. It takes effect even when the configuration had
            // tenant handling off.
            _isTenant = true;
        }

        /// <summary>
        /// 关闭租户过滤（当前连接有效）
        /// </summary>
        public void ColseTenant()
        {
            // With tenant handling off, the execute hook runs SetSql on each statement unless
            // _isReplaceTenant has been cleared.
            _isTenant = false;
        }

        #endregion
    }
}
