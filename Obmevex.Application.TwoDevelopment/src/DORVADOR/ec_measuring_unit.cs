/*
 * Measuring unit types (such as length or voltage) and the units under each type, stored in
 * project tables, with CRUD services for both. Each entity's Create assigns a new GUID key and
 * stamps creation time and user. Modify sets the given key and stamps update time and user. Each
 * SaveEntity picks insert or update by whether keyValue is empty. On update, it copies creation
 * fields from the stored row so they are not overwritten. Deleting a type also deletes its units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 计量单位类型（项目分表 ec_measuring_unittype_序号），如长度、电压
    /// </summary>
    [SugarTable("ec_measuring_unittype")]
    public class ec_measuring_unittypeEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string MeasuringUnitTypeID { get; set; }
        public string MeasuringUnitTypeCode { get; set; }
        public string MeasuringUnitTypeName { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }

        /// <summary>
        /// Sets a new GUID key, the current time and the logged-in user id. The user id is null
        /// when LoginUserInfo.Get() returns null.
        /// </summary>
        public void Create()
        {
            this.MeasuringUnitTypeID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        /// <summary>
        /// Forces the key to keyValue, so the update targets that row whatever ID the entity
        /// carried.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.MeasuringUnitTypeID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    /// <summary>
    /// 计量单位（项目分表 ec_measuring_unit_序号），属于一个单位类型
    /// </summary>
    [SugarTable("ec_measuring_unit")]
    public class ec_measuring_unitEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string MeasuringUnitID { get; set; }
        public string MeasuringUnitTypeID { get; set; }
        public string MeasuringUnitCode { get; set; }
        public string MeasuringUnitName { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }

        public void Create()
        {
            this.MeasuringUnitID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        public void Modify(string keyValue)
        {
            this.MeasuringUnitID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    public interface ec_measuring_unittypeIBLL
    {
        List<ec_measuring_unittypeEntity> GetList(string queryJson, Pagination pagination = null);
        List<TreeModel> GetTree(string ProjectId);
        ec_measuring_unittypeEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_measuring_unittypeEntity entity, string ProjectId);
    }

    public class ec_measuring_unittypeBLL : ec_measuring_unittypeIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、keyword（编号或名称）
        /// </summary>
        public List<ec_measuring_unittypeEntity> GetList(string queryJson, Pagination pagination = null)
        {
            // queryJson must be a JSON object; the ProjectId value selects the project's table.
            var queryParam = queryJson.ToJObject();
            string keyword = queryParam["keyword"]?.ToString();
            // An empty keyword applies no filter. Otherwise it matches as a substring of either
            // the code or the name.
            var query = ProjectDb.Query<ec_measuring_unittypeEntity>(queryParam["ProjectId"]?.ToString())
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.MeasuringUnitTypeCode.Contains(keyword) || x.MeasuringUnitTypeName.Contains(keyword));
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
        }
        public List<TreeModel> GetTree(string ProjectId)
        {
            // Every node gets parentId "0", so the tree is a single level of types under the root,
            // in OrderID order.
            return ProjectDb.Query<ec_measuring_unittypeEntity>(ProjectId).OrderBy(x => x.OrderID).ToList()
                .Select(x => new TreeModel { id = x.MeasuringUnitTypeID, text = x.MeasuringUnitTypeName, value = x.MeasuringUnitTypeCode, parentId = "0", NodeExtData = x }).ToList().ToTree("0");
        }
        public ec_measuring_unittypeEntity GetEntity(string keyValue, string ProjectId)
        {
            return ProjectDb.Query<ec_measuring_unittypeEntity>(ProjectId).First(x => x.MeasuringUnitTypeID == keyValue);
        }
        /// <summary>
        /// 删除类型及它的单位
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Units of the type are removed before the type row, so no unit is left pointing at a
            // deleted type.
            ProjectDb.Delete<ec_measuring_unitEntity>(ProjectId, x => x.MeasuringUnitTypeID == keyValue);
            ProjectDb.Delete<ec_measuring_unittypeEntity>(ProjectId, x => x.MeasuringUnitTypeID == keyValue);
        }
        public void SaveEntity(string keyValue, ec_measuring_unittypeEntity entity, string ProjectId)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // The stored row is read before Modify, to carry CreateTime and CreateUserID into
                // the update. If no row has that key, both become null.
                var old = GetEntity(keyValue, ProjectId);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                ProjectDb.Update(ProjectId, entity);
            }
        }
    }

    public interface ec_measuring_unitIBLL
    {
        List<ec_measuring_unitEntity> GetList(string queryJson, Pagination pagination = null);
        ec_measuring_unitEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_measuring_unitEntity entity, string ProjectId);
    }

    public class ec_measuring_unitBLL : ec_measuring_unitIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、MeasuringUnitTypeID、keyword（编号或名称）
        /// </summary>
        public List<ec_measuring_unitEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var queryParam = queryJson.ToJObject();
            // Both filters are optional. For example, a typeId with an empty keyword lists all
            // units of that type by OrderID.
            string typeId = queryParam["MeasuringUnitTypeID"]?.ToString();
            string keyword = queryParam["keyword"]?.ToString();
            var query = ProjectDb.Query<ec_measuring_unitEntity>(queryParam["ProjectId"]?.ToString())
                .WhereIF(!string.IsNullOrEmpty(typeId), x => x.MeasuringUnitTypeID == typeId)
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.MeasuringUnitCode.Contains(keyword) || x.MeasuringUnitName.Contains(keyword));
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
        }
        public ec_measuring_unitEntity GetEntity(string keyValue, string ProjectId)
        {
            return ProjectDb.Query<ec_measuring_unitEntity>(ProjectId).First(x => x.MeasuringUnitID == keyValue);
        }
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Removes only this unit; its type is untouched.
            ProjectDb.Delete<ec_measuring_unitEntity>(ProjectId, x => x.MeasuringUnitID == keyValue);
        }
        public void SaveEntity(string keyValue, ec_measuring_unitEntity entity, string ProjectId)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // Same as the type service: creation fields come from the stored row, so a
                // full-entity update keeps them.
                var old = GetEntity(keyValue, ProjectId);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                ProjectDb.Update(ProjectId, entity);
            }
        }
    }
}
