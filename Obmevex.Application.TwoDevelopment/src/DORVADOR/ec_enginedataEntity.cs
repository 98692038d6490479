/*
 * Defines the SqlSugar row classes for tags, the pixels that place tags on drawings, the property
 * values of tags, and typed relations between two tags. Each class is keyed by a string GUID.
 * Create gives a row a new key and creation stamps from the logged-in user, and Modify sets the
 * key to a value the caller passes and fills the update stamps. Properties marked IsIgnore are not
 * table columns. They carry names looked up from other tables and child lists that the business
 * classes fill in or consume.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 工程数据（位号，项目分表 ec_enginedata_序号）
    /// </summary>
    [SugarTable("ec_enginedata")]
    public class ec_enginedataEntity
    {
        /// <summary>
        /// String GUID key. Create assigns a new one, and Modify takes the existing value from its
        /// caller.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public string EngineDataID { get; set; }
        public string TagNumber { get; set; }
        public string ObjectTypeID { get; set; }
        public int? SerialNumber { get; set; }
        /// <summary>数据状态（00001 新建，00002 已出版，00003 修改，00004 删除）</summary>
        public string DataStatus { get; set; }
        /// <summary>
        /// Property rows are matched against this case ID when they are read and saved, and null is
        /// compared as an empty string, so null and "" select the same rows.
        /// </summary>
        public string CaseID { get; set; }
        /// <summary>"1" 锁定</summary>
        public string Locked { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        public string UpdateUserName { get; set; }
        /// <summary>
        /// Filled outside this class. The cable check in the pixel class selects cables by this
        /// name ending in 电缆.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public string ObjectTypeName { get; set; }
        [SugarColumn(IsIgnore = true)] public string ObjectTypeNameEN { get; set; }
        [SugarColumn(IsIgnore = true)] public string FullPathCN { get; set; }
        /// <summary>
        /// On check-in, values arriving on a pixel are written to its tag through SaveTagProps. The
        /// publish check reads them from tags on a drawing.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public List<ec_enginedata_propertyEntity> EngineDataProperty { get; set; }
        [SugarColumn(IsIgnore = true)] public List<ec_enginedata_pixelEntity> EngineDataPixel { get; set; }

        /// <summary>
        /// Always overwrites the key with a fresh GUID. Calling it on an already stored row
        /// therefore gives an insert a new identity instead of updating the old row. If no user is
        /// logged in, the user fields stay null.
        /// </summary>
        public void Create()
        {
            this.EngineDataID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
            this.CreateUserName = LoginUserInfo.Get()?.realName;
        }
        /// <summary>
        /// Only the key and update stamps change. Creation fields keep whatever this object holds,
        /// which is why the pixel Upsert copies the stored creation values back after calling
        /// Modify.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.EngineDataID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
            this.UpdateUserName = LoginUserInfo.Get()?.realName;
        }
    }

    /// <summary>
    /// 工程数据在图纸上的图元（项目分表 ec_enginedata_pixel_序号）
    /// </summary>
    [SugarTable("ec_enginedata_pixel")]
    public class ec_enginedata_pixelEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string EngineDataPixelID { get; set; }
        /// <summary>
        /// Pixels with a null tag ID are dropped by GetDrawingEnginePixel. SavePixels saves
        /// properties only for pixels that name a tag.
        /// </summary>
        public string EngineDataID { get; set; }
        public string DrawingFileID { get; set; }
        public string LibraryFileID { get; set; }
        /// <summary>图元句柄</summary>
        public string PixelCode { get; set; }
        public string MinPointX { get; set; }
        public string MinPointY { get; set; }
        public string MaxPointX { get; set; }
        public string MaxPointY { get; set; }
        /// <summary>1：已删</summary>
        public int? DeleteFlg { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        /// <summary>
        /// These three are filled by the pixel service's GetList from the linked tag and its object
        /// type. They stay null when the tag isn't found.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public string TagNumber { get; set; }
        [SugarColumn(IsIgnore = true)] public string ObjectTypeID { get; set; }
        [SugarColumn(IsIgnore = true)] public string ObjectTypeName { get; set; }
        /// <summary>
        /// During check-in, these values are saved to the linked tag under the tag's current case.
        /// GetDrawingEnginePixel returns this as an empty list.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public List<ec_enginedata_propertyEntity> EngineDataProperty { get; set; }

        /// <summary>
        /// Unlike the tag row, the user's name is not stored here, only the ID.
        /// </summary>
        public void Create()
        {
            this.EngineDataPixelID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        public void Modify(string keyValue)
        {
            this.EngineDataPixelID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    /// <summary>
    /// 工程数据的属性值（项目分表 ec_enginedata_property_序号）
    /// </summary>
    [SugarTable("ec_enginedata_property")]
    public class ec_enginedata_propertyEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string EngineDataPropertyID { get; set; }
        /// <summary>
        /// SaveTagProps keeps at most one row per tag, case and property name. InsertTagProp adds
        /// rows without checking for existing ones.
        /// </summary>
        public string EngineDataID { get; set; }
        public string PropertyName { get; set; }
        public string PropertyValue { get; set; }
        public string MeasuringUnit { get; set; }
        public string CaseID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        [SugarColumn(IsIgnore = true)] public string PropertyNameEN { get; set; }
        [SugarColumn(IsIgnore = true)] public string PropertyGroupName { get; set; }

        public void Create()
        {
            this.EngineDataPropertyID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        public void Modify(string keyValue)
        {
            this.EngineDataPropertyID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    /// <summary>
    /// 工程数据之间的关系（项目分表 ec_enginedata_rel_序号）：端1 - 端2，按关系类型
    /// </summary>
    [SugarTable("ec_enginedata_rel")]
    public class ec_enginedata_relEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string EngineDataRelID { get; set; }
        public string RelTypeID { get; set; }
        /// <summary>
        /// End 1 and end 2 of the relation. RelTypeID gives the meaning of the pair.
        /// </summary>
        public string RelEngineData1ID { get; set; }
        public string RelEngineData2ID { get; set; }
        /// <summary>关系所在的图元（电缆端所连设备的图元句柄）</summary>
        public string OPCPixel { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        /// <summary>
        /// Not persisted and not referenced by the code in this file.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public List<string> End2IDs { get; set; }
        [SugarColumn(IsIgnore = true)] public string RelTypeName { get; set; }
        [SugarColumn(IsIgnore = true)] public string TagNumber1 { get; set; }
        [SugarColumn(IsIgnore = true)] public string TagNumber2 { get; set; }
        [SugarColumn(IsIgnore = true)] public string Type1 { get; set; }
        [SugarColumn(IsIgnore = true)] public string Type2 { get; set; }

        public void Create()
        {
            this.EngineDataRelID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        public void Modify(string keyValue)
        {
            this.EngineDataRelID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }
}
