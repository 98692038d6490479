/*
 * Manages the per-project object type tree and its related data. Each type keeps FullPath
 * (ancestor keys joined by commas, ending with its own key) and FullPathCN (names joined by "/").
 * These paths are used to find ancestors and descendants without recursion. ec_objecttypeBLL
 * queries, saves, deletes and builds trees of types, and on save rewrites the paths of every
 * descendant when a type's path changes. It also manages layout filters (a layout file chosen by
 * property rules) and the type–property links. ec_objecttypepBLL replaces those links per type or
 * per property, and on read fills in property, group, unit and enum names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 对象类型的图例细分（项目分表）：满足规则（ec_objTypeLayoutFilterP，按 Operator 与/或）的位号用图例 LayoutLibFileID
    /// </summary>
    [SugarTable("ec_objTypeLayoutFilter")]
    public class ec_objTypeLayoutFilter
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string SP_ID { get; set; }
        public string Name { get; set; }
        public string ObjectTypeId { get; set; }
        public string LayoutLibFileID { get; set; }
        /// <summary>
        /// Operator says how the filter's ec_objTypeLayoutFilterP rules combine: AND or OR.
        /// </summary>
        public string Operator { get; set; }
    }

    /// <summary>
    /// 图例细分的一条规则：属性 = 值
    /// </summary>
    [SugarTable("ec_objTypeLayoutFilterP")]
    public class ec_objTypeLayoutFilterP
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string SP_ID { get; set; }
        /// <summary>
        /// Links the rule to its ec_objTypeLayoutFilter through that filter's SP_ID.
        /// </summary>
        public string FilterID { get; set; }
        public string PropertyID { get; set; }
        public string PropertyName { get; set; }
        public string Value { get; set; }

        public void Create()
        {
            this.SP_ID = Guid.NewGuid().ToString();
        }
    }

    public interface ec_objecttypeIBLL
    {
        List<ec_objecttypeEntity> GetList(string queryJson, Pagination pagination = null, bool includeChildren = true);
        List<ec_objecttypeEntity> GetTree(string queryJson);
        ec_objecttypeEntity GetEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_objecttypeEntity entity, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        List<TreeModel> GetObjectTypeData3Level(string projectId, string dataType, string KeyWord);
        List<ec_objTypeLayoutFilter> GetLayoutFilterList(string projId, string objectTypeId);
        void SaveLayoutFilter(ec_objTypeLayoutFilter model, string ProjectId);
        void DeleteLayoutFilter(string spid, string projId);
    }

    /// <summary>
    /// 对象类型：UpObjectTypeID 成树（根为 "0"），FullPath 为自根起的主键（逗号分隔），FullPathCN 为名称路径（/ 分隔）
    /// </summary>
    public class ec_objecttypeBLL : ec_objecttypeIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、ObjectTypeID、ObjectTypeIDs（逗号分隔）、UpObjectTypeID、ObjectTypeName、keyword、CurObjectTypeID（排除它及其下级，选上级时用）；
        /// includeChildren 时按主键筛选也带出下级类型
        /// </summary>
        public List<ec_objecttypeEntity> GetList(string queryJson, Pagination pagination = null, bool includeChildren = true)
        {
            var q = queryJson.ToJObject();
            // ObjectTypeIDs and ObjectTypeID are merged into one de-duplicated id set.
            var ids = Ids(q["ObjectTypeIDs"]?.ToString());
            if (!string.IsNullOrEmpty(q["ObjectTypeID"]?.ToString())) ids.Add(q["ObjectTypeID"].ToString());
            string upId = q["UpObjectTypeID"]?.ToString(), name = q["ObjectTypeName"]?.ToString(), keyword = q["keyword"]?.ToString(), cur = q["CurObjectTypeID"]?.ToString();
            var query = ProjectDb.Query<ec_objecttypeEntity>(q["ProjectId"]?.ToString())
                .WhereIF(!string.IsNullOrEmpty(upId), x => x.UpObjectTypeID == upId)
                .WhereIF(!string.IsNullOrEmpty(name), x => x.ObjectTypeName.Contains(name))
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.ObjectTypeName.Contains(keyword) || x.ObjectTypeNameEN.Contains(keyword));
            // Without includeChildren the id filter runs in the database query, before paging.
            if (ids.Count > 0 && !includeChildren) query = query.Where(x => ids.Contains(x.ObjectTypeID));
            var list = ProjectSugarPage.Page(query, pagination, "OrderID ASC");
            // With includeChildren the id filter runs in memory on the page already fetched. It
            // keeps a type if its own id is listed or any ancestor in its FullPath is.
            if (ids.Count > 0 && includeChildren) list = list.FindAll(x => ids.Contains(x.ObjectTypeID) || PathIds(x).Any(ids.Contains));
            // Drops CurObjectTypeID and its descendants, so a type cannot be offered as its own
            // parent. This also runs on the fetched page.
            if (!string.IsNullOrEmpty(cur)) list = list.FindAll(x => x.ObjectTypeID != cur && !PathIds(x).Contains(cur));
            return list;
        }

        /// <summary>
        /// 名称含 ObjectTypeName、或有位号含 TagNumber 的类型，连同它们的上级
        /// </summary>
        public List<ec_objecttypeEntity> GetTree(string queryJson)
        {
            var q = queryJson.ToJObject();
            string projectId = q["ProjectId"]?.ToString(), name = q["ObjectTypeName"]?.ToString(), tag = q["TagNumber"]?.ToString();
            var all = ProjectDb.Query<ec_objecttypeEntity>(projectId).OrderBy(x => x.OrderID).ToList();
            // An empty name makes every type a hit.
            var hits = all.Where(x => string.IsNullOrEmpty(name) || (x.ObjectTypeName ?? "").Contains(name)).Select(x => x.ObjectTypeID).ToList();
            if (!string.IsNullOrEmpty(tag))
            {
                var typeIds = ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => x.TagNumber.Contains(tag)).Select(x => x.ObjectTypeID).ToList();
                // With a tag filter, a type must both match the name and own a tag whose TagNumber
                // contains the text.
                hits = hits.Intersect(typeIds).ToList();
            }
            var keep = new HashSet<string>(hits);
            // Each hit pulls in its ancestors from FullPath, so the result can be built into a
            // tree.
            foreach (var t in all.Where(x => hits.Contains(x.ObjectTypeID))) keep.UnionWith(PathIds(t));
            return all.FindAll(x => keep.Contains(x.ObjectTypeID));
        }

        public ec_objecttypeEntity GetEntity(string keyValue, string ProjectId)
        {
            return ProjectDb.Query<ec_objecttypeEntity>(ProjectId).First(x => x.ObjectTypeID == keyValue);
        }

        /// <summary>
        /// 保存并重算路径；改名或换上级时下级的路径一并更新
        /// </summary>
        public void SaveEntity(string keyValue, ec_objecttypeEntity entity, string ProjectId)
        {
            // An empty parent is stored as "0", the root marker.
            if (string.IsNullOrEmpty(entity.UpObjectTypeID)) entity.UpObjectTypeID = "0";
            // For a root type this lookup uses "0". When it yields null, SetPath makes the path
            // just the type's own id and name.
            var parent = GetEntity(entity.UpObjectTypeID, ProjectId);
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                SetPath(entity, parent);
                ProjectDb.Insert(ProjectId, entity);
                return;
            }
            var old = GetEntity(keyValue, ProjectId);
            entity.Modify(keyValue);
            entity.CreateTime = old?.CreateTime;
            entity.CreateUserID = old?.CreateUserID;
            entity.CreateUserName = old?.CreateUserName;
            // SetPath appends the entity's ObjectTypeID, so that id must be set by the time it
            // runs.
            SetPath(entity, parent);
            ProjectDb.Update(ProjectId, entity);
            // Descendants are rewritten only if the key path or the name path actually changed.
            if (old != null && (old.FullPath != entity.FullPath || old.FullPathCN != entity.FullPathCN))
            {
                // The trailing comma limits the match to true descendants, so a sibling whose path
                // merely begins with the same characters is not matched.
                var children = ProjectDb.Query<ec_objecttypeEntity>(ProjectId).Where(x => x.FullPath.StartsWith(old.FullPath + ",")).ToList();
                foreach (var child in children)
                {
                    // The old prefix is swapped for the new one. For example, old "A,B" to new
                    // "C,B" turns child "A,B,D" into "C,B,D".
                    child.FullPath = entity.FullPath + child.FullPath.Substring(old.FullPath.Length);
                    // Does the same for names: "X/Y" renamed to "X/Z" turns "X/Y/W" into "X/Z/W".
                    // Math.Min keeps Substring in range when a child's name path is shorter than
                    // the old prefix.
                    child.FullPathCN = entity.FullPathCN + (child.FullPathCN ?? "").Substring(Math.Min((old.FullPathCN ?? "").Length, (child.FullPathCN ?? "").Length));
                }
                ProjectDb.Update(ProjectId, children);
            }
        }

        /// <summary>
        /// 删除类型及其下级，连同它们的属性关联、命名规则、图例与图例细分
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Loads every type and keeps the target plus each type whose FullPath contains it, so
            // the whole subtree is deleted.
            var ids = ProjectDb.Query<ec_objecttypeEntity>(ProjectId).ToList().FindAll(x => x.ObjectTypeID == keyValue || PathIds(x).Contains(keyValue)).Select(x => x.ObjectTypeID).ToList();
            if (ids.Count == 0) return;
            ProjectDb.Delete<ec_objecttypepEntity>(ProjectId, x => ids.Contains(x.ObjectTypeID));
            ProjectDb.Delete<ec_objecttypelibEntity>(ProjectId, x => ids.Contains(x.ObjectTypeID));
            ProjectDb.Delete<ec_objecttypenamingconvEntity>(ProjectId, x => ids.Contains(x.ObjectTypeID));
            // Filters are deleted one by one through DeleteLayoutFilter, so their rules go with
            // them.
            foreach (var f in ProjectDb.Query<ec_objTypeLayoutFilter>(ProjectId).Where(x => ids.Contains(x.ObjectTypeId)).ToList()) DeleteLayoutFilter(f.SP_ID, ProjectId);
            // Type rows go last, after every table keyed by their ObjectTypeID.
            ProjectDb.Delete<ec_objecttypeEntity>(ProjectId, x => ids.Contains(x.ObjectTypeID));
        }

        /// <summary>
        /// 对象类型树；dataType 为 "WL" 时类型下挂未列入的位号（不在任何图纸上的，nodeType "1"）。KeyWord 筛类型名称或位号
        /// </summary>
        public List<TreeModel> GetObjectTypeData3Level(string projectId, string dataType, string KeyWord)
        {
            var types = ProjectDb.Query<ec_objecttypeEntity>(projectId).OrderBy(x => x.OrderID).ToList();
            // Type nodes use UpObjectTypeID as parent, so root types hang under "0".
            var nodes = types.Select(x => new TreeModel { id = x.ObjectTypeID, text = x.ObjectTypeName, value = x.ObjectTypeNameEN, parentId = x.UpObjectTypeID, nodeType = "0", NodeExtData = x }).ToList();
            if (dataType == "WL")
            {
                // A tag counts as placed if any of its pixel rows has DeleteFlg other than 1.
                var placed = new HashSet<string>(ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).ToList().Where(x => x.DeleteFlg != 1).Select(x => x.EngineDataID));
                var tags = ProjectDb.Query<ec_enginedataEntity>(projectId).OrderBy(x => x.TagNumber).ToList();
                // Under "WL", unplaced tags become leaves under their object type. When KeyWord is
                // set, only tags containing it are added.
                nodes.AddRange(tags.Where(x => !placed.Contains(x.EngineDataID) && (string.IsNullOrEmpty(KeyWord) || (x.TagNumber ?? "").Contains(KeyWord)))
                    .Select(x => new TreeModel { id = x.EngineDataID, text = x.TagNumber, value = x.EngineDataID, parentId = x.ObjectTypeID, nodeType = "1" }));
            }
            if (!string.IsNullOrEmpty(KeyWord))
            {
                var keep = new HashSet<string>();
                // Each hit keeps its owning type (the hit itself, or a tag's parent) and that
                // type's ancestors. A matching type keeps none of its other children.
                foreach (var hit in nodes.Where(x => (x.text ?? "").Contains(KeyWord)))
                {
                    keep.Add(hit.id);
                    var type = types.FirstOrDefault(t => t.ObjectTypeID == (hit.nodeType == "1" ? hit.parentId : hit.id));
                    if (type != null) { keep.Add(type.ObjectTypeID); keep.UnionWith(PathIds(type)); }
                }
                nodes = nodes.FindAll(x => keep.Contains(x.id));
            }
            return nodes.ToTree("0");
        }

        public List<ec_objTypeLayoutFilter> GetLayoutFilterList(string projId, string objectTypeId)
        {
            // An empty objectTypeId returns the filters of every type in the project.
            return ProjectDb.Query<ec_objTypeLayoutFilter>(projId).WhereIF(!string.IsNullOrEmpty(objectTypeId), x => x.ObjectTypeId == objectTypeId).ToList();
        }

        public void SaveLayoutFilter(ec_objTypeLayoutFilter model, string ProjectId)
        {
            // An empty SP_ID means a new filter; otherwise the row with that key is updated.
            if (string.IsNullOrEmpty(model.SP_ID))
            {
                model.SP_ID = Guid.NewGuid().ToString();
                ProjectDb.Insert(ProjectId, model);
            }
            else
            {
                ProjectDb.Update(ProjectId, model);
            }
        }

        public void DeleteLayoutFilter(string spid, string projId)
        {
            // Rules first, then the filter they belong to.
            ProjectDb.Delete<ec_objTypeLayoutFilterP>(projId, x => x.FilterID == spid);
            ProjectDb.Delete<ec_objTypeLayoutFilter>(projId, x => x.SP_ID == spid);
        }

        private static void SetPath(ec_objecttypeEntity entity, ec_objecttypeEntity parent)
        {
            // The child's path is the parent's path plus its own segment, for example parent "r,a"
            // and id "b" give "r,a,b".
            entity.FullPath = parent == null ? entity.ObjectTypeID : parent.FullPath + "," + entity.ObjectTypeID;
            entity.FullPathCN = parent == null ? entity.ObjectTypeName : parent.FullPathCN + "/" + entity.ObjectTypeName;
        }

        /// <summary>
        /// 类型的上级主键（FullPath 中除自身外的各段）
        /// </summary>
        internal static List<string> PathIds(ec_objecttypeEntity type)
        {
            // For FullPath "r,a,b" on type "b" this returns ["r","a"]. An empty FullPath gives an
            // empty list.
            return (type.FullPath ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(x => x != type.ObjectTypeID).ToList();
        }

        internal static List<string> Ids(string commaList)
        {
            // Trims, drops blanks and de-duplicates: " a, b,,a" becomes ["a","b"].
            return (commaList ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).Where(x => x != "").Distinct().ToList();
        }
    }

    public interface ec_objecttypepIBLL
    {
        IEnumerable<ec_objecttypepEntity> GetObjectTypePById(string objectTypeIDs, string projectId, bool allWhenEmpty = false);
        IEnumerable<ec_objecttypepEntity> GetPropertyByObjectId(string propertyID, string ProjectId);
        void SaveEntityByObjectType(string objectTypeID, List<ec_objecttypepEntity> entityList, string ProjectId);
        void SaveEntityByProperty(string propertyID, string objectTypeIDs, string ProjectId);
    }

    /// <summary>
    /// 对象类型与属性的关联；读出时带上属性、属性组与默认单位的名称
    /// </summary>
    public class ec_objecttypepBLL : ec_objecttypepIBLL
    {
        /// <summary>
        /// 类型（逗号分隔的主键）的属性，按属性组、属性顺序；主键为空时 allWhenEmpty 取全部，否则为空
        /// </summary>
        public IEnumerable<ec_objecttypepEntity> GetObjectTypePById(string objectTypeIDs, string projectId, bool allWhenEmpty = false)
        {
            var ids = ec_objecttypeBLL.Ids(objectTypeIDs);
            // With no ids, the result is empty unless allWhenEmpty is set; then the filter is
            // skipped and every link in the project is returned.
            if (ids.Count == 0 && !allWhenEmpty) return new List<ec_objecttypepEntity>();
            var list = ProjectDb.Query<ec_objecttypepEntity>(projectId).WhereIF(ids.Count > 0, x => ids.Contains(x.ObjectTypeID)).ToList();
            return Fill(list, projectId);
        }

        public IEnumerable<ec_objecttypepEntity> GetPropertyByObjectId(string propertyID, string ProjectId)
        {
            return Fill(ProjectDb.Query<ec_objecttypepEntity>(ProjectId).Where(x => x.PropertyID == propertyID).ToList(), ProjectId);
        }

        /// <summary>
        /// 以 entityList 替换类型的属性（保留已有关联的主键）
        /// </summary>
        public void SaveEntityByObjectType(string objectTypeID, List<ec_objecttypepEntity> entityList, string ProjectId)
        {
            var old = ProjectDb.Query<ec_objecttypepEntity>(ProjectId).Where(x => x.ObjectTypeID == objectTypeID).ToList();
            // All links of the type are removed and rebuilt from entityList. Entries without a
            // PropertyID are skipped, and for duplicate PropertyIDs only the first entry is kept.
            ProjectDb.Delete<ec_objecttypepEntity>(ProjectId, x => x.ObjectTypeID == objectTypeID);
            foreach (var item in entityList.Where(x => !string.IsNullOrEmpty(x.PropertyID)).GroupBy(x => x.PropertyID).Select(g => g.First()))
            {
                var kept = old.FirstOrDefault(x => x.PropertyID == item.PropertyID);
                item.Create();
                // Create runs first. If the type already linked this property, the old key and
                // creation fields then overwrite the new ones, so surviving links keep their ids.
                if (kept != null) { item.ObjectTypePID = kept.ObjectTypePID; item.CreateTime = kept.CreateTime; item.CreateUserID = kept.CreateUserID; }
                item.ObjectTypeID = objectTypeID;
                ProjectDb.Insert(ProjectId, item);
            }
        }

        /// <summary>
        /// 属性归到这些类型（逗号分隔）：不在其中的类型去掉该属性，缺的补上
        /// </summary>
        public void SaveEntityByProperty(string propertyID, string objectTypeIDs, string ProjectId)
        {
            var ids = ec_objecttypeBLL.Ids(objectTypeIDs);
            var old = ProjectDb.Query<ec_objecttypepEntity>(ProjectId).Where(x => x.PropertyID == propertyID).ToList();
            // An empty objectTypeIDs removes this property from every type.
            var removed = old.Where(x => !ids.Contains(x.ObjectTypeID)).Select(x => x.ObjectTypePID).ToList();
            if (removed.Count > 0) ProjectDb.Delete<ec_objecttypepEntity>(ProjectId, x => removed.Contains(x.ObjectTypePID));
            // Only types not yet linked get a new link, created with IsRequired 0. Existing links
            // are left as they are.
            foreach (string id in ids.Where(i => !old.Any(x => x.ObjectTypeID == i)))
            {
                var item = new ec_objecttypepEntity { ObjectTypeID = id, PropertyID = propertyID, IsRequired = 0 };
                item.Create();
                ProjectDb.Insert(ProjectId, item);
            }
        }

        private static List<ec_objecttypepEntity> Fill(List<ec_objecttypepEntity> list, string projectId)
        {
            // An empty list returns at once, skipping the lookups of whole tables below.
            if (list.Count == 0) return list;
            var props = ProjectDb.Query<ec_propertyEntity>(projectId).ToList();
            var groups = ProjectDb.Query<ec_propertygEntity>(projectId).ToList();
            var units = ProjectDb.Query<ec_measuring_unitEntity>(projectId).ToList();
            var types = ProjectDb.Query<ec_objecttypeEntity>(projectId).ToList();
            // Enum entries are loaded only when some property in the project has EnumData.
            var enums = props.Any(p => !string.IsNullOrEmpty(p.EnumData)) ? new ec_dataitemBLL().GetDetailList("", "", projectId) : new List<ec_dataitemdetailEntity>();
            foreach (var x in list)
            {
                var p = props.FirstOrDefault(y => y.PropertyID == x.PropertyID);
                var g = groups.FirstOrDefault(y => y.PropertyGID == p?.PropertyGID);
                x.PropertyName = p?.PropertyName; x.PropertyNameEN = p?.PropertyNameEN; x.PropertyGID = p?.PropertyGID; x.PropertyGroupName = g?.PropertyGroupName;
                x.PropertyType = p?.PropertyType; x.DefaultValue = p?.DefaultValue; x.MeasuringUnitTypeID = p?.MeasuringUnitTypeID; x.DefaultUnit = p?.DefaultUnit;
                x.DefaultUnitName = units.FirstOrDefault(u => u.MeasuringUnitID == p?.DefaultUnit)?.MeasuringUnitName;
                x.DecimalPoint = p?.DecimalPoint; x.EnumData = p?.EnumData; x.OrderID = p?.OrderID;
                x.ObjectTypeName = types.FirstOrDefault(t => t.ObjectTypeID == x.ObjectTypeID)?.ObjectTypeName;
                // Joins the names of enabled enum entries whose ItemCode equals the property's
                // EnumData. For example, two such entries "A" and "B" give "A,B".
                x.EnumDataCode = string.IsNullOrEmpty(x.EnumData) ? null : string.Join(",", enums.Where(d => d.ItemCode == x.EnumData && d.IsEnabled != 0).Select(d => d.DataItemName));
            }
            // Links whose PropertyName is still null are dropped: either no property matched or
            // the property has no name. The rest are ordered by group OrderID, then property
            // OrderID, with missing values as 0.
            return list.Where(x => x.PropertyName != null).OrderBy(x => groups.FirstOrDefault(g => g.PropertyGID == x.PropertyGID)?.OrderID ?? 0).ThenBy(x => x.OrderID ?? 0).ToList();
        }
    }
}
