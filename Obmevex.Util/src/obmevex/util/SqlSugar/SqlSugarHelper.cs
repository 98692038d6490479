/*
 * Creates the single SqlSugarScope the application uses, on first access, from the BaseDb
 * connection string. The database type is chosen by matching substrings of the provider name.
 */
using SqlSugar;
using System;
using System.Configuration;

namespace Obmevex.Util.SqlSugar
{
    /// <summary>
    /// 业务库的 SqlSugar 客户端（进程共用一个；事务状态随各自的调用流）。
    /// 库由 Web.config 的连接串 BaseDb 选定：providerName 定库类型（认不出或没写时为 MySql）。
    /// </summary>
    public static partial class SqlSugarHelper
    {
        /// <summary>连接串名</summary>
        public const string ConnectionName = "BaseDb";

        /// <summary>
        /// Lazy delays reading the config until Db is first used and builds the scope only once,
        /// even when threads race. If the factory throws, Lazy keeps that exception and throws it
        /// again on later accesses.
        /// </summary>
        private static readonly Lazy<SqlSugarScope> db = new Lazy<SqlSugarScope>(() => new SqlSugarScope(GetConnectionConfig()));

        public static SqlSugarScope Db { get { return db.Value; } }

        /// <summary>
        /// 按连接串 BaseDb 给出连接设置
        /// </summary>
        public static ConnectionConfig GetConnectionConfig()
        {
            var setting = ConfigurationManager.ConnectionStrings[ConnectionName];
            if (setting == null) throw new ConfigurationErrorsException("缺少数据库连接串 " + ConnectionName);
            return new ConnectionConfig
            {
                ConnectionString = setting.ConnectionString,
                DbType = GetDbType(setting.ProviderName),
                IsAutoCloseConnection = true,
                InitKeyType = InitKeyType.Attribute
            };
        }

        /// <summary>
        /// providerName 对应的库类型
        /// </summary>
        public static DbType GetDbType(string providerName)
        {
            string p = (providerName ?? "").ToLowerInvariant();
            // The checks run in this order and the first match wins. For example,
            // "MySql.Data.MySqlClient" contains "mysql" and becomes MySql before the "sqlclient"
            // test is reached.
            if (p.Contains("mysql")) return DbType.MySql;
            if (p.Contains("sqlclient") || p.Contains("sqlserver")) return DbType.SqlServer;
            if (p.Contains("npgsql") || p.Contains("postgre")) return DbType.PostgreSQL;
            if (p.Contains("sqlite")) return DbType.Sqlite;
            if (p.Contains("oracle")) return DbType.Oracle;
            return DbType.MySql;
        }
    }
}
