/*
 * Reads an entity type by reflection to give Repository its table name, mapped properties, column
 * names and primary key, so that generated SQL can bind Dapper parameters named after the
 * properties. Nothing is cached: each call re-reads the attributes, and Key calls Columns again.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using SqlSugar;

namespace Obmevex.DataBase.Repository
{
    /// <summary>
    /// 实体与表的对应：表名取 [Table] 或 [SugarTable]（无则类名），列名取 [Column] 或 [SugarColumn(ColumnName)]（无则属性名），
    /// 主键取 [Key] 或 [SugarColumn(IsPrimaryKey)] 的属性，无则第一个映射属性；[NotMapped]、[SugarColumn(IsIgnore)] 与非标量属性不映射
    /// </summary>
    internal static class EntityMap
    {
        public static string Table(Type type)
        {
            var table = type.GetCustomAttribute<TableAttribute>();
            var sugarTable = type.GetCustomAttribute<SugarTable>();
            // When both attributes are present, [Table] wins over [SugarTable].
            return table != null ? table.Name : sugarTable != null ? sugarTable.TableName : type.Name;
        }

        public static PropertyInfo[] Columns(Type type)
        {
            // Keeps public read-write, non-indexer scalar properties;
            // ClientV2AddPriceSave.AddPriceMains drops out here because a List is not scalar.
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(NotMappedAttribute), true) && p.GetCustomAttribute<SugarColumn>()?.IsIgnore != true && IsScalar(p.PropertyType))
                .ToArray();
        }

        public static string Column(PropertyInfo property)
        {
            var column = property.GetCustomAttribute<ColumnAttribute>();
            // A [Column] with no name has a null Name and falls through to [SugarColumn], then to
            // the property name.
            return column?.Name ?? property.GetCustomAttribute<SugarColumn>()?.ColumnName ?? property.Name;
        }

        public static PropertyInfo Key(Type type)
        {
            var columns = Columns(type);
            // Without a key attribute the first mapped property is used; a type with no mapped
            // property makes columns[0] throw IndexOutOfRangeException.
            return columns.FirstOrDefault(p => p.IsDefined(typeof(KeyAttribute), true) || p.GetCustomAttribute<SugarColumn>()?.IsPrimaryKey == true) ?? columns[0];
        }

        /// <summary>按主键的 WHERE 子句，参数名缺省为主键属性名</summary>
        public static string KeyWhere(Type type, string parameter = null)
        {
            var key = Key(type);
            // For ClientCustomerMain this gives WHERE CustomerId=@CustomerId, and with parameter
            // keyValue it gives WHERE CustomerId=@keyValue.
            return " WHERE " + Column(key) + "=@" + (parameter ?? key.Name);
        }

        private static bool IsScalar(Type type)
        {
            // Unwraps Nullable<T>, so int? and DateTime? count as scalar just like int and
            // DateTime.
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                || type == typeof(Guid) || type == typeof(byte[]) || type == typeof(TimeSpan) || type == typeof(DateTimeOffset);
        }
    }
}
