/*
 * Creates one SqlSugarScope for the process when the class is first used, with one connection
 * config for each usable connectionStrings entry.
 */
using System;
using System.Configuration;
using System.Linq;
using SqlSugar;

namespace Obmevex.DataBase.Sqlsugar
{
    /// <summary>
    /// 多库 SqlSugar：配置 connectionStrings 的每个条目（machine.config 的 LocalSqlServer 除外）一个连接，ConfigId 为条目的 name，
    /// 数据库类型由 providerName 定（MySql/MySqlConnector、Npgsql、SqlClient）；GetConnectionScope("连接名") 取该库。
    /// 主连接（BeginTran 等直接在 Db 上的操作）为写库 WSDataLink
    /// </summary>
    public static class SqlSugarDb
    {
        /// <summary>
        /// Entries without a provider or a connection string are skipped. OrderBy puts WSDataLink
        /// first, as the scope's default connection, and because it is stable it keeps the rest in
        /// config order. Provider names are tested for MySql before Npgsql, and anything else is
        /// SQL Server. IsAutoCloseConnection closes the connection after each operation, and
        /// InitKeyType.Attribute takes keys from the model attributes.
        /// </summary>
        public static SqlSugarScope Db = new SqlSugarScope(ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>()
            .Where(c => c.Name != "LocalSqlServer" && !string.IsNullOrEmpty(c.ProviderName) && !string.IsNullOrEmpty(c.ConnectionString))
            .OrderBy(c => c.Name == "WSDataLink" ? 0 : 1)
            .Select(c => new ConnectionConfig
            {
                ConfigId = c.Name,
                ConnectionString = c.ConnectionString,
                DbType = c.ProviderName.IndexOf("MySql", StringComparison.OrdinalIgnoreCase) >= 0 ? DbType.MySql
                    : c.ProviderName.IndexOf("Npgsql", StringComparison.OrdinalIgnoreCase) >= 0 ? DbType.PostgreSQL : DbType.SqlServer,
                IsAutoCloseConnection = true,
                InitKeyType = InitKeyType.Attribute
            }).ToList());
    }
}
