/*
 * Defines two SqlSugar-mapped records: an object type, and the link rows that attach properties to
 * it. Create and Modify set the key, the time and the current user's id and name. These stamps are
 * set only when a caller invokes them before an insert or update. Create always makes a fresh GUID
 * key, while Modify keeps the key it is given. Columns marked IsIgnore are never written, and they
 * carry property details, tags and lookups in memory alongside the row.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 对象类型（项目分表 ec_objecttype_序号），UpObjectTypeID 成树；FullPath 为自根起的主键路径
    /// </summary>
    [SugarTable("ec_objecttype")]
    public class ec_objecttypeEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ObjectTypeID { get; set; }
        public string UpObjectTypeID { get; set; }
        public string ObjectTypeName { get; set; }
        public string ObjectTypeNameEN { get; set; }
        public string FullPath { get; set; }
        public string FullPathCN { get; set; }
        public string DefaultLayoutLibFileID { get; set; }
        /// <summary>1：位号按流水号自动编</summary>
        public int? IsSerialNumber { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        public string UpdateUserName { get; set; }
        /// <summary>
        /// Not mapped to a column: the property links of this type, held in memory only.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public List<ec_objecttypepEntity> props { get; set; }
        /// <summary>
        /// Not mapped: ec_enginedataEntity rows carried with the type in memory only.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public List<ec_enginedataEntity> tags { get; set; }
        /// <summary>
        /// Not mapped: a string-to-string map kept only in memory and never persisted.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public Dictionary<string, string> tagsListDropDown { get; set; }
        [SugarColumn(IsIgnore = true)]
        public string TagAutoBySerialNumber { get; set; }

        /// <summary>
        /// Prepares a new row. Any ObjectTypeID already present is replaced with a new GUID, and
        /// the creation time and user are stamped. The Update fields are left untouched.
        /// </summary>
        public void Create()
        {
            this.ObjectTypeID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            // LoginUserInfo.Get() is called once per field. When it yields null, both user fields
            // become null instead of throwing.
            this.CreateUserID = LoginUserInfo.Get()?.userId;
            this.CreateUserName = LoginUserInfo.Get()?.realName;
        }
        /// <summary>
        /// Prepares an update. The key is forced to keyValue so the update targets that row, and
        /// the update time and user are stamped. The creation fields keep whatever this instance
        /// already holds.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ObjectTypeID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
            this.UpdateUserName = LoginUserInfo.Get()?.realName;
        }
    }

    /// <summary>
    /// 对象类型的属性（项目分表 ec_objecttypep_序号）；属性本身的字段随查询从 ec_property 带出
    /// </summary>
    [SugarTable("ec_objecttypep")]
    public class ec_objecttypepEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ObjectTypePID { get; set; }
        public string ObjectTypeID { get; set; }
        public string PropertyID { get; set; }
        /// <summary>1：必填</summary>
        public int? IsRequired { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        /// <summary>
        /// From here on the unmapped fields hold the linked property's name, group, type, unit and
        /// enum details for display, and none of them is written to ec_objecttypep.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public string PropertyName { get; set; }
        [SugarColumn(IsIgnore = true)] public string PropertyNameEN { get; set; }
        [SugarColumn(IsIgnore = true)] public string PropertyGID { get; set; }
        [SugarColumn(IsIgnore = true)] public string PropertyGroupName { get; set; }
        [SugarColumn(IsIgnore = true)] public string PropertyType { get; set; }
        [SugarColumn(IsIgnore = true)] public string DefaultValue { get; set; }
        [SugarColumn(IsIgnore = true)] public string MeasuringUnitTypeID { get; set; }
        [SugarColumn(IsIgnore = true)] public string DefaultUnit { get; set; }
        [SugarColumn(IsIgnore = true)] public string DefaultUnitName { get; set; }
        [SugarColumn(IsIgnore = true)] public int? DecimalPoint { get; set; }
        [SugarColumn(IsIgnore = true)] public string EnumData { get; set; }
        [SugarColumn(IsIgnore = true)] public string EnumDataCode { get; set; }
        [SugarColumn(IsIgnore = true)] public int? OrderID { get; set; }
        [SugarColumn(IsIgnore = true)] public string ObjectTypeName { get; set; }

        /// <summary>
        /// Gives the link a new GUID key and a creation stamp. IsRequired, ObjectTypeID and
        /// PropertyID are left as the caller set them.
        /// </summary>
        public void Create()
        {
            this.ObjectTypePID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
    }
}
