// Stand-in for the unserved SqlSugar package: the client, its connections and transactions, entity mapping and SQL dialects.
using Dapper;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlSugar
{
    public interface ISqlSugarClient
    {
        ISugarQueryable<T> Queryable<T>();
        Insertable<T> Insertable<T>(T entity) where T : class, new();
        IUpdateable<T> Updateable<T>() where T : class, new();
        IUpdateable<T> Updateable<T>(T entity) where T : class, new();
        Deleteable<T> Deleteable<T>() where T : class, new();
    }

    internal class Session
    {
        public DbConnection Connection;
        public DbTransaction Transaction;
    }

    /// <summary>
    /// Client for one database (MySql/MariaDB through MySqlConnector, PostgreSQL through Npgsql). Outside a
    /// transaction every command opens and closes its own connection; BeginTran keeps one open until commit or rollback.
    /// </summary>
    public class SqlSugarClient : ISqlSugarClient
    {
        readonly List<ConnectionConfig> configs;
        readonly ConcurrentDictionary<string, SqlSugarClient> tenants = new ConcurrentDictionary<string, SqlSugarClient>();
        readonly ConcurrentDictionary<Type, EntityInfo> entities = new ConcurrentDictionary<Type, EntityInfo>();
        static readonly ConcurrentDictionary<Type, bool> dapperMapped = new ConcurrentDictionary<Type, bool>();
        ConfigureExternalServices mappedWith;
        readonly Session session = new Session();

        public SqlSugarClient(ConnectionConfig config) : this(new List<ConnectionConfig> { config }) { }
        public SqlSugarClient(ConnectionConfig config, Action<SqlSugarClient> configAction) : this(new List<ConnectionConfig> { config }, configAction) { }
        public SqlSugarClient(List<ConnectionConfig> configs, Action<SqlSugarClient> configAction = null)
        {
            this.configs = configs;
            CurrentConnectionConfig = configs[0];
            Aop = new AopProvider();
            Ado = new AdoProvider(this);
            configAction?.Invoke(this);
        }

        public ConnectionConfig CurrentConnectionConfig { get; set; }
        public AopProvider Aop { get; private set; }
        public AdoProvider Ado { get; }
        public DbMaintenanceProvider DbMaintenance => new DbMaintenanceProvider(this);
        public CodeFirstProvider CodeFirst => new CodeFirstProvider(this);
        public UtilitiesProvider Utilities => new UtilitiesProvider();
        internal virtual Session Session => session;

        /// <summary>The client of the connection whose ConfigId is configId; it shares this client's Aop and joins its transactions.</summary>
        public SqlSugarClient GetConnection(object configId)
        {
            var config = configs.FirstOrDefault(c => Equals(c.ConfigId?.ToString(), configId?.ToString()))
                ?? throw new ArgumentException("No connection config with ConfigId " + configId);
            if (config == CurrentConnectionConfig) return this;
            return tenants.GetOrAdd(configId.ToString(), _ =>
            {
                var c = New(config);
                c.Aop = Aop;
                if (Session.Transaction != null) c.Ado.BeginTran();
                return c;
            });
        }
        public SqlSugarClient GetConnectionScope(object configId) => GetConnection(configId);
        internal virtual SqlSugarClient New(ConnectionConfig config) => new SqlSugarClient(config);

        IEnumerable<SqlSugarClient> All => new[] { this }.Concat(tenants.Values);
        public void BeginTran() { foreach (var c in All) c.Ado.BeginTran(); }
        public void CommitTran() { foreach (var c in All) c.Ado.CommitTran(); }
        public void RollbackTran() { foreach (var c in All) c.Ado.RollbackTran(); }

        public ISugarQueryable<T> Queryable<T>() => new SugarQueryable<T>(new QueryState(this, typeof(T)));
        public ISugarQueryable<T> SqlQueryable<T>(string sql) => new SugarQueryable<T>(new QueryState(this, typeof(T)) { RawSql = sql });
        public Insertable<T> Insertable<T>(T entity) where T : class, new() => new Insertable<T>(this, new List<T> { entity });
        public Insertable<T> Insertable<T>(List<T> entities) where T : class, new() => new Insertable<T>(this, entities);
        public InsertNavProvider<T> InsertNav<T>(List<T> entities) where T : class, new() => new InsertNavProvider<T>(this, entities);
        public IUpdateable<T> Updateable<T>() where T : class, new() => new Updateable<T>(this, new List<T>(), null);
        public IUpdateable<T> Updateable<T>(T entity) where T : class, new() => new Updateable<T>(this, new List<T> { entity }, null);
        public IUpdateable<T> Updateable<T>(List<T> entities) where T : class, new() => new Updateable<T>(this, entities, null);
        /// <summary>Updates the columns named by the members of dto (an anonymous object or dictionary).</summary>
        public IUpdateable<T> Updateable<T>(object dto) where T : class, new() => new Updateable<T>(this, new List<T>(), dto);
        public Deleteable<T> Deleteable<T>() where T : class, new() => new Deleteable<T>(this, null);
        public Deleteable<T> Deleteable<T>(T entity) where T : class, new() => new Deleteable<T>(this, new List<T> { entity });
        public Deleteable<T> Deleteable<T>(List<T> entities) where T : class, new() => new Deleteable<T>(this, entities);
        public Deleteable<T> Deleteable<T>(object[] primaryKeyValues) where T : class, new() => new Deleteable<T>(this, null).In(primaryKeyValues);
        public FastestProvider<T> Fastest<T>() where T : class, new() => new FastestProvider<T>(this);
        public DynamicBuilder DynamicBuilder() => new DynamicBuilder();

        #region dialect

        internal bool IsPg => CurrentConnectionConfig.DbType == DbType.PostgreSQL || CurrentConnectionConfig.DbType == DbType.OpenGauss;
        bool IsMySql => CurrentConnectionConfig.DbType == DbType.MySql || CurrentConnectionConfig.DbType == DbType.Tidb || CurrentConnectionConfig.DbType == DbType.OceanBase;

        internal DbConnection NewConnection(string connectionString = null)
        {
            connectionString = connectionString ?? CurrentConnectionConfig.ConnectionString;
            if (IsMySql) return new MySqlConnector.MySqlConnection(connectionString);
            if (IsPg) return NewPg(connectionString);
            // Only the MySql family (MySql, Tidb, OceanBase) and PostgreSQL/OpenGauss get a
            // connection here; SqlSugar also connects to SqlServer, Sqlite, Oracle and other
            // databases.
            throw new NotSupportedException("The SqlSugar stand-in serves MySql and PostgreSQL, not " + CurrentConnectionConfig.DbType);
        }

        /// <summary>Kept apart so MySql-only hosts never load Npgsql.</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static DbConnection NewPg(string connectionString) => new Npgsql.NpgsqlConnection(connectionString);

        /// <summary>Quoted identifier; PostgreSQL names are lower-cased unless MoreSettings.PgSqlIsAutoToLower is off.</summary>
        internal string Q(string name)
        {
            if (!IsPg) return "`" + name + "`";
            return "\"" + (CurrentConnectionConfig.MoreSettings?.PgSqlIsAutoToLower == false ? name : name.ToLowerInvariant()) + "\"";
        }

        /// <summary>A plain (or schema.table) name is quoted; anything else (already quoted, a subquery) is used as given.</summary>
        internal string QTable(string name) => Regex.IsMatch(name, @"^\w+(\.\w+)?$") ? string.Join(".", name.Split('.').Select(Q)) : name;

        #endregion

        #region mapping

        internal EntityInfo Entity(Type type)
        {
            var services = CurrentConnectionConfig.ConfigureExternalServices;
            if (!ReferenceEquals(services, mappedWith)) { entities.Clear(); mappedWith = services; }
            return entities.GetOrAdd(type, t =>
            {
                var table = t.GetCustomAttribute<SugarTable>();
                var e = new EntityInfo { Type = t, EntityName = t.Name, DbTableName = table?.TableName ?? t.Name, TableDescription = table?.TableDescription };
                services?.EntityNameService?.Invoke(t, e);
                foreach (var p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.GetIndexParameters().Length > 0) continue;
                    var a = p.GetCustomAttribute<SugarColumn>();
                    var c = new EntityColumnInfo
                    {
                        PropertyInfo = p, PropertyName = p.Name, EntityName = e.EntityName, DbColumnName = a?.ColumnName ?? p.Name,
                        IsPrimarykey = a?.IsPrimaryKey ?? false, IsIdentity = a?.IsIdentity ?? false, IsNullable = a?.IsNullable ?? false,
                        IsJson = a?.IsJson ?? false, ColumnDescription = a?.ColumnDescription, DataType = a?.ColumnDataType,
                        Length = a?.Length ?? 0, DecimalDigits = a?.DecimalDigits ?? 0,
                        IsIgnore = (a?.IsIgnore ?? false) || !p.CanWrite || !IsScalar(p.PropertyType),
                    };
                    services?.EntityService?.Invoke(p, c);
                    e.Columns.Add(c);
                }
                return e;
            });
        }

        internal static bool IsScalar(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime) || t == typeof(DateTimeOffset)
                || t == typeof(TimeSpan) || t == typeof(Guid) || t == typeof(byte[]);
        }

        /// <summary>Lets Dapper fill a property from a column named by [SugarColumn(ColumnName)] when the names differ.</summary>
        internal void MapForDapper(Type t)
        {
            if (IsScalar(t) || t == typeof(object) || !dapperMapped.TryAdd(t, true)) return;
            var renamed = Entity(t).Columns.Where(c => !string.Equals(c.DbColumnName, c.PropertyName, StringComparison.OrdinalIgnoreCase)).ToList();
            if (renamed.Count == 0) return;
            SqlMapper.SetTypeMap(t, new CustomPropertyTypeMap(t, (type, column) =>
                type.GetProperty(column, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                ?? renamed.FirstOrDefault(c => string.Equals(c.DbColumnName, column, StringComparison.OrdinalIgnoreCase))?.PropertyInfo));
        }

        internal static object ChangeType(object value, Type type)
        {
            var u = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null || value is DBNull) return type.IsValueType && u == type ? Activator.CreateInstance(type) : null;
            if (u.IsInstanceOfType(value)) return value;
            if (u.IsEnum) return Enum.ToObject(u, Convert.ChangeType(value, Enum.GetUnderlyingType(u), CultureInfo.InvariantCulture));
            if (u == typeof(Guid)) return value is byte[] b ? new Guid(b) : Guid.Parse(value.ToString());
            return Convert.ChangeType(value, u, CultureInfo.InvariantCulture);
        }

        #endregion

        #region execution

        /// <summary>Parameters in any form callers pass: SugarParameter(s), Dapper DynamicParameters, a dictionary or an anonymous object.</summary>
        internal static List<SugarParameter> ToParameters(object parameters)
        {
            var list = new List<SugarParameter>();
            switch (parameters)
            {
                case null: break;
                case SugarParameter p: list.Add(p); break;
                case IEnumerable<SugarParameter> ps: list.AddRange(ps.Where(p => p != null)); break;
                case DynamicParameters dp: list.AddRange(dp.ParameterNames.Select(n => new SugarParameter(n, dp.Get<object>(n)))); break;
                case IDictionary<string, object> d: list.AddRange(d.Select(kv => new SugarParameter(kv.Key, kv.Value))); break;
                default:
                    list.AddRange(parameters.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                        .Where(p => p.GetIndexParameters().Length == 0).Select(p => new SugarParameter(p.Name, p.GetValue(parameters))));
                    break;
            }
            return list;
        }

        /// <summary>Runs one command through the Aop hooks, on the transaction's connection or on a new one.</summary>
        internal T Run<T>(string sql, IEnumerable<SugarParameter> parameters, Func<IDbConnection, CommandDefinition, T> run, CommandType type = CommandType.Text)
        {
            var ps = (parameters ?? Enumerable.Empty<SugarParameter>()).ToArray();
            if (Aop.OnExecutingChangeSql != null)
            {
                var changed = Aop.OnExecutingChangeSql(sql, ps);
                sql = changed.Key;
                ps = changed.Value ?? ps;
            }
            Aop.OnLogExecuting?.Invoke(sql, ps);
            // Commands run through Dapper in this stub, while SqlSugar executes them with its own
            // ADO.NET code and row mapping.
            var dp = new DynamicParameters();
            foreach (var p in ps)
                dp.Add(p.ParameterName.TrimStart('@', ':', '?'), p.Value, p.DbType, p.Direction, p.Size == 0 ? (int?)null : p.Size);
            var s = Session;
            if (s.Transaction != null) return run(s.Connection, new CommandDefinition(sql, dp, s.Transaction, Ado.CommandTimeOut, type));
            using (var c = NewConnection())
            {
                c.Open();
                return run(c, new CommandDefinition(sql, dp, null, Ado.CommandTimeOut, type));
            }
        }

        internal void RaiseDiff<T>(DiffType type, List<T> before, List<T> after, DateTime start, string sql, string table)
        {
            if (Aop.OnDiffLogEvent == null) return;
            var e = Entity(typeof(T));
            List<DiffLogTableInfo> Data(List<T> rows) => rows?.Select(r => new DiffLogTableInfo
            {
                TableName = table, TableDescription = e.TableDescription,
                Columns = e.Columns.Where(c => !c.IsIgnore).Select(c => new DiffLogColumnInfo
                { ColumnName = c.DbColumnName, ColumnDescription = c.ColumnDescription, IsPrimaryKey = c.IsPrimarykey, Value = c.PropertyInfo.GetValue(r) }).ToList()
            }).ToList();
            Aop.OnDiffLogEvent(new DiffLogModel { DiffType = type, BeforeData = Data(before), AfterData = Data(after), Time = DateTime.Now - start, Sql = sql });
        }

        #endregion
    }

    /// <summary>A client whose transaction state belongs to the calling async flow, so one static instance serves concurrent requests.</summary>
    public class SqlSugarScope : SqlSugarClient
    {
        readonly AsyncLocal<Session> local = new AsyncLocal<Session>();
        public SqlSugarScope(ConnectionConfig config) : base(config) { }
        public SqlSugarScope(List<ConnectionConfig> configs, Action<SqlSugarClient> configAction = null) : base(configs, configAction) { }
        internal override Session Session => local.Value ?? (local.Value = new Session());
        internal override SqlSugarClient New(ConnectionConfig config) => new SqlSugarScope(config);
    }
}
