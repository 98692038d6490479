using System;
using System.Configuration;
using System.Linq;
using SqlSugar;

namespace Obmevex.DataBase.Sqlsugar
{
    /// <summary>
    /// 多库 SqlSugar：配置 connectionStrings 的每个条目一个连接，ConfigId 为条目的 name，
    /// 数据库类型由 providerName 定（MySql/MySqlConnector、Npgsql、SqlClient）；GetConnectionScope("连接名") 取该库
    /// </summary>
    public static class SqlSugarDb
    {
        public static SqlSugarScope Db = new SqlSugarScope(ConfigurationManager.ConnectionStrings.Cast<ConnectionStringSettings>()
            .Where(c => !string.IsNullOrEmpty(c.ProviderName) && !string.IsNullOrEmpty(c.ConnectionString))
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
