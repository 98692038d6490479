// Stand-in for the unserved SqlSugar package: raw SQL (Ado), schema work (DbMaintenance, CodeFirst) and helpers.
using Dapper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace SqlSugar
{
    /// <summary>Raw SQL. Parameters may be SugarParameter(s), Dapper DynamicParameters, a dictionary or an anonymous object.</summary>
    public class AdoProvider
    {
        readonly SqlSugarClient db;
        readonly CommandType type;
        internal AdoProvider(SqlSugarClient db, CommandType type = CommandType.Text) { this.db = db; this.type = type; }

        public int CommandTimeOut { get; set; } = 30;
        public AdoProvider UseStoredProcedure() => new AdoProvider(db, CommandType.StoredProcedure);

        public void BeginTran()
        {
            var s = db.Session;
            if (s.Transaction != null) return;
            s.Connection = db.NewConnection();
            s.Connection.Open();
            s.Transaction = s.Connection.BeginTransaction();
        }
        public void CommitTran() => EndTran(true);
        public void RollbackTran() => EndTran(false);
        void EndTran(bool commit)
        {
            var s = db.Session;
            if (s.Transaction == null) return;
            try { if (commit) s.Transaction.Commit(); else s.Transaction.Rollback(); }
            finally
            {
                s.Transaction.Dispose();
                s.Connection.Dispose();
                s.Transaction = null;
                s.Connection = null;
            }
        }

        T Run<T>(string sql, object parameters, Func<IDbConnection, CommandDefinition, T> run) => db.Run(sql, SqlSugarClient.ToParameters(parameters), run, type);

        public int ExecuteCommand(string sql, object parameters = null) => Run(sql, parameters, (c, cmd) => c.Execute(cmd));
        public object GetScalar(string sql, object parameters = null) => Run(sql, parameters, (c, cmd) => c.ExecuteScalar(cmd));
        public List<T> SqlQuery<T>(string sql, object parameters = null)
        {
            db.MapForDapper(typeof(T));
            return Run(sql, parameters, (c, cmd) => c.Query<T>(cmd).ToList());
        }
        public T SqlQuerySingle<T>(string sql, object parameters = null)
        {
            db.MapForDapper(typeof(T));
            return Run(sql, parameters, (c, cmd) => c.QueryFirstOrDefault<T>(cmd));
        }
        public DataTable GetDataTable(string sql, object parameters = null) => GetDataSetAll(sql, parameters).Tables.Cast<DataTable>().FirstOrDefault() ?? new DataTable();
        public DataSet GetDataSetAll(string sql, object parameters = null) => Run(sql, parameters, (c, cmd) =>
        {
            var ds = new DataSet();
            using (var r = c.ExecuteReader(cmd))
                do
                {
                    var t = new DataTable();
                    t.Load(r);
                    ds.Tables.Add(t);
                } while (!r.IsClosed);
            return ds;
        });
        public bool IsValidConnection()
        {
            try
            {
                using (var c = db.NewConnection()) c.Open();
                return true;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// These call the synchronous method and return an already finished task, so the calling
        /// thread waits on the database; SqlSugar's own Async methods await the provider's
        /// asynchronous calls.
        /// </summary>
        public Task<int> ExecuteCommandAsync(string sql, object parameters = null) => Task.FromResult(ExecuteCommand(sql, parameters));
        public Task<List<T>> SqlQueryAsync<T>(string sql, object parameters = null) => Task.FromResult(SqlQuery<T>(sql, parameters));
        public Task<T> SqlQuerySingleAsync<T>(string sql, object parameters = null) => Task.FromResult(SqlQuerySingle<T>(sql, parameters));
        public Task<DataTable> GetDataTableAsync(string sql, object parameters = null) => Task.FromResult(GetDataTable(sql, parameters));
        public Task<DataSet> GetDataSetAllAsync(string sql, object parameters = null) => Task.FromResult(GetDataSetAll(sql, parameters));

        /// <summary>Rows as column-name dictionaries (values converted by the caller).</summary>
        internal List<IDictionary<string, object>> Rows(string sql, List<SugarParameter> parameters) =>
            db.Run(sql, parameters, (c, cmd) => c.Query<object>(cmd).Cast<IDictionary<string, object>>().ToList());
    }

    public class DbMaintenanceProvider
    {
        readonly SqlSugarClient db;
        internal DbMaintenanceProvider(SqlSugarClient db) { this.db = db; }
        string Schema => db.IsPg ? "current_schema()" : "DATABASE()";
        string Name(string table) => db.IsPg && db.CurrentConnectionConfig.MoreSettings?.PgSqlIsAutoToLower != false ? table.ToLowerInvariant() : table;

        /// <summary>
        /// isCache is ignored here and in the next two methods: every call queries the catalogue,
        /// while SqlSugar answers from its cache when isCache is true.
        /// </summary>
        public List<DbTableInfo> GetTableInfoList(bool isCache = true) => db.Ado.Rows(db.IsPg
                ? "SELECT c.relname AS n, obj_description(c.oid) AS d FROM pg_class c JOIN pg_namespace s ON s.oid = c.relnamespace WHERE c.relkind = 'r' AND s.nspname = current_schema()"
                : "SELECT TABLE_NAME AS n, TABLE_COMMENT AS d FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_TYPE = 'BASE TABLE'", null)
            .Select(r => new DbTableInfo { Name = r["n"]?.ToString(), Description = r["d"]?.ToString() }).ToList();

        public bool IsAnyTable(string tableName, bool isCache = true) => Convert.ToInt64(db.Ado.GetScalar(
            $"SELECT COUNT(1) FROM information_schema.TABLES WHERE TABLE_SCHEMA = {Schema} AND TABLE_NAME = @name", new { name = Name(tableName) })) > 0;

        public List<DbColumnInfo> GetColumnInfosByTableName(string tableName, bool isCache = true)
        {
            var sql = db.IsPg
                ? @"SELECT c.column_name AS n, c.udt_name AS t, COALESCE(c.character_maximum_length, c.numeric_precision, 0) AS l, COALESCE(c.numeric_scale, 0) AS s,
                    col_description(('""' || c.table_name || '""')::regclass, c.ordinal_position) AS d, c.column_default AS v, c.is_nullable = 'YES' AS nu,
                    (c.column_default LIKE 'nextval%' OR c.is_identity = 'YES') AS i,
                    EXISTS (SELECT 1 FROM information_schema.table_constraints tc JOIN information_schema.key_column_usage k ON k.constraint_name = tc.constraint_name AND k.table_schema = tc.table_schema
                            WHERE tc.constraint_type = 'PRIMARY KEY' AND tc.table_schema = c.table_schema AND tc.table_name = c.table_name AND k.column_name = c.column_name) AS pk
                  FROM information_schema.columns c WHERE c.table_schema = current_schema() AND c.table_name = @name ORDER BY c.ordinal_position"
                : @"SELECT COLUMN_NAME AS n, DATA_TYPE AS t, COALESCE(CHARACTER_MAXIMUM_LENGTH, NUMERIC_PRECISION, 0) AS l, COALESCE(NUMERIC_SCALE, 0) AS s,
                    COLUMN_COMMENT AS d, COLUMN_DEFAULT AS v, IS_NULLABLE = 'YES' AS nu, EXTRA LIKE '%auto_increment%' AS i, COLUMN_KEY = 'PRI' AS pk
                  FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @name ORDER BY ORDINAL_POSITION";
            return db.Ado.Rows(sql, new List<SugarParameter> { new SugarParameter("@name", Name(tableName)) }).Select(r => new DbColumnInfo
            {
                TableName = tableName, DbColumnName = r["n"]?.ToString(), DataType = r["t"]?.ToString(),
                Length = (int)Math.Min(Convert.ToDecimal(r["l"]), int.MaxValue), DecimalDigits = Convert.ToInt32(r["s"]),
                ColumnDescription = r["d"]?.ToString(), DefaultValue = r["v"]?.ToString(),
                IsNullable = Convert.ToBoolean(r["nu"]), IsIdentity = Convert.ToBoolean(r["i"] ?? false), IsPrimarykey = Convert.ToBoolean(r["pk"]),
            }).ToList();
        }

        public List<string> GetPrimaries(string tableName) => GetColumnInfosByTableName(tableName).Where(c => c.IsPrimarykey).Select(c => c.DbColumnName).ToList();

        /// <summary>Creates the database named in the connection string (or databaseName) when it does not exist yet.</summary>
        public bool CreateDatabase(string databaseDirectory = null) => CreateDatabase(null, databaseDirectory);
        public bool CreateDatabase(string databaseName, string databaseDirectory = null)
        {
            var cs = db.CurrentConnectionConfig.ConnectionString;
            if (db.IsPg)
            {
                var b = new Npgsql.NpgsqlConnectionStringBuilder(cs);
                databaseName = databaseName ?? b.Database;
                b.Database = "postgres";
                using (var c = db.NewConnection(b.ConnectionString))
                    if (c.ExecuteScalar<long>("SELECT COUNT(1) FROM pg_database WHERE datname = @databaseName", new { databaseName }) == 0)
                        c.Execute("CREATE DATABASE " + db.Q(databaseName));
            }
            else
            {
                var b = new MySqlConnector.MySqlConnectionStringBuilder(cs);
                databaseName = databaseName ?? b.Database;
                b.Database = "";
                using (var c = db.NewConnection(b.ConnectionString)) c.Execute("CREATE DATABASE IF NOT EXISTS " + db.Q(databaseName));
            }
            return true;
        }

        public bool RenameColumn(string tableName, string oldColumnName, string newColumnName)
        {
            db.Ado.ExecuteCommand($"ALTER TABLE {db.QTable(tableName)} RENAME COLUMN {db.Q(oldColumnName)} TO {db.Q(newColumnName)}");
            return true;
        }

        public bool UpdateColumn(string tableName, DbColumnInfo column)
        {
            var type = CodeFirstProvider.SqlType(db, column.DataType, column.Length, column.DecimalDigits);
            db.Ado.ExecuteCommand(db.IsPg
                ? $"ALTER TABLE {db.QTable(tableName)} ALTER COLUMN {db.Q(column.DbColumnName)} TYPE {type}"
                : $"ALTER TABLE {db.QTable(tableName)} MODIFY COLUMN {db.Q(column.DbColumnName)} {type} {(column.IsNullable ? "NULL" : "NOT NULL")}");
            return true;
        }
    }

    /// <summary>Creates entity tables, or adds the columns a table lacks.</summary>
    public class CodeFirstProvider
    {
        readonly SqlSugarClient db;
        int stringLength = 255;
        internal CodeFirstProvider(SqlSugarClient db) { this.db = db; }

        public CodeFirstProvider SetStringDefaultLength(int length) { stringLength = length; return this; }
        public void InitTables<T>() => InitTables(typeof(T));
        public void InitTables(params Type[] entityTypes)
        {
            foreach (var t in entityTypes)
            {
                var e = db.Entity(t);
                var columns = e.Columns.Where(c => !c.IsIgnore).ToList();
                var table = db.QTable(e.DbTableName);
                if (!db.DbMaintenance.IsAnyTable(e.DbTableName))
                {
                    var keys = columns.Where(c => c.IsPrimarykey).Select(c => db.Q(c.DbColumnName)).ToList();
                    var defs = columns.Select(Definition).Concat(keys.Count > 0 ? new[] { "PRIMARY KEY (" + string.Join(", ", keys) + ")" } : new string[0]);
                    db.Ado.ExecuteCommand($"CREATE TABLE {table} ({string.Join(", ", defs)})");
                    continue;
                }
                var existing = db.DbMaintenance.GetColumnInfosByTableName(e.DbTableName).Select(c => c.DbColumnName.ToLowerInvariant()).ToList();
                foreach (var c in columns.Where(c => !existing.Contains(c.DbColumnName.ToLowerInvariant())))
                    db.Ado.ExecuteCommand($"ALTER TABLE {table} ADD {Definition(c)}");
            }
        }

        string Definition(EntityColumnInfo c)
        {
            var p = c.PropertyInfo.PropertyType;
            var u = Nullable.GetUnderlyingType(p) ?? p;
            string type;
            if (!string.IsNullOrEmpty(c.DataType)) type = SqlType(db, c.DataType, c.Length, c.DecimalDigits);
            else if (u == typeof(string)) type = $"varchar({(c.Length > 0 ? c.Length : stringLength)})";
            else if (u == typeof(decimal)) type = $"decimal({(c.Length > 0 ? c.Length : 18)},{(c.Length > 0 ? c.DecimalDigits : 4)})";
            else type = ClrType(u);
            if (c.IsIdentity) type = db.IsPg ? (u == typeof(long) ? "bigserial" : "serial") : type + " AUTO_INCREMENT";
            var nullable = !c.IsPrimarykey && (c.IsNullable || !p.IsValueType || u != p);
            return $"{db.Q(c.DbColumnName)} {type} {(nullable ? "NULL" : "NOT NULL")}";
        }

        string ClrType(Type u)
        {
            var pg = db.IsPg;
            if (u == typeof(int) || u.IsEnum) return pg ? "integer" : "int";
            if (u == typeof(long)) return "bigint";
            if (u == typeof(short) || u == typeof(byte)) return "smallint";
            if (u == typeof(bool)) return pg ? "boolean" : "tinyint(1)";
            if (u == typeof(double)) return pg ? "double precision" : "double";
            if (u == typeof(float)) return pg ? "real" : "float";
            if (u == typeof(DateTime)) return pg ? "timestamp" : "datetime";
            if (u == typeof(TimeSpan)) return "time";
            if (u == typeof(Guid)) return pg ? "uuid" : "char(36)";
            if (u == typeof(byte[])) return pg ? "bytea" : "longblob";
            return pg ? "text" : "longtext";
        }

        /// <summary>A database type from a name or a comma list of names (the first this database knows), with its size.</summary>
        internal static string SqlType(SqlSugarClient db, string names, int length, int digits)
        {
            var unknown = db.IsPg ? new[] { "varcharmax", "nvarchar(max)", "varchar(max)", "ntext", "clob", "longtext", "datetime2" } : new[] { "varcharmax", "nvarchar(max)", "varchar(max)", "ntext", "clob", "datetime2" };
            var name = names.Split(',').Select(n => n.Trim()).FirstOrDefault(n => !unknown.Contains(n.ToLowerInvariant())) ?? "text";
            if (db.IsPg) name = name == "nvarchar" ? "varchar" : name == "datetime" ? "timestamp" : name;
            if (name.Contains("(")) return name;
            var lower = name.ToLowerInvariant();
            if ((lower.EndsWith("char") || lower == "varchar2" || lower == "nvarchar2") && length > 0) return $"{name}({length})";
            if ((lower == "decimal" || lower == "numeric") && length > 0) return $"{name}({length},{digits})";
            return name;
        }
    }

    public class UtilitiesProvider
    {
        /// <summary>Runs action on consecutive pages of pageSize items.</summary>
        public async Task PageEachAsync<T>(IEnumerable<T> list, int pageSize, Func<List<T>, Task> action)
        {
            var all = list.ToList();
            for (var i = 0; i < all.Count; i += pageSize) await action(all.Skip(i).Take(pageSize).ToList());
        }
    }

    /// <summary>Bulk writes, done here as batched INSERT/UPDATE statements.</summary>
    public class FastestProvider<T> where T : class, new()
    {
        readonly SqlSugarClient db;
        internal FastestProvider(SqlSugarClient db) { this.db = db; }
        /// <summary>
        /// Each runs synchronously and returns a finished task, unlike SqlSugar's Fastest, whose
        /// bulk methods are asynchronous.
        /// </summary>
        public Task<int> BulkCopyAsync(List<T> entities) => Task.FromResult(db.Insertable(entities).ExecuteCommand());
        public Task<int> BulkUpdateAsync(List<T> entities) => Task.FromResult(db.Updateable(entities).ExecuteCommand());
    }

    /// <summary>Run-time entity classes need Reflection.Emit, which netstandard2.0 lacks: nothing in this project builds one.</summary>
    public class DynamicBuilder
    {
        /// <summary>
        /// Both ignore their arguments and return this, so nothing is recorded for BuilderType;
        /// SqlSugar keeps the class, table and column settings to emit a type.
        /// </summary>
        public DynamicBuilder CreateClass(string entityName, SugarTable table) => this;
        public DynamicBuilder CreateProperty(string propertyName, Type propertyType, SugarColumn column) => this;
        public Type BuilderType() => throw new NotSupportedException("The SqlSugar stand-in does not build classes at run time");
    }
}
