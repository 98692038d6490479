/*
 * Stores property values of tags, one row per tag, case and property name, and logs value changes.
 * SaveTagProps is the main write. It loads the tag's rows for its current case, inserts names not
 * present, updates changed ones, and collects one history row per update, inserted after the loop.
 * Reads select rows by case, treating a null CaseID and "" as the same case. The default methods
 * scan the whole project: one adds missing rows from type defaults and the other fills empty
 * values. The history class lists change rows filtered by tag or name, newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 属性值的修改记录（项目分表 ec_enginedata_propertyhis_序号）
    /// </summary>
    [SugarTable("ec_enginedata_propertyhis")]
    public class ec_enginedata_propertyhisEntity
    {
        /// <summary>
        /// Set to a new GUID directly in SaveTagProps, since this class has no Create method.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true)]
        public string EngineDataPropertyHisID { get; set; }
        public string EngineDataID { get; set; }
        /// <summary>
        /// Copied from the tag when the change is logged, so filtering by TagNumber matches the
        /// number the tag had at that time.
        /// </summary>
        public string TagNumber { get; set; }
        public string PropertyName { get; set; }
        public string OldPropertyValue { get; set; }
        public string NewPropertyValue { get; set; }
        public string CaseID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
    }

    public interface ec_enginedata_propertyhisIBLL
    {
        List<ec_enginedata_propertyhisEntity> GetList(string queryJson, Pagination pagination = null);
        ec_enginedata_propertyhisEntity GetEntity(string keyValue, string ProjectId);
    }

    public class ec_enginedata_propertyhisBLL : ec_enginedata_propertyhisIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、EngineDataID、TagNumber、PropertyName；新的在前
        /// </summary>
        public List<ec_enginedata_propertyhisEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var q = queryJson.ToJObject();
            string id = q["EngineDataID"]?.ToString(), tag = q["TagNumber"]?.ToString(), name = q["PropertyName"]?.ToString();
            // Each filter is skipped when its key is empty. ProjectId selects the project's
            // tables.
            var query = ProjectDb.Query<ec_enginedata_propertyhisEntity>(q["ProjectId"]?.ToString())
                .WhereIF(!string.IsNullOrEmpty(id), x => x.EngineDataID == id)
                .WhereIF(!string.IsNullOrEmpty(tag), x => x.TagNumber == tag)
                .WhereIF(!string.IsNullOrEmpty(name), x => x.PropertyName == name);
            // Ordered by CreateTime descending, so the latest changes come first.
            return ProjectSugarPage.Page(query, pagination, "CreateTime DESC");
        }

        public ec_enginedata_propertyhisEntity GetEntity(string keyValue, string ProjectId)
        {
            return ProjectDb.Query<ec_enginedata_propertyhisEntity>(ProjectId).First(x => x.EngineDataPropertyHisID == keyValue);
        }
    }

    public interface ec_enginedata_propertyIBLL
    {
        IEnumerable<ec_enginedata_propertyEntity> GetEnginePropById(string ProjectId, string EngineDataIDs);
        IEnumerable<ec_enginedata_propertyEntity> GetEnginePropByList(string projectId, List<string> tagIds, string caseID = null);
        void InsertTagProp(string projectId, string engineDataID, ec_enginedata_propertyEntity prop);
        void SaveEngineProp(string ProjectId, List<ec_enginedata_propertyEntity> entityList);
        void InsertEnginePropByDefault(string ProjId);
        void UpdateEnginePropByDefault(string ProjId);
    }

    /// <summary>
    /// 位号的属性值：每个位号、工况、属性名一行；值有变化时记入修改记录
    /// </summary>
    public class ec_enginedata_propertyBLL : ec_enginedata_propertyIBLL
    {
        /// <summary>
        /// 位号（逗号分隔的主键）在各自当前工况下的属性值
        /// </summary>
        public IEnumerable<ec_enginedata_propertyEntity> GetEnginePropById(string ProjectId, string EngineDataIDs)
        {
            var ids = ec_objecttypeBLL.Ids(EngineDataIDs);
            // Returns early when no IDs are parsed, avoiding a query with an empty list.
            if (ids.Count == 0) return new List<ec_enginedata_propertyEntity>();
            // Maps each tag to its current case, with null stored as "". Tag IDs are primary keys,
            // so the dictionary keys are unique.
            var cases = ProjectDb.Query<ec_enginedataEntity>(ProjectId).Where(x => ids.Contains(x.EngineDataID)).ToList().ToDictionary(x => x.EngineDataID, x => x.CaseID ?? "");
            // Keeps rows whose case equals their tag's current case. For example, tag A in case
            // "K1" with rows for "K1" and for no case returns only the "K1" rows.
            return ProjectDb.Query<ec_enginedata_propertyEntity>(ProjectId).Where(x => ids.Contains(x.EngineDataID)).ToList()
                .FindAll(x => (x.CaseID ?? "") == (cases.TryGetValue(x.EngineDataID, out string c) ? c : ""));
        }

        /// <summary>
        /// 位号在工况 caseID（空为不分工况的值；null 时为各自当前工况）下的属性值
        /// </summary>
        public IEnumerable<ec_enginedata_propertyEntity> GetEnginePropByList(string projectId, List<string> tagIds, string caseID = null)
        {
            // Only null falls back to current cases. Passing "" selects rows that belong to no
            // case.
            if (caseID == null) return GetEnginePropById(projectId, string.Join(",", tagIds));
            if (tagIds == null || tagIds.Count == 0) return new List<ec_enginedata_propertyEntity>();
            return ProjectDb.Query<ec_enginedata_propertyEntity>(projectId).Where(x => tagIds.Contains(x.EngineDataID)).ToList().FindAll(x => (x.CaseID ?? "") == caseID);
        }

        public void InsertTagProp(string projectId, string engineDataID, ec_enginedata_propertyEntity prop)
        {
            // A caller-supplied key is kept, and only an empty one is generated.
            if (string.IsNullOrEmpty(prop.EngineDataPropertyID)) prop.Create();
            prop.EngineDataID = engineDataID;
            // With no case given, the tag's current case is used. No check is made for an existing
            // row with the same name.
            prop.CaseID = prop.CaseID ?? ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.EngineDataID == engineDataID)?.CaseID;
            ProjectDb.Insert(projectId, prop);
        }

        /// <summary>
        /// 保存属性值（按位号分组）
        /// </summary>
        public void SaveEngineProp(string ProjectId, List<ec_enginedata_propertyEntity> entityList)
        {
            // A null list does nothing. Grouping loads each tag once, and IDs with no matching tag
            // are skipped.
            foreach (var group in (entityList ?? new List<ec_enginedata_propertyEntity>()).GroupBy(x => x.EngineDataID))
            {
                var tag = ProjectDb.Query<ec_enginedataEntity>(ProjectId).First(x => x.EngineDataID == group.Key);
                if (tag != null) SaveTagProps(ProjectId, tag, group.ToList());
            }
        }

        /// <summary>
        /// 位号缺少的、类型上有默认值的属性，按默认值补上
        /// </summary>
        public void InsertEnginePropByDefault(string ProjId)
        {
            // Only type properties that define a non-empty default are considered.
            var defaults = new ec_objecttypepBLL().GetObjectTypePById("", ProjId, true).Where(x => !string.IsNullOrEmpty(x.DefaultValue)).ToList();
            // All property rows of the project are loaded once and checked in memory.
            var props = ProjectDb.Query<ec_enginedata_propertyEntity>(ProjId).ToList();
            var added = new List<ec_enginedata_propertyEntity>();
            foreach (var tag in ProjectDb.Query<ec_enginedataEntity>(ProjId).ToList())
            {
                // For each tag, picks defaults of its type that have no row with the same name in
                // the tag's current case. For example, a default Voltage = 400 adds a Voltage row
                // with 400 and the default unit.
                foreach (var d in defaults.Where(x => x.ObjectTypeID == tag.ObjectTypeID && !props.Any(p => p.EngineDataID == tag.EngineDataID && p.PropertyName == x.PropertyName && (p.CaseID ?? "") == (tag.CaseID ?? ""))))
                {
                    var prop = new ec_enginedata_propertyEntity { EngineDataID = tag.EngineDataID, PropertyName = d.PropertyName, PropertyValue = d.DefaultValue, MeasuringUnit = d.DefaultUnitName, CaseID = tag.CaseID };
                    prop.Create();
                    added.Add(prop);
                }
            }
            // All new rows are inserted together after the scan.
            ProjectDb.Insert(ProjId, added);
        }

        /// <summary>
        /// 值为空的属性，按类型上的默认值填上
        /// </summary>
        public void UpdateEnginePropByDefault(string ProjId)
        {
            var defaults = new ec_objecttypepBLL().GetObjectTypePById("", ProjId, true).Where(x => !string.IsNullOrEmpty(x.DefaultValue)).ToList();
            var tags = ProjectDb.Query<ec_enginedataEntity>(ProjId).ToList().ToDictionary(x => x.EngineDataID, x => x.ObjectTypeID);
            var changed = new List<ec_enginedata_propertyEntity>();
            // Only rows whose value is null or empty are considered, so filled values are never
            // replaced.
            foreach (var prop in ProjectDb.Query<ec_enginedata_propertyEntity>(ProjId).ToList().Where(x => string.IsNullOrEmpty(x.PropertyValue)))
            {
                // A row with no tag ID, or whose tag is gone, finds no type and is skipped. Case
                // is not compared, so empty rows in every case are filled.
                var d = defaults.FirstOrDefault(x => tags.TryGetValue(prop.EngineDataID ?? "", out string t) && x.ObjectTypeID == t && x.PropertyName == prop.PropertyName);
                if (d == null) continue;
                prop.PropertyValue = d.DefaultValue;
                prop.Modify(prop.EngineDataPropertyID);
                changed.Add(prop);
            }
            ProjectDb.Update(ProjId, changed);
        }

        /// <summary>
        /// 位号在它当前工况下的属性值：按属性名新增或修改，值变了的记入修改记录
        /// </summary>
        internal static void SaveTagProps(string projectId, ec_enginedataEntity tag, List<ec_enginedata_propertyEntity> props)
        {
            if (props == null || props.Count == 0) return;
            // Limits the comparison to rows in the tag's current case, so rows of other cases are
            // left unchanged.
            var old = ProjectDb.Query<ec_enginedata_propertyEntity>(projectId).Where(x => x.EngineDataID == tag.EngineDataID).ToList().FindAll(x => (x.CaseID ?? "") == (tag.CaseID ?? ""));
            var his = new List<ec_enginedata_propertyhisEntity>();
            // Blank names are skipped. When a name is sent twice, the last entry wins: Flow = 5
            // then Flow = 7 saves 7.
            foreach (var prop in props.Where(x => !string.IsNullOrEmpty(x.PropertyName)).GroupBy(x => x.PropertyName).Select(g => g.Last()))
            {
                var exist = old.FirstOrDefault(x => x.PropertyName == prop.PropertyName);
                // New names are inserted in the tag's case without a history entry.
                if (exist == null)
                {
                    var add = new ec_enginedata_propertyEntity { EngineDataID = tag.EngineDataID, PropertyName = prop.PropertyName, PropertyValue = prop.PropertyValue, MeasuringUnit = prop.MeasuringUnit, CaseID = tag.CaseID };
                    add.Create();
                    ProjectDb.Insert(projectId, add);
                }
                else if (exist.PropertyValue != prop.PropertyValue || (prop.MeasuringUnit != null && exist.MeasuringUnit != prop.MeasuringUnit))
                {
                    // History records only values. A change of unit alone logs equal old and new
                    // values.
                    his.Add(new ec_enginedata_propertyhisEntity
                    {
                        EngineDataPropertyHisID = Guid.NewGuid().ToString(), EngineDataID = tag.EngineDataID, TagNumber = tag.TagNumber, PropertyName = prop.PropertyName,
                        OldPropertyValue = exist.PropertyValue, NewPropertyValue = prop.PropertyValue, CaseID = tag.CaseID,
                        CreateTime = Time.MySqlTime, CreateUserID = LoginUserInfo.Get()?.userId, CreateUserName = LoginUserInfo.Get()?.realName
                    });
                    exist.PropertyValue = prop.PropertyValue;
                    exist.MeasuringUnit = prop.MeasuringUnit ?? exist.MeasuringUnit;
                    exist.Modify(exist.EngineDataPropertyID);
                    ProjectDb.Update(projectId, exist);
                }
            }
            // History rows are inserted together after all updates.
            ProjectDb.Insert(projectId, his);
        }
    }
}
