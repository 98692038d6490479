/*
 * Stores which library files an object type may use, and the rule segments that build its tag
 * names, each in tables chosen through ProjectDb by project id. Library links are saved as a
 * whole: the type's old rows are deleted and the given list is reinserted with new keys, so the
 * stored set matches the last save. Naming rules are kept one row at a time through GetList,
 * GetEntity, SaveEntity and DeleteEntity. In SaveEntity an empty key means insert, and any other
 * key means update with the original creation stamp kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 对象类型可用的图例（项目分表 ec_objecttypelib_序号）
    /// </summary>
    [SugarTable("ec_objecttypelib")]
    public class ec_objecttypelibEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ObjectTypeLibID { get; set; }
        public string ObjectTypeID { get; set; }
        public string LibraryFileID { get; set; }
        public int? OrderID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
    }

    public interface ec_objecttypelibIBLL
    {
        List<ec_objecttypelibEntity> GetObjectTypeLib(string objectTypeID, string ProjectId);
        void SaveObjectTypeLib(string objectTypeID, List<ec_objecttypelibEntity> entity, string ProjectId);
    }

    public class ec_objecttypelibBLL : ec_objecttypelibIBLL
    {
        public List<ec_objecttypelibEntity> GetObjectTypeLib(string objectTypeID, string ProjectId)
        {
            // Returns the rows of the type ordered by OrderID ascending. An unknown type gives an
            // empty list.
            return ProjectDb.Query<ec_objecttypelibEntity>(ProjectId).Where(x => x.ObjectTypeID == objectTypeID).OrderBy(x => x.OrderID).ToList();
        }

        /// <summary>
        /// 以 entity 替换类型的图例
        /// </summary>
        public void SaveObjectTypeLib(string objectTypeID, List<ec_objecttypelibEntity> entity, string ProjectId)
        {
            // The delete runs even for a null or empty list, so in that case the type is left with
            // no library rows.
            ProjectDb.Delete<ec_objecttypelibEntity>(ProjectId, x => x.ObjectTypeID == objectTypeID);
            int order = 0;
            // Items without a LibraryFileID are dropped and do not use up an order number.
            foreach (var item in (entity ?? new List<ec_objecttypelibEntity>()).Where(x => !string.IsNullOrEmpty(x.LibraryFileID)))
            {
                // Each item gets a fresh key whatever it carried, so ids from an earlier load are
                // never reused.
                item.ObjectTypeLibID = Guid.NewGuid().ToString();
                item.ObjectTypeID = objectTypeID;
                // An explicit OrderID is kept, and the counter advances only for items that lack
                // one. For example, OrderIDs (5, null, null) become 5, 1, 2, so given and
                // generated numbers can coincide.
                item.OrderID = item.OrderID ?? ++order;
                item.CreateTime = Time.MySqlTime;
                item.CreateUserID = LoginUserInfo.Get()?.userId;
                ProjectDb.Insert(ProjectId, item);
            }
        }
    }

    /// <summary>
    /// 对象类型的位号命名规则（项目分表 ec_objecttypenamingconv_序号；不带项目时为基础表）：按 OrderID 拼接各段
    /// </summary>
    [SugarTable("ec_objecttypenamingconv")]
    public class ec_objecttypenamingconvEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string ObjectTypeNamingConvID { get; set; }
        public string ObjectTypeID { get; set; }
        /// <summary>段的类别：固定值、属性、流水号</summary>
        public string ConvType { get; set; }
        /// <summary>固定值的文字，或属性名称，或流水号位数</summary>
        public string ConvValue { get; set; }
        public string SplitChar { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
    }

    public class ec_objecttypenamingconvBLL
    {
        /// <summary>
        /// queryJson：ProjectId（空为基础表）、ObjectTypeID
        /// </summary>
        public List<ec_objecttypenamingconvEntity> GetList(string queryJson, Pagination pagination = null)
        {
            // Parses the raw string with ToJObject, so queryJson is expected to be a JSON object
            // text.
            var q = queryJson.ToJObject();
            string typeId = q["ObjectTypeID"]?.ToString();
            // With no ObjectTypeID, every rule row of the chosen table is returned.
            var query = ProjectDb.Query<ec_objecttypenamingconvEntity>(q["ProjectId"]?.ToString()).WhereIF(!string.IsNullOrEmpty(typeId), x => x.ObjectTypeID == typeId);
            // Paging is handed to ProjectSugarPage, with the sort fixed to OrderID ascending.
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
        }

        public ec_objecttypenamingconvEntity GetEntity(string keyValue, string ProjectId)
        {
            // Callers in this class treat a null result as not found.
            return ProjectDb.Query<ec_objecttypenamingconvEntity>(ProjectId).First(x => x.ObjectTypeNamingConvID == keyValue);
        }

        public void DeleteEntity(string keyValue, string ProjectId)
        {
            ProjectDb.Delete<ec_objecttypenamingconvEntity>(ProjectId, x => x.ObjectTypeNamingConvID == keyValue);
        }

        public void SaveEntity(string keyValue, ec_objecttypenamingconvEntity entity, string ProjectId)
        {
            // An empty keyValue means a new rule, whatever ObjectTypeNamingConvID the entity
            // already holds.
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.ObjectTypeNamingConvID = Guid.NewGuid().ToString();
                entity.CreateTime = Time.MySqlTime;
                entity.CreateUserID = LoginUserInfo.Get()?.userId;
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // Re-reads the stored row so its creation fields carry into the update. If the row
                // is gone, they become null.
                var old = GetEntity(keyValue, ProjectId);
                entity.ObjectTypeNamingConvID = keyValue;
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.UpdateTime = Time.MySqlTime;
                entity.UpdateUserID = LoginUserInfo.Get()?.userId;
                ProjectDb.Update(ProjectId, entity);
            }
        }
    }
}
