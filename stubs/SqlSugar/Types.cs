// Stand-in for the unserved SqlSugar package: settings, attributes, parameters and info types its callers use.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace SqlSugar
{
    public enum DbType { MySql, SqlServer, Sqlite, Oracle, PostgreSQL, Dm, Kdbndp, Oscar, OpenGauss, QuestDB, HG, ClickHouse, GBase, Odbc, TDengine, OceanBase, Tidb }
    public enum InitKeyType { Attribute }
    public enum OrderByType { Asc, Desc }
    public enum DiffType { insert, update, delete }
    /// <summary>
    /// Only OneToMany exists in this stub. SqlSugar also has OneToOne, ManyToOne and ManyToMany.
    /// </summary>
    public enum NavigateType { OneToMany }

    [AttributeUsage(AttributeTargets.Class)]
    public class SugarTable : Attribute
    {
        public SugarTable() { }
        public SugarTable(string tableName) { TableName = tableName; }
        public string TableName { get; set; }
        public string TableDescription { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumn : Attribute
    {
        public string ColumnName { get; set; }
        public bool IsPrimaryKey { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsIgnore { get; set; }
        public bool IsNullable { get; set; }
        public bool IsJson { get; set; }
        public string ColumnDescription { get; set; }
        public string ColumnDataType { get; set; }
        public int Length { get; set; }
        public int DecimalDigits { get; set; }
    }

    /// <summary>Navigation property: children are saved by InsertNav with NavigateName set to the parent's key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class Navigate : Attribute
    {
        public Navigate(NavigateType navigateType, string name) { NavigateType = navigateType; Name = name; }
        public NavigateType NavigateType { get; }
        public string Name { get; }
    }

    public class SugarParameter
    {
        public SugarParameter(string name, object value) { ParameterName = name; Value = value; }
        public SugarParameter(string name, object value, System.Data.DbType type) : this(name, value) { DbType = type; }
        public string ParameterName { get; set; }
        public object Value { get; set; }
        public System.Data.DbType? DbType { get; set; }
        public System.Data.ParameterDirection Direction { get; set; } = System.Data.ParameterDirection.Input;
        public int Size { get; set; }
    }

    /// <summary>An out value for async paging calls: <c>RefAsync&lt;int&gt; total = 0;</c> then read it after the await.</summary>
    public class RefAsync<T>
    {
        public RefAsync(T value) { Value = value; }
        public T Value { get; set; }
        public static implicit operator RefAsync<T>(T value) => new RefAsync<T>(value);
        public static implicit operator T(RefAsync<T> r) => r.Value;
        public override string ToString() => Value?.ToString();
    }

    public class ConnectionConfig
    {
        public object ConfigId { get; set; }
        public string ConnectionString { get; set; }
        public DbType DbType { get; set; }
        public bool IsAutoCloseConnection { get; set; }
        public InitKeyType InitKeyType { get; set; }
        public ConfigureExternalServices ConfigureExternalServices { get; set; }
        public ConnMoreSettings MoreSettings { get; set; }
        public List<SlaveConnectionConfig> SlaveConnectionConfigs { get; set; }
    }

    public class SlaveConnectionConfig
    {
        public string ConnectionString { get; set; }
        public int HitRate { get; set; } = 1;
    }

    public class ConnMoreSettings
    {
        public bool PgSqlIsAutoToLower { get; set; } = true;
        public bool PgSqlIsAutoToLowerCodeFirst { get; set; } = true;
    }

    /// <summary>Hooks that change the table (EntityNameService) and column (EntityService) mapping of entity classes.</summary>
    public class ConfigureExternalServices
    {
        public Action<PropertyInfo, EntityColumnInfo> EntityService { get; set; }
        public Action<Type, EntityInfo> EntityNameService { get; set; }
    }

    public class EntityInfo
    {
        public string EntityName { get; set; }
        public string DbTableName { get; set; }
        public string TableDescription { get; set; }
        public Type Type { get; set; }
        public List<EntityColumnInfo> Columns { get; set; } = new List<EntityColumnInfo>();
    }

    public class EntityColumnInfo
    {
        public PropertyInfo PropertyInfo { get; set; }
        public string PropertyName { get; set; }
        public string DbColumnName { get; set; }
        public string EntityName { get; set; }
        public string ColumnDescription { get; set; }
        public string DataType { get; set; }
        public int Length { get; set; }
        public int DecimalDigits { get; set; }
        public bool IsPrimarykey { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsIgnore { get; set; }
        public bool IsNullable { get; set; }
        public bool IsJson { get; set; }
    }

    public class DbTableInfo
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public class DbColumnInfo
    {
        public string TableName { get; set; }
        public string DbColumnName { get; set; }
        public string PropertyName { get; set; }
        public string DataType { get; set; }
        public string OracleDataType { get; set; }
        public int Length { get; set; }
        public int DecimalDigits { get; set; }
        public string ColumnDescription { get; set; }
        public string DefaultValue { get; set; }
        public bool IsNullable { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsPrimarykey { get; set; }
    }

    public class DiffLogColumnInfo
    {
        public string ColumnName { get; set; }
        public string ColumnDescription { get; set; }
        public object Value { get; set; }
        public bool IsPrimaryKey { get; set; }
    }

    public class DiffLogTableInfo
    {
        public string TableName { get; set; }
        public string TableDescription { get; set; }
        public List<DiffLogColumnInfo> Columns { get; set; }
    }

    public class DiffLogModel
    {
        public List<DiffLogTableInfo> BeforeData { get; set; }
        public List<DiffLogTableInfo> AfterData { get; set; }
        public TimeSpan? Time { get; set; }
        public DiffType DiffType { get; set; }
        public string Sql { get; set; }
    }

    /// <summary>Hooks run around every command: OnExecutingChangeSql may rewrite the SQL and its parameters.</summary>
    public class AopProvider
    {
        public Action<string, SugarParameter[]> OnLogExecuting { get; set; }
        public Func<string, SugarParameter[], KeyValuePair<string, SugarParameter[]>> OnExecutingChangeSql { get; set; }
        public Action<DiffLogModel> OnDiffLogEvent { get; set; }
    }
}
