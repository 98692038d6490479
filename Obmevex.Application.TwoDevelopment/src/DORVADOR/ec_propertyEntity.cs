/*
 * SqlSugar mappings for the property table and the property-group table. Fields marked IsIgnore
 * are not columns: SqlSugar skips them, and the business layer fills them after reading. Create
 * assigns a new GUID key with creation stamps, and Modify sets the given key with update stamps;
 * the save methods call Create before an insert and Modify before an update.
 */
using System;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 属性（项目分表 ec_property_序号）。PropertyType：00001 文本，00002 数字，00003 枚举（EnumData 为数据字典编号）
    /// </summary>
    [SugarTable("ec_property")]
    public class ec_propertyEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string PropertyID { get; set; }
        public string PropertyGID { get; set; }
        public string PropertyName { get; set; }
        public string PropertyNameEN { get; set; }
        public string PropertyType { get; set; }
        public string DefaultValue { get; set; }
        public string MeasuringUnitTypeID { get; set; }
        public string DefaultUnit { get; set; }
        public int? DecimalPoint { get; set; }
        public string EnumData { get; set; }
        public string CADBlockAlias { get; set; }
        /// <summary>1：基础属性组</summary>
        public int? BasicGroup { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        public string UpdateUserName { get; set; }
        /// <summary>
        /// These lookup names are filled from the group, unit and unit-type tables and are never
        /// part of an insert or update.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public string PropertyGroupName { get; set; }
        [SugarColumn(IsIgnore = true)] public string DefaultUnitName { get; set; }
        [SugarColumn(IsIgnore = true)] public string MeasuringUnitTypeName { get; set; }
        /// <summary>
        /// Set from the object-type link row in GetObjectLinkedProps.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public int? IsRequired { get; set; }

        /// <summary>
        /// Replaces any PropertyID already set with a new GUID; the user fields stay null when no
        /// login user is returned.
        /// </summary>
        public void Create()
        {
            this.PropertyID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
            this.CreateUserName = LoginUserInfo.Get()?.realName;
        }
        /// <summary>
        /// Sets only the key and the update stamps; the caller copies the creation fields from the
        /// stored row.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.PropertyID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
            this.UpdateUserName = LoginUserInfo.Get()?.realName;
        }
    }

    /// <summary>
    /// 属性组（项目分表 ec_propertyg_序号）
    /// </summary>
    [SugarTable("ec_propertyg")]
    public class ec_propertygEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string PropertyGID { get; set; }
        public string PropertyGroupName { get; set; }
        public string PropertyGroupNameEN { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }

        /// <summary>
        /// Works like the property Create, but the group table has no user-name column, so only the
        /// user id is stamped.
        /// </summary>
        public void Create()
        {
            this.PropertyGID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        public void Modify(string keyValue)
        {
            this.PropertyGID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }
}
