/*
 * Business logic for project properties and property groups, with every read and write going
 * through ProjectDb for the project id given. Property reads pass through Fill, which loads the
 * group, measuring unit and unit type tables once and copies their names into the non-stored
 * fields of each row. Lists can be narrowed by group, keyword, explicit ids, or the properties
 * linked to an object type through ec_objecttypepEntity rows. PropTree turns a property list into
 * a two-level tree of groups and their properties. Deleting a property removes its type links
 * first, while deleting a group keeps its properties and clears their group id.
 */
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    public interface ec_propertyIBLL
    {
        IEnumerable<ec_propertyEntity> GetList(string queryJson, string engineDataID, Pagination pagination);
        ec_propertyEntity GetEntity(string keyValue, string ProjectId);
        IEnumerable<ec_propertyEntity> GetObjectLinkedProps(string ProjectId, string ObjectTypeID, string PropertyGID);
        List<TreeModel> GetTree(string ProjectId);
        List<TreeModel> GetPropTreeData(string ProjectId, bool isShowCheck);
        List<TreeModel> GetPropTreeDataByType(string ProjectId, string ObjectTypeId, bool isShowCheck, string exceptionProp);
        void SaveEntity(string keyValue, ec_propertyEntity entity, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
    }

    /// <summary>
    /// 属性；读出时带上属性组与默认单位的名称
    /// </summary>
    public class ec_propertyBLL : ec_propertyIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、PropertyGID、PropertyIDs（逗号分隔）、keyword（名称）；engineDataID 不空时只取该位号类型的属性
        /// </summary>
        public IEnumerable<ec_propertyEntity> GetList(string queryJson, string engineDataID, Pagination pagination)
        {
            var q = queryJson.ToJObject();
            string projectId = q["ProjectId"]?.ToString(), groupId = q["PropertyGID"]?.ToString(), keyword = q["keyword"]?.ToString();
            // PropertyIDs becomes an id list; when it is empty, the id filter below stays off.
            var ids = ec_objecttypeBLL.Ids(q["PropertyIDs"]?.ToString());
            // A non-empty engineDataID replaces the PropertyIDs list with the ids of the
            // properties linked to that record's object type.
            if (!string.IsNullOrEmpty(engineDataID))
            {
                string typeId = ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.EngineDataID == engineDataID)?.ObjectTypeID;
                ids = ProjectDb.Query<ec_objecttypepEntity>(projectId).Where(x => x.ObjectTypeID == typeId).Select(x => x.PropertyID).ToList();
                // This early return matters: with no ids the id filter below would be skipped, and
                // every property of the project would come back instead of none.
                if (ids.Count == 0) return new List<ec_propertyEntity>();
            }
            // Each WhereIF adds its condition only when its flag is true, so missing query keys
            // widen the result; the keyword matches either PropertyName or PropertyNameEN.
            var query = ProjectDb.Query<ec_propertyEntity>(projectId)
                .WhereIF(!string.IsNullOrEmpty(groupId), x => x.PropertyGID == groupId)
                .WhereIF(ids.Count > 0, x => ids.Contains(x.PropertyID))
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.PropertyName.Contains(keyword) || x.PropertyNameEN.Contains(keyword));
            // Names are filled after paging, so the lookups touch only the rows of the returned
            // page, which is sorted by OrderID.
            return Fill(ProjectSugarPage.Page(query, pagination, "OrderID ASC"), projectId);
        }

        public ec_propertyEntity GetEntity(string keyValue, string ProjectId)
        {
            var entity = ProjectDb.Query<ec_propertyEntity>(ProjectId).First(x => x.PropertyID == keyValue);
            // The single row is wrapped in a list so it gets the same name lookup as list results;
            // when no row is found, null is returned.
            return entity == null ? null : Fill(new List<ec_propertyEntity> { entity }, ProjectId)[0];
        }

        /// <summary>
        /// 组 PropertyGID 中关联到类型 ObjectTypeID 的属性（带是否必填）
        /// </summary>
        public IEnumerable<ec_propertyEntity> GetObjectLinkedProps(string ProjectId, string ObjectTypeID, string PropertyGID)
        {
            // The link rows themselves are kept, not just their ids, because IsRequired is read
            // from them after the properties load.
            var links = ProjectDb.Query<ec_objecttypepEntity>(ProjectId).Where(x => x.ObjectTypeID == ObjectTypeID).ToList();
            var ids = links.Select(x => x.PropertyID).ToList();
            // A type with no links returns an empty list at once, skipping the property and lookup
            // queries.
            if (ids.Count == 0) return new List<ec_propertyEntity>();
            var list = Fill(ProjectDb.Query<ec_propertyEntity>(ProjectId).Where(x => x.PropertyGID == PropertyGID && ids.Contains(x.PropertyID)).OrderBy(x => x.OrderID).ToList(), ProjectId);
            // IsRequired is not stored on the property; it is copied from the first link row with
            // the same PropertyID.
            list.ForEach(x => x.IsRequired = links.FirstOrDefault(l => l.PropertyID == x.PropertyID)?.IsRequired);
            return list;
        }

        /// <summary>
        /// 属性组树
        /// </summary>
        public List<TreeModel> GetTree(string ProjectId)
        {
            // Groups have no parent column, so every node gets parent "0" and the tree is one flat
            // level of groups in OrderID order.
            return ProjectDb.Query<ec_propertygEntity>(ProjectId).OrderBy(x => x.OrderID).ToList()
                .Select(x => new TreeModel { id = x.PropertyGID, text = x.PropertyGroupName, value = x.PropertyGID, parentId = "0", NodeExtData = x }).ToList().ToTree("0");
        }

        /// <summary>
        /// 属性组下挂属性的树
        /// </summary>
        public List<TreeModel> GetPropTreeData(string ProjectId, bool isShowCheck)
        {
            return PropTree(ProjectId, ProjectDb.Query<ec_propertyEntity>(ProjectId).OrderBy(x => x.OrderID).ToList(), isShowCheck);
        }

        /// <summary>
        /// 同 GetPropTreeData，只含类型 ObjectTypeId 的属性，去掉 exceptionProp（逗号分隔的属性主键或名称）
        /// </summary>
        public List<TreeModel> GetPropTreeDataByType(string ProjectId, string ObjectTypeId, bool isShowCheck, string exceptionProp)
        {
            var ids = ProjectDb.Query<ec_objecttypepEntity>(ProjectId).Where(x => x.ObjectTypeID == ObjectTypeId).Select(x => x.PropertyID).ToList();
            // Exclusions are checked against both PropertyID and PropertyName; for example
            // "p1,Length" drops the property whose id is p1 and any property named Length.
            var except = ec_objecttypeBLL.Ids(exceptionProp);
            // All properties of the project are loaded, then filtered in memory by type link and
            // exclusions, keeping the OrderID order.
            var props = ProjectDb.Query<ec_propertyEntity>(ProjectId).OrderBy(x => x.OrderID).ToList()
                .FindAll(x => ids.Contains(x.PropertyID) && !except.Contains(x.PropertyID) && !except.Contains(x.PropertyName));
            return PropTree(ProjectId, props, isShowCheck);
        }

        public void SaveEntity(string keyValue, ec_propertyEntity entity, string ProjectId)
        {
            // An empty key means a new row: Create gives it a fresh GUID and creator stamps before
            // the insert.
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // The stored row is read first so its creation time and creator go back into the
                // update instead of whatever the incoming entity carries; if no row is found they
                // become null.
                var old = ProjectDb.Query<ec_propertyEntity>(ProjectId).First(x => x.PropertyID == keyValue);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.CreateUserName = old?.CreateUserName;
                ProjectDb.Update(ProjectId, entity);
            }
        }

        /// <summary>
        /// 删除属性及它与类型的关联
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Type links are removed before the property, so no link row is left pointing at a
            // deleted PropertyID.
            ProjectDb.Delete<ec_objecttypepEntity>(ProjectId, x => x.PropertyID == keyValue);
            ProjectDb.Delete<ec_propertyEntity>(ProjectId, x => x.PropertyID == keyValue);
        }

        /// <summary>
        /// Groups become root nodes of type "0" and properties become type "1" nodes under their
        /// PropertyGID. A group appears only if one of props belongs to it: groups A and B, with p1
        /// and p2 both in A, give A with children p1 and p2, and no B node.
        /// </summary>
        private static List<TreeModel> PropTree(string ProjectId, List<ec_propertyEntity> props, bool isShowCheck)
        {
            var groups = ProjectDb.Query<ec_propertygEntity>(ProjectId).OrderBy(x => x.OrderID).ToList();
            var nodes = groups.Where(g => props.Any(p => p.PropertyGID == g.PropertyGID))
                .Select(g => new TreeModel { id = g.PropertyGID, text = g.PropertyGroupName, value = g.PropertyGID, parentId = "0", showcheck = isShowCheck, nodeType = "0" }).ToList();
            nodes.AddRange(props.Select(p => new TreeModel { id = p.PropertyID, text = p.PropertyName, value = p.PropertyID, parentId = p.PropertyGID, showcheck = isShowCheck, nodeType = "1", NodeExtData = p }));
            return nodes.ToTree("0");
        }

        /// <summary>
        /// Changes the given rows in place and returns the same list. The three lookup tables are
        /// loaded whole and matched in memory, so the cost is three queries however many rows there
        /// are. An empty list returns before any query, and ids that match nothing leave the name
        /// null.
        /// </summary>
        private static List<ec_propertyEntity> Fill(List<ec_propertyEntity> list, string projectId)
        {
            if (list.Count == 0) return list;
            var groups = ProjectDb.Query<ec_propertygEntity>(projectId).ToList();
            var units = ProjectDb.Query<ec_measuring_unitEntity>(projectId).ToList();
            var unitTypes = ProjectDb.Query<ec_measuring_unittypeEntity>(projectId).ToList();
            list.ForEach(x =>
            {
                x.PropertyGroupName = groups.FirstOrDefault(g => g.PropertyGID == x.PropertyGID)?.PropertyGroupName;
                x.DefaultUnitName = units.FirstOrDefault(u => u.MeasuringUnitID == x.DefaultUnit)?.MeasuringUnitName;
                x.MeasuringUnitTypeName = unitTypes.FirstOrDefault(u => u.MeasuringUnitTypeID == x.MeasuringUnitTypeID)?.MeasuringUnitTypeName;
            });
            return list;
        }
    }

    public interface ec_propertygIBLL
    {
        List<ec_propertygEntity> GetList(string queryJson, Pagination pagination = null);
        ec_propertygEntity GetEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_propertygEntity entity, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
    }

    public class ec_propertygBLL : ec_propertygIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、keyword（组名）
        /// </summary>
        public List<ec_propertygEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var q = queryJson.ToJObject();
            string keyword = q["keyword"]?.ToString();
            // Only the keyword narrows the list; without it, every group of the project comes
            // back, paged by OrderID.
            var query = ProjectDb.Query<ec_propertygEntity>(q["ProjectId"]?.ToString()).WhereIF(!string.IsNullOrEmpty(keyword), x => x.PropertyGroupName.Contains(keyword));
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
        }

        public ec_propertygEntity GetEntity(string keyValue, string ProjectId)
        {
            return ProjectDb.Query<ec_propertygEntity>(ProjectId).First(x => x.PropertyGID == keyValue);
        }

        public void SaveEntity(string keyValue, ec_propertygEntity entity, string ProjectId)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // As with properties, creation time and creator come from the stored group,
                // because Modify sets only the key and the update stamps.
                var old = GetEntity(keyValue, ProjectId);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                ProjectDb.Update(ProjectId, entity);
            }
        }

        /// <summary>
        /// 删除属性组；组里的属性留下，不再属任何组
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // Member properties are detached and saved before the group row is removed, so none is
            // left pointing at a deleted group id.
            var props = ProjectDb.Query<ec_propertyEntity>(ProjectId).Where(x => x.PropertyGID == keyValue).ToList();
            props.ForEach(x => x.PropertyGID = null);
            ProjectDb.Update(ProjectId, props);
            ProjectDb.Delete<ec_propertygEntity>(ProjectId, x => x.PropertyGID == keyValue);
        }
    }
}
