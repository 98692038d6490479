/*
 * Reads and writes relations between engineering tags and builds cable connection views from them.
 * Connection relations are those whose relation type has RelType "0": device end 1 points to a
 * cable and the cable points to device end 2, so one cable is end 2 of one relation and end 1 of
 * another. ec_enginedata_relBLL queries, deletes and adds relations and, per device, gathers its
 * cables, the far device and a breaker. The system, unit and drawing views load whole project
 * tables once through Load and hand them to GetTagCableConns for each device.
 * ec_enginedata_relService walks the chain through a cable and swaps cable ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 设备的电缆连接一览：设备、所属系统，与它相连的每根电缆、电缆另一端的设备及所配的断路器
    /// </summary>
    public class ec_enginedataEquipBrief
    {
        /// <summary>
        /// Key of the described device; it is the id passed to GetTagCableConns even when no tag
        /// row matches it.
        /// </summary>
        public string EngineDataID { get; set; }
        public string TagNumber { get; set; }
        public string ObjectTypeName { get; set; }
        /// <summary>
        /// Data item name of the "系统" property when it matches a system item, otherwise the raw
        /// property value.
        /// </summary>
        public string SystemName { get; set; }
        /// <summary>
        /// Starts empty and stays empty when the device or the connection relation type is unknown.
        /// </summary>
        public List<CableConn> Cables { get; set; } = new List<CableConn>();

        public class CableConn
        {
            public string CableID { get; set; }
            public string CableTag { get; set; }
            /// <summary>
            /// The device on the far side of the cable; null when the cable has no other end in the
            /// relations.
            /// </summary>
            public string ToEngineDataID { get; set; }
            public string ToTagNumber { get; set; }
            public string ToObjectTypeName { get; set; }
            public string ToDescription { get; set; }
            /// <summary>
            /// Raw text of the far device's "额定电流" property; it is parsed as a number only when a
            /// reference breaker is picked.
            /// </summary>
            public string Current { get; set; }
            /// <summary>
            /// Taken from the cable's own circuit breaker when one exists, otherwise from the
            /// smallest fitting reference breaker, else left null.
            /// </summary>
            public string BreakerName { get; set; }
            public string BreakerCapacity { get; set; }
        }
    }

    public interface ec_enginedata_relIBLL
    {
        List<ec_enginedata_relEntity> GetList(string queryJson, Pagination pagination = null);
        void DeleteEntity(string ProjectId, string keyValue);
        void DeleteEntity(string ProjectId, string RelTypeID, string RelEngineData1ID, string RelEngineData2ID);
        void SaveEntitys(string ProjectId, string RelTypeID, string RelEngineData1ID, List<string> End2IDs, bool replace = true);
        void SaveEntitys(string ProjectId, string RelTypeID, List<string> End1IDs, string RelEngineData2ID, bool replace = true);
    }

    /// <summary>
    /// 位号之间的关系。连接类关系（ec_reltype.RelType 为 "0"）连电缆：端1设备 → 电缆 → 端2设备
    /// </summary>
    public class ec_enginedata_relBLL : ec_enginedata_relIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、RelTypeID、RelTypeIDs（逗号分隔）、RelType（关系类别）、RelEngineDataID（任一端）、RelEngineData1ID、RelEngineData2ID；带出两端位号、类型与关系名称
        /// </summary>
        public List<ec_enginedata_relEntity> GetList(string queryJson, Pagination pagination = null)
        {
            // Missing keys give null, and every filter below is switched off for a null or empty
            // value.
            var q = queryJson.ToJObject();
            string projectId = q["ProjectId"]?.ToString(), typeId = q["RelTypeID"]?.ToString(), relType = q["RelType"]?.ToString();
            string id = q["RelEngineDataID"]?.ToString(), id1 = q["RelEngineData1ID"]?.ToString(), id2 = q["RelEngineData2ID"]?.ToString();
            var relTypes = ProjectDb.Query<ec_reltypeEntity>(projectId).ToList();
            // Relation types of category RelType; when RelType is given but no type has it, this
            // list is empty and the filter returns no rows.
            var typeIds = relTypes.Where(x => x.RelType == relType).Select(x => x.RelTypeID).ToList();
            var typeIdList = ec_objecttypeBLL.Ids(q["RelTypeIDs"]?.ToString());
            // RelEngineDataID matches a relation from either end, while RelEngineData1ID and
            // RelEngineData2ID pin one end each; all given filters are combined.
            var query = ProjectDb.Query<ec_enginedata_relEntity>(projectId)
                .WhereIF(!string.IsNullOrEmpty(typeId), x => x.RelTypeID == typeId)
                .WhereIF(!string.IsNullOrEmpty(relType), x => typeIds.Contains(x.RelTypeID))
                .WhereIF(typeIdList.Count > 0, x => typeIdList.Contains(x.RelTypeID))
                .WhereIF(!string.IsNullOrEmpty(id), x => x.RelEngineData1ID == id || x.RelEngineData2ID == id)
                .WhereIF(!string.IsNullOrEmpty(id1), x => x.RelEngineData1ID == id1)
                .WhereIF(!string.IsNullOrEmpty(id2), x => x.RelEngineData2ID == id2);
            // Rows are ordered by CreateTime ascending; tag and type lookups below run only for
            // the rows returned here.
            var list = ProjectSugarPage.Page(query, pagination, "CreateTime ASC");
            if (list.Count == 0) return list;
            // Both ends of all rows are gathered and deduplicated so the tags come from one query
            // rather than one per row.
            var ids = list.SelectMany(x => new[] { x.RelEngineData1ID, x.RelEngineData2ID }).Distinct().ToList();
            var tags = ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => ids.Contains(x.EngineDataID)).ToList();
            var types = ProjectDb.Query<ec_objecttypeEntity>(projectId).ToList();
            // In-memory lookups; a missing tag or type yields null, which leaves the matching
            // field null.
            Func<string, ec_enginedataEntity> tag = t => tags.FirstOrDefault(x => x.EngineDataID == t);
            Func<string, string> typeName = t => types.FirstOrDefault(x => x.ObjectTypeID == tag(t)?.ObjectTypeID)?.ObjectTypeName;
            foreach (var x in list)
            {
                x.TagNumber1 = tag(x.RelEngineData1ID)?.TagNumber; x.TagNumber2 = tag(x.RelEngineData2ID)?.TagNumber;
                x.Type1 = typeName(x.RelEngineData1ID); x.Type2 = typeName(x.RelEngineData2ID);
                // The name comes from relTypes loaded above, so no query runs per row.
                x.RelTypeName = relTypes.FirstOrDefault(r => r.RelTypeID == x.RelTypeID)?.RelTypeName;
            }
            return list;
        }

        public void DeleteEntity(string ProjectId, string keyValue)
        {
            ProjectDb.Delete<ec_enginedata_relEntity>(ProjectId, x => x.EngineDataRelID == keyValue);
        }

        /// <summary>
        /// 删除某类关系中端1、端2（空为任意）相符的
        /// </summary>
        public void DeleteEntity(string ProjectId, string RelTypeID, string RelEngineData1ID, string RelEngineData2ID)
        {
            var ids = ProjectDb.Query<ec_enginedata_relEntity>(ProjectId).Where(x => x.RelTypeID == RelTypeID)
                .WhereIF(!string.IsNullOrEmpty(RelEngineData1ID), x => x.RelEngineData1ID == RelEngineData1ID)
                .WhereIF(!string.IsNullOrEmpty(RelEngineData2ID), x => x.RelEngineData2ID == RelEngineData2ID)
                .Select(x => x.EngineDataRelID).ToList();
            // Matching rows are selected first and then deleted by key; with no match the delete
            // call is skipped.
            if (ids.Count > 0) ProjectDb.Delete<ec_enginedata_relEntity>(ProjectId, x => ids.Contains(x.EngineDataRelID));
        }

        /// <summary>
        /// 端1 与各端2 建关系；replace 时先去掉端1 在这类关系中原有的端2。已有的不重复建
        /// </summary>
        public void SaveEntitys(string ProjectId, string RelTypeID, string RelEngineData1ID, List<string> End2IDs, bool replace = true)
        {
            // With replace, every relation of this type starting at RelEngineData1ID is removed
            // first, so End2IDs becomes the complete set; with replace false pairs are only added.
            if (replace) DeleteEntity(ProjectId, RelTypeID, RelEngineData1ID, null);
            // A null list adds nothing; after a replace this leaves end 1 with no relations of
            // this type.
            Add(ProjectId, RelTypeID, (End2IDs ?? new List<string>()).Select(x => Tuple.Create(RelEngineData1ID, x)));
        }

        /// <summary>
        /// 各端1 与端2 建关系；replace 时先去掉端2 在这类关系中原有的端1
        /// </summary>
        public void SaveEntitys(string ProjectId, string RelTypeID, List<string> End1IDs, string RelEngineData2ID, bool replace = true)
        {
            // Mirror of the overload above with side 2 fixed: End1IDs [A, B] with end 2 C first
            // drops every X→C of this type, then adds A→C and B→C.
            if (replace) DeleteEntity(ProjectId, RelTypeID, null, RelEngineData2ID);
            Add(ProjectId, RelTypeID, (End1IDs ?? new List<string>()).Select(x => Tuple.Create(x, RelEngineData2ID)));
        }

        /// <summary>
        /// Inserts each new (end 1, end 2) pair as a relation of relTypeId, one insert per pair.
        /// </summary>
        private static void Add(string projectId, string relTypeId, IEnumerable<Tuple<string, string>> pairs)
        {
            // Existing relations of the type are read once, before any insert.
            var old = ProjectDb.Query<ec_enginedata_relEntity>(projectId).Where(x => x.RelTypeID == relTypeId).ToList();
            // Pairs with an empty end are dropped and Tuple value equality lets Distinct remove
            // repeats, e.g. [(A,C),(A,C),(A,"")] leaves only (A,C).
            foreach (var pair in pairs.Where(p => !string.IsNullOrEmpty(p.Item1) && !string.IsNullOrEmpty(p.Item2)).Distinct())
            {
                // A pair already stored in the same direction is skipped; the reversed pair (C,A)
                // does not match it and is added.
                if (old.Any(x => x.RelEngineData1ID == pair.Item1 && x.RelEngineData2ID == pair.Item2)) continue;
                var rel = new ec_enginedata_relEntity { RelTypeID = relTypeId, RelEngineData1ID = pair.Item1, RelEngineData2ID = pair.Item2 };
                rel.Create();
                ProjectDb.Insert(projectId, rel);
            }
        }

        /// <summary>
        /// 电缆两端的设备位号
        /// </summary>
        public CableConnRes GetCableConn(string cableID, string projectId)
        {
            var ids = GetCableConnIds(cableID, projectId);
            // Item3 and Item4 are the end tag numbers; a missing end becomes an empty string.
            return new CableConnRes { CableID = cableID, End1Tag = ids.Item3 ?? "", End2Tag = ids.Item4 ?? "" };
        }

        /// <summary>
        /// 按图纸上的电缆图元找电缆，再取它两端的设备位号
        /// </summary>
        public CableConnRes GetCableConn(CableConnRel pixeIds, string ProjectId)
        {
            // The pixel is found by drawing and pixel code; its EngineDataID is the cable's tag
            // id.
            var pixel = ProjectDb.Query<ec_enginedata_pixelEntity>(ProjectId).First(x => x.DrawingFileID == pixeIds.DrawingID && x.PixelCode == pixeIds.CablePixelID);
            return GetCableConn(pixel?.EngineDataID, ProjectId);
        }

        /// <summary>
        /// 电缆的端1、端2 设备主键与位号（连接类关系）
        /// </summary>
        internal Tuple<string, string, string, string> GetCableConnIds(string cableID, string projectId)
        {
            // Only relation types of category "0" count as connections.
            var relTypeIds = ProjectDb.Query<ec_reltypeEntity>(projectId).Where(x => x.RelType == "0").Select(x => x.RelTypeID).ToList();
            var rels = ProjectDb.Query<ec_enginedata_relEntity>(projectId).Where(x => relTypeIds.Contains(x.RelTypeID) && (x.RelEngineData1ID == cableID || x.RelEngineData2ID == cableID)).ToList();
            // End 1 is the device whose relation points into the cable, end 2 the device the cable
            // points to; with several matches the first read wins. E.g. P→C and C→M give end1 P,
            // end2 M.
            string end1 = rels.FirstOrDefault(x => x.RelEngineData2ID == cableID)?.RelEngineData1ID, end2 = rels.FirstOrDefault(x => x.RelEngineData1ID == cableID)?.RelEngineData2ID;
            var ends = new List<string> { end1, end2 }.Where(x => x != null).ToList();
            // The tag query is skipped when neither end exists, and both tag numbers are then
            // null.
            var tags = ends.Count == 0 ? new List<ec_enginedataEntity>() : ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => ends.Contains(x.EngineDataID)).ToList();
            // Returns (end 1 id, end 2 id, end 1 tag, end 2 tag).
            return Tuple.Create(end1, end2, tags.FirstOrDefault(x => x.EngineDataID == end1)?.TagNumber, tags.FirstOrDefault(x => x.EngineDataID == end2)?.TagNumber);
        }

        /// <summary>
        /// 设备 id 的电缆连接一览。电缆另一端设备若在 tagsOnDwgRange（不空时）之外则不列；
        /// 断路器取配电柜下该电缆的断路器，没有时按另一端设备的“额定电流”在厂家开关（RefCBs）中选 Capacity_Max 不小于它的最小一个（breakerType 不空时只选该型）
        /// </summary>
        public Task<ec_enginedataEquipBrief> GetTagCableConns(string projectId, string id, string breakerType, List<ec_RefCircuitBreakerEntity> RefCBs, List<ec_enginedataEntity> allTag,
            List<ec_CircuitBreakerEntity> CBs, List<ec_enginedata_relEntity> allRels, List<ec_enginedata_pixelEntity> allPixels, ec_reltypeEntity relType,
            List<ec_enginedata_propertyEntity> allTagProps, List<string> tagsOnDwgRange, List<ec_dataitemdetailEntity> systems)
        {
            // Object types are read per call; all other data comes from the lists the caller
            // passes in.
            var types = ProjectDb.Query<ec_objecttypeEntity>(projectId).ToList();
            // Returns the first value stored for the tag and property name, or null.
            Func<string, string, string> prop = (tagId, name) => allTagProps.FirstOrDefault(p => p.EngineDataID == tagId && p.PropertyName == name)?.PropertyValue;
            var tag = allTag.FirstOrDefault(x => x.EngineDataID == id);
            string system = prop(id, "系统");
            var brief = new ec_enginedataEquipBrief
            {
                EngineDataID = id, TagNumber = tag?.TagNumber, ObjectTypeName = types.FirstOrDefault(t => t.ObjectTypeID == tag?.ObjectTypeID)?.ObjectTypeName,
                SystemName = systems?.FirstOrDefault(s => s.DataItemDetailID == system || s.DataItemCode == system || s.DataItemName == system)?.DataItemName ?? system
            };
            // Without a tag or a connection type the brief keeps its name fields but lists no
            // cables.
            if (tag == null || relType == null) return Task.FromResult(brief);
            var rels = allRels.Where(x => x.RelTypeID == relType.RelTypeID).ToList();
            // Cables are the ids on the other side of this device in connection relations of
            // either direction; Union removes repeats.
            var cables = rels.Where(x => x.RelEngineData1ID == id).Select(x => x.RelEngineData2ID).Union(rels.Where(x => x.RelEngineData2ID == id).Select(x => x.RelEngineData1ID)).Distinct();
            foreach (string cableId in cables)
            {
                // The far device comes from the cable's other relation, excluding this device.
                // E.g. for device D with D→C and C→E, the first search finds nothing but D, the
                // second yields E.
                string other = rels.FirstOrDefault(x => x.RelEngineData2ID == cableId && x.RelEngineData1ID != id)?.RelEngineData1ID ?? rels.FirstOrDefault(x => x.RelEngineData1ID == cableId && x.RelEngineData2ID != id)?.RelEngineData2ID;
                // A non-empty range drops cables whose far end is outside it, including cables
                // with no far end; a null or empty range keeps all.
                if (tagsOnDwgRange != null && tagsOnDwgRange.Count > 0 && !tagsOnDwgRange.Contains(other)) continue;
                var otherTag = allTag.FirstOrDefault(x => x.EngineDataID == other);
                var conn = new ec_enginedataEquipBrief.CableConn
                {
                    CableID = cableId, CableTag = allTag.FirstOrDefault(x => x.EngineDataID == cableId)?.TagNumber, ToEngineDataID = other, ToTagNumber = otherTag?.TagNumber,
                    ToObjectTypeName = types.FirstOrDefault(t => t.ObjectTypeID == otherTag?.ObjectTypeID)?.ObjectTypeName, ToDescription = prop(other, "中文名称"), Current = prop(other, "额定电流")
                };
                // The first stored circuit breaker with this cable id wins over the catalogue
                // pick.
                var cb = CBs?.FirstOrDefault(x => x.CableID == cableId);
                // Without a stored breaker, the catalogue pick runs only when Current parses as a
                // number; otherwise both breaker fields stay null.
                if (cb != null)
                {
                    conn.BreakerName = cb.Name; conn.BreakerCapacity = cb.Capacity;
                }
                else if (Amps(conn.Current) is double current)
                {
                    // Capacity_Max 是文本，调用方 SQL 按文本排序（"100" 在 "63" 前），故在此按数值比较
                    var refCb = RefCBs?.Where(x => (string.IsNullOrEmpty(breakerType) || x.breakerType == breakerType) && Amps(x.Capacity_Max) >= current).OrderBy(x => Amps(x.Capacity_Max)).FirstOrDefault();
                    // e.g. current "50" with catalogue Capacity_Max "40", "63" and "100": 40 fails
                    // the test and 63 beats 100; an unparsable Capacity_Max gives null, null >=
                    // current is false, so that entry is never picked and no fit leaves both
                    // fields null.
                    conn.BreakerName = refCb?.Name; conn.BreakerCapacity = refCb?.Capacity_Max;
                }
                // Every cable that passes the range check is listed, with or without a breaker.
                brief.Cables.Add(conn);
            }
            // All work is synchronous; the returned Task is already completed.
            return Task.FromResult(brief);
        }

        /// <summary>
        /// 属性“系统”为 systemName 的设备（DwgIDs 不空时只算这些图纸上的）的电缆连接一览，只列有电缆的
        /// </summary>
        public Task<List<ec_enginedataEquipBrief>> GetTagCableConnsBySystem(string projectId, string systemName, string breakerType, string DwgIDs)
        {
            return ByProperty(projectId, "系统", systemName, breakerType, DwgIDs);
        }

        /// <summary>
        /// 同 GetTagCableConnsBySystem，按属性“单元”
        /// </summary>
        public Task<List<ec_enginedataEquipBrief>> GetTagCableConnsByUnit(string projectId, string unitName, string breakerType, string DwgIDs)
        {
            return ByProperty(projectId, "单元", unitName, breakerType, DwgIDs);
        }

        /// <summary>
        /// 设备在图纸 dwgId 上画出的电缆连接；IsAlarmSystem 为 false 时不列另一端为报警类设备的
        /// </summary>
        public async Task<ec_enginedataEquipBrief> GetTagTermConns(string projectId, string id, string dwgId, bool IsAlarmSystem)
        {
            // Loads whole project tables for this single device.
            var all = Load(projectId);
            // Ids drawn on the drawing, from pixels not flagged deleted.
            var onDwg = all.Pixels.Where(x => x.DrawingFileID == dwgId).Select(x => x.EngineDataID).Distinct().ToList();
            // Only breakers whose PDBId is this device are passed, no breaker type limits the
            // catalogue pick, and no range is given, so all cables are gathered before filtering.
            var brief = await GetTagCableConns(projectId, id, "", all.RefCBs, all.Tags, all.CBs.FindAll(x => x.PDBId == id), all.Rels, all.Pixels, all.RelType, all.Props, null, all.Systems);
            // Keeps cables drawn on dwgId (all when dwgId is empty) and, unless IsAlarmSystem,
            // drops those whose far device type name contains "报警"; a null type name counts as not
            // containing it.
            brief.Cables = brief.Cables.FindAll(c => (string.IsNullOrEmpty(dwgId) || onDwg.Contains(c.CableID)) && (IsAlarmSystem || !(c.ToObjectTypeName ?? "").Contains("报警")));
            return brief;
        }

        private async Task<List<ec_enginedataEquipBrief>> ByProperty(string projectId, string propertyName, string value, string breakerType, string DwgIDs)
        {
            // One Load serves every device in the loop, so tables are read once per call rather
            // than once per device.
            var all = Load(projectId);
            var dwgs = ec_objecttypeBLL.Ids(DwgIDs);
            // null means no drawing limit; otherwise it holds ids drawn on any given drawing and
            // also limits far ends inside GetTagCableConns.
            var range = dwgs.Count == 0 ? null : all.Pixels.Where(x => dwgs.Contains(x.DrawingFileID)).Select(x => x.EngineDataID).Distinct().ToList();
            // Devices whose property equals value exactly, deduplicated and, with a range, drawn
            // inside it.
            var ids = all.Props.Where(x => x.PropertyName == propertyName && x.PropertyValue == value).Select(x => x.EngineDataID).Distinct().Where(x => range == null || range.Contains(x)).ToList();
            var result = new List<ec_enginedataEquipBrief>();
            foreach (string id in ids)
            {
                // Each device gets only the breakers whose PDBId is its own id.
                var brief = await GetTagCableConns(projectId, id, breakerType, all.RefCBs, all.Tags, all.CBs.FindAll(x => x.PDBId == id), all.Rels, all.Pixels, all.RelType, all.Props, range, all.Systems);
                // Devices without any listed cable are left out.
                if (brief.Cables.Count > 0) result.Add(brief);
            }
            return result.OrderBy(x => x.TagNumber).ToList();
        }

        /// <summary>
        /// Invariant-culture float parse: "63" gives 63, "1.5e2" gives 150, "63A" or null give
        /// null, so non-numeric ratings drop out of comparisons.
        /// </summary>
        private static double? Amps(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : (double?)null;
        }

        /// <summary>
        /// Whole project tables held in memory for one request and shared by every GetTagCableConns
        /// call made from it.
        /// </summary>
        private class ProjectData
        {
            public List<ec_enginedataEntity> Tags; public List<ec_RefCircuitBreakerEntity> RefCBs; public List<ec_CircuitBreakerEntity> CBs; public List<ec_enginedata_relEntity> Rels;
            public List<ec_enginedata_pixelEntity> Pixels; public ec_reltypeEntity RelType; public List<ec_enginedata_propertyEntity> Props; public List<ec_dataitemdetailEntity> Systems;
        }

        private static ProjectData Load(string projectId)
        {
            // Pixels with DeleteFlg 1 are dropped, RelType is the first type of category "0",
            // reference breakers are read with an empty query and no project id, and Systems are
            // the "Be_DrawingSystem" items.
            return new ProjectData
            {
                Tags = ProjectDb.Query<ec_enginedataEntity>(projectId).ToList(),
                RefCBs = new ec_RefCBService().GetList("{}"),
                CBs = ProjectDb.Query<ec_CircuitBreakerEntity>(projectId).ToList(),
                Rels = ProjectDb.Query<ec_enginedata_relEntity>(projectId).ToList(),
                Pixels = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).ToList().FindAll(x => x.DeleteFlg != 1),
                RelType = ProjectDb.Query<ec_reltypeEntity>(projectId).First(x => x.RelType == "0"),
                Props = ProjectDb.Query<ec_enginedata_propertyEntity>(projectId).ToList(),
                Systems = new ec_dataitemBLL().GetDetailList("Be_DrawingSystem", "", projectId, true)
            };
        }
    }

    /// <summary>
    /// 电缆走向与两端对调
    /// </summary>
    public class ec_enginedata_relService
    {
        /// <summary>
        /// 各电缆（按图纸上的电缆图元）的走向：自端1 一侧顺着连接关系到端2 一侧经过的位号
        /// </summary>
        public IEnumerable<CableWayRes> GetCableWay(string ProjectId, List<CableConnRel> CablePixelIDs)
        {
            // Connection relations and all tag numbers are read once per batch; only the pixel is
            // queried per item.
            var relTypeIds = ProjectDb.Query<ec_reltypeEntity>(ProjectId).Where(x => x.RelType == "0").Select(x => x.RelTypeID).ToList();
            var rels = ProjectDb.Query<ec_enginedata_relEntity>(ProjectId).Where(x => relTypeIds.Contains(x.RelTypeID)).ToList();
            // ToDictionary throws if two tags share an EngineDataID.
            var tags = ProjectDb.Query<ec_enginedataEntity>(ProjectId).ToList().ToDictionary(x => x.EngineDataID, x => x.TagNumber);
            var result = new List<CableWayRes>();
            foreach (var item in CablePixelIDs)
            {
                // Items whose pixel gives no cable id are skipped and produce no result.
                var pixel = ProjectDb.Query<ec_enginedata_pixelEntity>(ProjectId).First(x => x.DrawingFileID == item.DrawingID && x.PixelCode == item.CablePixelID);
                if (pixel?.EngineDataID == null) continue;
                string cable = pixel.EngineDataID;
                var way = new LinkedList<string>();
                way.AddFirst(cable);
                // Walks backward: each step takes the first relation ending at the current id and
                // prepends its start, stopping when none exists or the id is already on the way.
                // E.g. A→C and C→B give [A, C] here.
                for (string cur = cable, prev; (prev = rels.FirstOrDefault(x => x.RelEngineData2ID == cur)?.RelEngineData1ID) != null && !way.Contains(prev); cur = prev) way.AddFirst(prev);
                // Walks forward the same way and appends; with the example above the way becomes
                // [A, C, B].
                for (string cur = cable, next; (next = rels.FirstOrDefault(x => x.RelEngineData1ID == cur)?.RelEngineData2ID) != null && !way.Contains(next); cur = next) way.AddLast(next);
                // Ids without a tag give null in Way.
                Func<string, string> tag = id => id != null && tags.TryGetValue(id, out string t) ? t : null;
                // An end equal to the cable itself means nothing connects on that side, so that
                // end tag is empty.
                result.Add(new CableWayRes
                {
                    CableID = cable, CablePixelID = item.CablePixelID, End1Tag = way.First.Value == cable ? "" : tag(way.First.Value), End2Tag = way.Last.Value == cable ? "" : tag(way.Last.Value),
                    Way = way.Select(tag).ToList()
                });
            }
            return result;
        }

        /// <summary>
        /// 对调电缆的端1 与端2（连接类关系反向）
        /// </summary>
        public bool SwitchCableFromTo(List<string> EngineerAspectIDs, string ProjectId)
        {
            // Without any connection relation type nothing changes and false is returned.
            var relTypeIds = ProjectDb.Query<ec_reltypeEntity>(ProjectId).Where(x => x.RelType == "0").Select(x => x.RelTypeID).ToList();
            if (relTypeIds.Count == 0) return false;
            // A null list changes nothing and still returns true.
            foreach (string cable in EngineerAspectIDs ?? new List<string>())
            {
                // Every connection relation touching the cable is reversed, e.g. A→C and C→B
                // become C→A and B→C, so the cable's end 1 and end 2 trade places.
                var rels = ProjectDb.Query<ec_enginedata_relEntity>(ProjectId).Where(x => relTypeIds.Contains(x.RelTypeID) && (x.RelEngineData1ID == cable || x.RelEngineData2ID == cable)).ToList();
                foreach (var rel in rels)
                {
                    string end1 = rel.RelEngineData1ID;
                    rel.RelEngineData1ID = rel.RelEngineData2ID;
                    rel.RelEngineData2ID = end1;
                    rel.Modify(rel.EngineDataRelID);
                }
                // All reversed rows of one cable are written in one update call.
                ProjectDb.Update(ProjectId, rels);
            }
            return true;
        }
    }
}
