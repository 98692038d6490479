/*
 * Stateless helpers that adapt database access to whichever SqlSugar database kind is configured.
 * They map configuration names to SqlSugar.DbType. They map column type names to C# type names and
 * back, and quote identifiers or rewrite [name] markers in SQL for the target dialect. They also
 * build connection strings and strip a PgSqlIsAutoToLower option from a connection string. Other
 * helpers pass SQL fragments through keyword filters, load an IDataReader into a DataTable, and
 * turn parameter objects into dictionaries. The flag returned by GetPgSqlIsAutoToLower has the
 * same meaning as the pgSqlIsAutoToLower parameter of the two name-translation methods, which
 * lower-case names for PostgreSQL and OpenGauss only when it is true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;
using System;
using obmevex.util;

namespace obmevex.database
{
    public class DBCommonHelper
    {

        /// <summary>
        /// Matching is exact and case-sensitive, so "mysql" or "sqlserver" do not match their
        /// cases. Configuration uses "Dameng" where SqlSugar uses Dm.
        /// </summary>
        public static SqlSugar.DbType GetDbType(string dbtype)
        {
            switch (dbtype)
            {
                case "SqlServer":
                    return SqlSugar.DbType.SqlServer;
                case "Oracle":
                    return SqlSugar.DbType.Oracle;
                case "MySql":
                    return SqlSugar.DbType.MySql;
                case "HG":
                    return SqlSugar.DbType.HG;
                case "OpenGauss":
                    return SqlSugar.DbType.OpenGauss;
                case "PostgreSQL":
                    return SqlSugar.DbType.PostgreSQL;
                case "Dameng":
                    return SqlSugar.DbType.Dm;
                case "Kdbndp":
                    return SqlSugar.DbType.Kdbndp;
                case "Sqlite":
                    return SqlSugar.DbType.Sqlite;
                case "Oscar":
                    return SqlSugar.DbType.Oscar;
                case "QuestDB":
                    return SqlSugar.DbType.QuestDB;

                case "Tidb":
                    return SqlSugar.DbType.Tidb;
                case "TDengine":
                    return SqlSugar.DbType.TDengine;
                case "OceanBase":
                    return SqlSugar.DbType.OceanBase;
                case "Odbc":
                    return SqlSugar.DbType.Odbc;
                case "ClickHouse":
                    return SqlSugar.DbType.ClickHouse;
                case "GBase":
                    return SqlSugar.DbType.GBase;
                // Any unknown name, or a null string, falls to the default and is treated as
                // MySQL.
                default:
                    return SqlSugar.DbType.MySql;
            }
        }


        /// <summary>
        /// 转换DATATABLE函数
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public static System.Data.DataTable IDataReaderToDataTable(System.Data.IDataReader reader)
        {
            // The using block disposes the reader even when reading throws partway through.
            using (reader)
            {
                System.Data.DataTable tb = new System.Data.DataTable("Table");
                //此处构建表格框架，类型和名称
                int fieldCount = reader.FieldCount;
                for (int i = 0; i < fieldCount; i++)
                {
                    // Names are lower-cased. Two result columns that differ only in case, such as
                    // "Id" and "ID", give one name, so Add throws DuplicateNameException. Column
                    // types come from the reader, so loaded values keep their provider types.
                    tb.Columns.Add(reader.GetName(i).ToLower(), reader.GetFieldType(i));
                }
                //interert all received data
                tb.BeginLoadData();
                // One buffer is reused for every row; LoadDataRow copies the values into a new
                // row, so overwriting the buffer on the next Read does not change earlier rows.
                object[] values = new object[fieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    // Passing true marks each row Unchanged. With no primary key defined on the
                    // table, each row is appended rather than merged.
                    tb.LoadDataRow(values, true);
                }
                reader.Close();
                reader.Dispose();
                // EndLoadData turns back on the notifications and constraint checks that
                // BeginLoadData suspended during the load.
                tb.EndLoadData();
                return tb;
            }
        }


        /// <summary>
        /// datatable 列名小写
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static System.Data.DataTable DtColToLow(System.Data.DataTable dt)
        {
            // Columns are renamed in place, and the same DataTable instance is returned, not a
            // copy.
            foreach (DataColumn dc in dt.Columns)
            {
                dc.ColumnName = dc.ColumnName.ToLower();
            }
            return dt;
        }

        /// <summary>
        /// 是否是匿名类型
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool CheckIfAnonymousType(Type type)
        {
            if (type == null)
                throw new ArgumentNullException("type");
            // All the checks must hold: the compiler-generated attribute declared on the type
            // itself, a generic type, and a name starting with "<>" and containing
            // "AnonymousType".
            return Attribute.IsDefined(type, typeof(CompilerGeneratedAttribute), false)
                   && type.IsGenericType && type.Name.Contains("AnonymousType")
                   && type.Name.StartsWith("<>")
                   && (type.Attributes & System.Reflection.TypeAttributes.AnsiClass) == 0;
        }


        public static object ConvertToDic(object param)
        {
            // Dapper's DynamicParameters carry their values in no property, so their names and
            // values are read out. Other non-anonymous objects are converted to a dictionary.
            // Anonymous objects and null are returned as they are.
            if (param is Dapper.DynamicParameters dp)
            {
                // Each parameter name becomes a dictionary key, and its value is read through
                // Dapper's IParameterLookup indexer.
                return dp.ParameterNames.ToDictionary(n => n, n => ((Dapper.SqlMapper.IParameterLookup)dp)[n]);
            }
            if (param != null && !CheckIfAnonymousType(param.GetType()))
            {
                // The object is converted through the ToObject extension to a dictionary keyed by
                // member name.
                return param.ToObject<Dictionary<string, object>>();
            }
            else
            {
                return param;
            }
        }

        /// <summary>
        /// 获取字段类型
        /// </summary>
        /// <param name="dbtype"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public static string GetCsType(SqlSugar.DbType dbtype,string dbType)
        {
            // Type names are compared after ToLower, so "NVARCHAR" maps to "string". A null name
            // throws NullReferenceException. Unlisted names keep the "string" default. Only the
            // exact text "number(8,2)" is listed, so "number(10,2)" becomes "string".
            var csType = "string";
            switch (dbType.ToLower())
            {
                case "varchar":
                case "varchar2":
                case "char":
                case "nchar":
                case "nvarchar":
                case "nvarchar2":
                    csType = "string";
                    break;
                case "text":
                case "ntext":
                case "longtext":
                case "clob":
                case "nclog":
                    // "text" is not a C# type. It is the marker that the three-argument GetDbType
                    // checks to choose a long-text column type.
                    csType = "text";
                    break;
                case "int":
                case "int2":
                case "int4":
                case "int8":
                case "int32":
                case "integer":
                case "mediumint":
                case "year":
                    csType = "int";
                    break;
                case "bigint":
                    csType = "long";
                    break;
                case "smallint":
                    csType = "short";
                    break;
                case "bit":
                    csType = "bool";
                    break;
                case "tinyint":
                    csType = "byte";
                    break;
                case "float4":
                case "float8":
                case "interval":
                case "decimal":
                case "numeric":
                case "number":
                case "number(8,2)":
                case "money":
                case "smallmoney":
                    csType = "decimal";
                    break;
                case "real":
                case "double":
                    // The mapping depends on the database. Under MySQL, "real" and "double" give
                    // "double", while under any other kind, such as SQL Server, they give "float".
                    csType = dbtype == SqlSugar.DbType.MySql ? "double" : "float";
                    break;
                case "float":
                    // This is the reverse of the case above. "float" stays "float" under MySQL and
                    // becomes "double" elsewhere.
                    csType = dbtype == SqlSugar.DbType.MySql ? "float" : "double";
                    break;
                case "date":
                case "datetime":
                case "datetime2":
                case "smalldatetime":
                    csType = "DateTime";
                    break;
                case "datetimeoffset":
                    csType = "DateTimeOffset";
                    break;
                case "time":
                    csType = "TimeSpan";
                    break;
                case "timestamp":
                    // Under MySQL or PostgreSQL, timestamp is a date-time value. For every other
                    // kind it is mapped to a byte array.
                    if (dbtype == SqlSugar.DbType.MySql||dbtype==SqlSugar.DbType.PostgreSQL)
                    {
                        csType = "DateTime";
                    }
                    else
                    {
                        csType = "byte[]";
                    }
                    break;
                case "binary":
                case "varbinary":
                case "image":
                case "tinyblob":
                case "blob":
                case "mediumblob":
                case "longblob":
                    csType = "byte[]";
                    break;
                case "uniqueidentifier":
                    csType = "Guid";
                    break;
                case "variant":
                    csType = "Object";
                    break;
                case "set":
                case "enum":
                    csType = "Enum";
                    break;
                case "point":
                case "linestring":
                case "polygon":
                case "geometry":
                case "multipoint":
                case "multilinestring":
                case "multipolygon":
                case "geometrycollection":
                    csType = "Geometry";
                    break;
                default:
                    break;
            }
            return csType;
        }

        /// <summary>
        /// 获取类型名称
        /// </summary>
        /// <param name="dbtype"></param>
        /// <param name="dbType"></param>
        /// <param name="csType"></param>
        /// <returns></returns>
        public static string GetDbType(SqlSugar.DbType dbtype, string dbType, string csType)
        {
            // Long-text columns need their own type name. Examples: (Oracle, "longtext", "text")
            // gives "clob", (MySql, "", "text") gives "text", and (MySql, "mediumtext", "text")
            // keeps "mediumtext".
            if (csType == "text")
            {
                if (SqlSugar.DbType.Oracle == dbtype)
                {
                    return "clob";
                }
                else
                {
                    if (!string.IsNullOrEmpty(dbType))
                    {
                        return dbType;
                    }
                    else
                    {
                        return "text";
                    }
                }
            }
            else
            {
                // For any non-text C# type the given name is passed through. A null or empty name
                // gives an empty string, e.g. (MySql, null, "int") gives "".
                if (!string.IsNullOrEmpty(dbType))
                {
                    return dbType;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 过滤SQL（Sidx）
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string SqlFiltersToSidx(string source)
        {
            // The null-conditional lets a null input come back as null. After SqlFilters, every
            // double quote is removed, so "\"F_Name\" desc" becomes "F_Name desc".
            source = SqlFilters(source)?.Replace("\"", "");
            return source;
        }

        /// <summary>
        /// 过滤SQL
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string SqlFilters(string source)
        {
            // Null and empty strings are returned unchanged, so the Regex calls never receive
            // null.
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }
            // The replacements run in this order and ignore case. "+" becomes a space, and each
            // "(" is padded with spaces before the keyword passes. A padded "(" lets a keyword
            // that directly follows it be caught: "(select x" becomes " ( select x" and then "
            // (x".
            source = Regex.Replace(source, "/add ", " ", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "\\+", " ", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "\\(", " ( ", RegexOptions.IgnoreCase);
            // A keyword is removed only with one space on each side, and both spaces go with it.
            // For example, "a select b" becomes "ab", while "select" at the very start of the
            // string or next to a tab is left alone.
            source = Regex.Replace(source, " select ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " insert ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " update ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " delete ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " drop ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " truncate ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " declare ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " xp_cmdshell ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " net user ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " exec ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " execute ", "", RegexOptions.IgnoreCase);
            // The patterns "xp_", "sp_" and "0x" are split with a space rather than removed, so
            // "0x1F" becomes "0 x1F" and "SP_who" becomes "S p_who". The match ignores case, but
            // the replacement text is fixed lower-case after the first letter.
            source = Regex.Replace(source, "xp_", "x p_", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "sp_", "s p_", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "0x", "0 x", RegexOptions.IgnoreCase);
            return source;
        }

        /// <summary>
        /// This differs from SqlFilters in two ways. " select " is not removed, and "(" gains a
        /// space only after it. For example, "(select x" becomes "( select x" and the keyword
        /// stays.
        /// </summary>
        public static string SqlFilters2(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }
            source = Regex.Replace(source, "/add ", " ", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "\\+", " ", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "\\(", "( ", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " insert ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " update ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " delete ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " drop ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " truncate ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " declare ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " xp_cmdshell ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " net user ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " exec ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, " execute ", "", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "xp_", "x p_", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "sp_", "s p_", RegexOptions.IgnoreCase);
            source = Regex.Replace(source, "0x", "0 x", RegexOptions.IgnoreCase);
            return source;
        }

        /// <summary>
        /// 转换字段名称
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public static string GetTranslationColumnName(string name, SqlSugar.DbType dbType,bool pgSqlIsAutoToLower)
        {
            // The name is wrapped in the dialect's identifier quotes. Examples: ("userId", MySql)
            // gives "`userId`", and ("userId", SqlServer) gives "[userId]".
            var prefix = string.Empty;
            var suffix = string.Empty;
            switch (dbType)
            {
                case SqlSugar.DbType.MySql:
                case SqlSugar.DbType.Sqlite:
                case SqlSugar.DbType.OceanBase:
                case SqlSugar.DbType.Tidb:
                    {
                        prefix = "`"; suffix = "`";
                    }
                    break;
                case SqlSugar.DbType.SqlServer:
                    {
                        prefix = "["; suffix = "]";
                    }
                    break;
                case SqlSugar.DbType.Oracle:
                case SqlSugar.DbType.Dm:
                case SqlSugar.DbType.Kdbndp:
                    {
                        prefix = "\""; suffix = "\"";
                        // Oracle, Dm and Kdbndp fold quoted names to upper case, so ("userId",
                        // Oracle) gives "\"USERID\"". A null name throws here.
                        name = name.ToUpper();
                    }
                    break;
                case SqlSugar.DbType.PostgreSQL:
                case SqlSugar.DbType.OpenGauss:
                    {
                        // Names are lower-cased only when the flag is true. With false, the
                        // original case is kept inside the double quotes, e.g. "\"userId\"".
                        if (pgSqlIsAutoToLower)
                        {
                            name = name.ToLower();
                        }
                        prefix = "\""; suffix = "\"";
                    }
                    break;
                case SqlSugar.DbType.Oscar:
                case SqlSugar.DbType.QuestDB:
                case SqlSugar.DbType.HG:
                case SqlSugar.DbType.ClickHouse:
                    {
                        prefix = "\""; suffix = "\"";
                    }
                    break;
                case SqlSugar.DbType.GBase:
                    {
                        // GBase, Odbc, TDengine and any other kind leave prefix and suffix empty,
                        // so the name is returned bare.
                        break;
                    }
                case SqlSugar.DbType.Odbc:
                    {
                        break;
                    }
                case SqlSugar.DbType.TDengine:
                    {
                        break;
                    }
                default:
                    break;
            }
            return prefix + name + suffix;
        }

        /// <summary>
        /// 转换SQL中字段名称
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public static string GetTranslationColumnNameBySql(string sql, SqlSugar.DbType dbType, bool pgSqlIsAutoToLower)
        {
            // The method exits early when there are no brackets. Such SQL also skips the case
            // folding and the PostgreSQL placeholder rewriting below.
            if (sql.IndexOf("[") == -1 || sql.IndexOf("]") == -1)
            {
                return sql;
            }
            // Only bracketed runs of word characters are matched for case changes. "[user name]"
            // contains a space, so its case is untouched, though its brackets are still replaced
            // at the end.
            Regex rname = new Regex(@"\[(\w+)\]");
            var prefix = string.Empty;
            var suffix = string.Empty;
            switch (dbType)
            {
                case SqlSugar.DbType.MySql:
                case SqlSugar.DbType.Sqlite:
                case SqlSugar.DbType.OceanBase:
                case SqlSugar.DbType.Tidb:
                    {
                        prefix = "`"; suffix = "`";
                    }
                    break;
                case SqlSugar.DbType.SqlServer:
                    {
                        prefix = "["; suffix = "]";
                    }
                    break;
                case SqlSugar.DbType.Oracle:
                case SqlSugar.DbType.Dm:
                case SqlSugar.DbType.Kdbndp:
                    {
                        // The whole match, brackets included, is upper-cased. Brackets have no
                        // case, so only the name changes: "[F_Id]" becomes "[F_ID]".
                        sql = rname.Replace(sql, delegate(Match match)
                        {
                            return match.Value.ToUpper();
                        });
                        prefix = "\""; suffix = "\"";
                    }
                    break;
                case SqlSugar.DbType.PostgreSQL:
                case SqlSugar.DbType.OpenGauss:
                    {
                        if (pgSqlIsAutoToLower)
                        {
                            sql = rname.Replace(sql, delegate (Match match)
                            {
                                return match.Value.ToLower();
                            });
                        }
                        // For PostgreSQL and OpenGauss, these lower-case brace placeholders are
                        // changed to their upper-case forms. Braces are not touched by the bracket
                        // replacement below.
                        sql = sql.Replace("{obmevex_sassid}", "{OBMEVEX_SASSID}");
                        sql = sql.Replace("{obmevex_sassid_nott}", "{OBMEVEX_SASSID_NOTT}");
                        sql = sql.Replace("{obmevex_sassid_nota}", "{OBMEVEX_SASSID_NOTA}");
                        prefix = "\""; suffix = "\"";
                    }
                    break;
                case SqlSugar.DbType.Oscar:
                case SqlSugar.DbType.QuestDB:
                case SqlSugar.DbType.HG:
                case SqlSugar.DbType.ClickHouse:
                    {
                        prefix = "\""; suffix = "\"";
                    }
                    break;
                case SqlSugar.DbType.GBase:
                    {
                        break;
                    }
                case SqlSugar.DbType.Odbc:
                    {
                        break;
                    }
                case SqlSugar.DbType.TDengine:
                    {
                        break;
                    }
                default:
                    break;
            }
            // SQL Server keeps its brackets, so SQL comes back unchanged for it apart from the
            // early return above.
            if (prefix == "[")
            {
                return sql;
            }
            // Every "[" and "]" character is replaced, not only those matched by the regex. For
            // example, MySql turns "select [F_Id] from [t]" into "select `F_Id` from `t`". With an
            // empty prefix (GBase, Odbc, TDengine and unknown kinds), the brackets are simply
            // removed.
            sql = sql.Replace("[", prefix).Replace("]", suffix);
            return sql;
        }

        /// <summary>
        /// 拼接连接字符串
        /// </summary>
        /// <param name="dbType">数据库类型</param>
        /// <param name="server">地址</param>
        /// <param name="port">端口</param>
        /// <param name="userId">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="dataBase">数据库名称</param>
        /// <returns></returns>
        public static string SpliceConnection(string dbType, string server, string port, string userId, string password, string dataBase)
        {
            // The configuration names are matched exactly. Values are concatenated as given, so
            // ("SqlServer", "h", "1433", "u", "p", "db") gives
            // "server=h,1433;uid=u;pwd=p;database=db". SQL Server puts the port after a comma in
            // the server part.
            switch (dbType)
            {
                case "SqlServer":
                    return "server=" + server + "," + port + ";uid=" + userId + ";pwd=" + password + ";database=" + dataBase;
                case "Oracle":
                    return "Data Source=" + server + ":" + port + "/" + dataBase + ";User ID=" + userId + ";Password=" + password + ";";
                case "MySql":
                case "Tidb":
                case "OceanBase":
                    return "server=" + server + ";Port=" + port + ";Database=" + dataBase + ";Uid=" + userId + ";Pwd=" + password + ";SslMode=none;";
                case "HG":
                    return "PORT=" + port + ";DATABASE=" + dataBase + ";HOST=" + server + ";PASSWORD=" + password + ";USER ID=" + userId;
                case "OpenGauss":
                    return "PORT=" + port + ";DATABASE=" + dataBase + ";HOST=" + server + ";PASSWORD=" + password + ";USER ID=" + userId + ";No Reset On Close=true";
                case "PostgreSQL":
                    return "PORT=" + port + ";DATABASE=" + dataBase + ";HOST=" + server + ";PASSWORD=" + password + ";USER ID=" + userId;
                case "Dameng":
                    return "Server=" + server + ";port=" + port + ";User Id=" + userId + "; PWD=" + password + ";DATABASE=" + dataBase;
                case "Kdbndp":
                    return "Server=" + server + ";Port=" + port + ";UID=" + userId + ";PWD=" + password + ";database=" + dataBase;
                case "Oscar":
                    return "PORT=" + port + ";DATABASE=" + dataBase + ";HOST=" + server + ";PASSWORD=" + password + ";USER ID=" + userId + ";";
                case "QuestDB":
                    return "host=" + server + ";port=" + port + ";username=" + userId + ";password=" + password + ";database=" + dataBase + ";ServerCompatibilityMode=NoTypeLoading;";
                case "GBase":
                    // The GBase string fixes the ODBC driver name, Server=gbase01 and the
                    // zh_CN.utf8 locales. The port is passed as the Service value.
                    return "Driver={GBase ODBC DRIVER (64-Bit)};Host=" + server + ";Service=" + port +";Server=gbase01;Database=" + dataBase + ";Protocol=onsoctcp;Uid=" + userId + ";Pwd=" + password + ";Db_locale=zh_CN.utf8;Client_locale=zh_CN.utf8";
                case "TDengine":
                    return "Host=" + server + ";Port=" + port + ";Username=" + userId + ";Password=" + password + ";Database=" + dataBase;
                case "ClickHouse":
                    return "Database=" + dataBase + ";Username=" + userId + ";Password=" + password + ";Host=" + server + ";Port=" + port + ";Compression=False;UseSession=False;Timeout=120;";

                default:
                    // Unlisted names, including "Sqlite" and "Odbc", get the MySQL-style string.
                    // This matches the MySQL default of the string-to-DbType mapping.
                    return "server=" + server + ";Port=" + port + ";Database=" + dataBase + ";Uid=" + userId + ";Pwd=" + password + ";SslMode=none;";
            }
        }

        public static (bool, string) GetPgSqlIsAutoToLower(string connString)
        {
            // The flag defaults to true, so a null or empty string, or one without the option,
            // returns (true, connString) unchanged.
            var pgSqlIsAutoToLower = true;
            var connStr = connString;
            if (!string.IsNullOrEmpty(connString))
            {
                // Detection runs on a lower-cased copy, so the option name matches in any case.
                if (Regex.IsMatch(connString.ToLower(), "pgsqlisautotolower="))
                {
                    // The value is read as word characters after "=". Only "false", in any case,
                    // disables the flag. An empty value or any other text such as "0" leaves it
                    // true.
                    var value = Regex.Match(connString.ToLower(), @"pgsqlisautotolower\=(\w+)").Groups[1].Value;
                    if (value.ToLower() == "false")
                    {
                        pgSqlIsAutoToLower = false;
                    }
                    // The option and its value are removed, with a following ";" if present. For
                    // example, "HOST=x;PgSqlIsAutoToLower=false" gives (false, "HOST=x;"), and
                    // settings placed after the option are kept.
                    connStr = Regex.Replace(connStr, @"pgsqlisautotolower\=[^;]*;?", "", RegexOptions.IgnoreCase);
                }
            }
            return (pgSqlIsAutoToLower, connStr);
        }

        /// <summary>
        /// sql预处理
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public static string SqlFormat(string sql, SqlSugar.DbType dbType)
        {
            // For Dm, every "@" in the text becomes ":", so "where id=@id" becomes "where id=:id".
            // Other kinds get the SQL back unchanged.
            if (dbType == SqlSugar.DbType.Dm)
            {
                return sql.Replace("@", ":");
            }
            return sql;
        }
    }
}
