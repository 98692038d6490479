/*
 * Manages a project's engineering data records (tags). It lists them with filters on type, tag
 * number, drawing and system, and keeps a recycle bin of tags whose pixels are all flagged
 * deleted. It also saves and deletes tags together with their properties, pixels and relations,
 * renames them, changes their status and lock, and exports Excel sheets. Pixel rows link tags to
 * drawings, so drawing and system filters are first turned into sets of EngineDataIDs taken from
 * pixels not flagged deleted. Results pass through Fill, which adds type names and, on request,
 * property values. Property writes are handed to ec_enginedata_propertyBLL.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using NPOI.XSSF.UserModel;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    public interface ec_enginedataIBLL
    {
        IEnumerable<ec_enginedataEntity> GetList(string queryJson, Pagination pagination = null, bool withType = false, bool withProps = false);
        IEnumerable<ec_enginedataEntity> GetRecycleBinPageList(Pagination pagination, string queryJson);
        IEnumerable<ec_enginedataEntity> GetListByPixel(string projectId, string drawingFileID, string pixelCodes);
        IEnumerable<ec_enginedataEntity> GetListBySQL(string sqlWhere, string projId);
        ec_enginedataEntity GetEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_enginedataEntity entity, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void RenameTagNumber(string projectId, string oldTagNumber, string newTagNumber, string isCover);
        void UpdateDataStatus(List<ec_enginedataEntity> entitys, string ProjectId);
        void UpdatePixelAndProp(string projectId, ec_enginedataEntity entity);
    }

    /// <summary>
    /// 工程数据（位号）
    /// </summary>
    public class ec_enginedataBLL : ec_enginedataIBLL
    {
        /// <summary>
        /// 坐标导出的范围：全部、设备（非电缆）、电缆
        /// </summary>
        public enum ExportType { All, Equipment, Cable }

        /// <summary>
        /// queryJson：ProjectId、ObjectTypeID、ObjectTypeIDs（逗号分隔，含下级类型）、FullPath（类型主键，含下级）、TagNumber（不分大小写）、
        /// TagNumbers（逗号分隔）、TagNumberFilter / keyword（包含）、DrawingFileID 与 PixelCode（在图上的）、system（在该系统的图纸上的）、CaseID；
        /// withType 带出类型名称与路径，withProps 带出当前工况的属性值
        /// </summary>
        public IEnumerable<ec_enginedataEntity> GetList(string queryJson, Pagination pagination = null, bool withType = false, bool withProps = false)
        {
            var q = queryJson.ToJObject();
            // Every key is optional. TagNumber is upper-cased here and compared with the
            // upper-cased column, so that match ignores case. keyword is read only when
            // TagNumberFilter is absent.
            string projectId = q["ProjectId"]?.ToString(), typeId = q["ObjectTypeID"]?.ToString(), tag = q["TagNumber"]?.ToString()?.ToUpper(), caseId = q["CaseID"]?.ToString();
            string filter = q["TagNumberFilter"]?.ToString() ?? q["keyword"]?.ToString(), dwg = q["DrawingFileID"]?.ToString(), pixel = q["PixelCode"]?.ToString(), system = q["system"]?.ToString();
            // Comma-separated lists are split by ec_objecttypeBLL.Ids. FullPath is added as one
            // more type id.
            var tagNumbers = ec_objecttypeBLL.Ids(q["TagNumbers"]?.ToString());
            var typeIds = ec_objecttypeBLL.Ids(q["ObjectTypeIDs"]?.ToString());
            if (!string.IsNullOrEmpty(q["FullPath"]?.ToString())) typeIds.Add(q["FullPath"].ToString());
            if (typeIds.Count > 0)
            {
                // The ids are replaced by the ObjectTypeIDs that ec_objecttypeBLL.GetList returns
                // for them. JsonConvert.ToString quotes and escapes each value so that it stays
                // inside its JSON string. If no type comes back, the result is empty rather than
                // the filter being dropped.
                typeIds = new ec_objecttypeBLL().GetList("{ProjectId:" + Newtonsoft.Json.JsonConvert.ToString(projectId) + ",ObjectTypeIDs:" + Newtonsoft.Json.JsonConvert.ToString(string.Join(",", typeIds)) + "}").Select(x => x.ObjectTypeID).ToList();
                if (typeIds.Count == 0) return new List<ec_enginedataEntity>();
            }
            List<string> onDrawing = null;
            // Drawing and system both feed one list of drawing ids, so giving both widens the set
            // rather than narrowing it. PixelCode applies only inside this branch; on its own it
            // filters nothing.
            if (!string.IsNullOrEmpty(dwg) || !string.IsNullOrEmpty(system))
            {
                var dwgIds = new List<string>();
                if (!string.IsNullOrEmpty(dwg)) dwgIds.Add(dwg);
                if (!string.IsNullOrEmpty(system))
                {
                    // A system can be given as the item name, code or detail id of the
                    // Be_DrawingSystem dictionary. The raw value is added as well, so drawings
                    // that store it directly also match.
                    var systemIds = new ec_dataitemBLL().GetDetailList("Be_DrawingSystem", "", projectId).Where(x => x.DataItemName == system || x.DataItemCode == system || x.DataItemDetailID == system).Select(x => x.DataItemDetailID).ToList();
                    systemIds.Add(system);
                    dwgIds.AddRange(ProjectDb.Query<ec_drawing_fileEntity>(projectId).Where(x => systemIds.Contains(x.DrawingSystem)).Select(x => x.DrawingFileID).ToList());
                }
                // DeleteFlg is tested in memory after ToList. An empty id set ends the call early
                // with an empty list.
                onDrawing = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).Where(x => dwgIds.Contains(x.DrawingFileID)).WhereIF(!string.IsNullOrEmpty(pixel), x => x.PixelCode == pixel).ToList()
                    .Where(x => x.DeleteFlg != 1).Select(x => x.EngineDataID).Distinct().ToList();
                if (onDrawing.Count == 0) return new List<ec_enginedataEntity>();
            }
            // ObjectTypeID and ObjectTypeIDs both apply when both are given. TagNumbers and the
            // filter compare against the stored case, unlike TagNumber.
            var query = ProjectDb.Query<ec_enginedataEntity>(projectId)
                .WhereIF(!string.IsNullOrEmpty(typeId), x => x.ObjectTypeID == typeId)
                .WhereIF(typeIds.Count > 0, x => typeIds.Contains(x.ObjectTypeID))
                .WhereIF(!string.IsNullOrEmpty(tag), x => x.TagNumber.ToUpper() == tag)
                .WhereIF(tagNumbers.Count > 0, x => tagNumbers.Contains(x.TagNumber))
                .WhereIF(!string.IsNullOrEmpty(filter), x => x.TagNumber.Contains(filter))
                .WhereIF(!string.IsNullOrEmpty(caseId), x => x.CaseID == caseId)
                .WhereIF(onDrawing != null, x => onDrawing.Contains(x.EngineDataID));
            var list = ProjectSugarPage.Page(query, pagination, "TagNumber ASC");
            // Fill works on the paged list in place and returns the same list.
            return Fill(projectId, list, withType, withProps);
        }

        /// <summary>
        /// 回收站：图元都已删掉（不在任何图纸上）的位号
        /// </summary>
        public IEnumerable<ec_enginedataEntity> GetRecycleBinPageList(Pagination pagination, string queryJson)
        {
            var q = queryJson.ToJObject();
            // keyword takes priority over TagNumberFilter here, which is the reverse of GetList.
            string projectId = q["ProjectId"]?.ToString(), filter = q["keyword"]?.ToString() ?? q["TagNumberFilter"]?.ToString();
            // Every pixel row of the project is loaded so that the test runs in memory. A tag is
            // binned when it has pixel rows and all of them are flagged deleted. Example: a tag
            // with pixels flagged 1 and 0 is active, and one with only flagged pixels is listed.
            // Tags that never had a pixel are not listed.
            var pixels = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).ToList();
            var active = new HashSet<string>(pixels.Where(x => x.DeleteFlg != 1).Select(x => x.EngineDataID));
            var ids = pixels.Select(x => x.EngineDataID).Distinct().Where(x => x != null && !active.Contains(x)).ToList();
            if (ids.Count == 0) return new List<ec_enginedataEntity>();
            var query = ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => ids.Contains(x.EngineDataID)).WhereIF(!string.IsNullOrEmpty(filter), x => x.TagNumber.Contains(filter));
            return Fill(projectId, ProjectSugarPage.Page(query, pagination, "TagNumber ASC"), true, false);
        }

        /// <summary>
        /// 图纸上这些图元（逗号分隔的句柄）所属的位号
        /// </summary>
        public IEnumerable<ec_enginedataEntity> GetListByPixel(string projectId, string drawingFileID, string pixelCodes)
        {
            // Handles are split in the same way as the other id lists. Only pixels of this drawing
            // that are not flagged deleted count, and each tag is returned once, with type names
            // but no properties.
            var codes = ec_objecttypeBLL.Ids(pixelCodes);
            var ids = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).Where(x => x.DrawingFileID == drawingFileID && codes.Contains(x.PixelCode)).ToList()
                .Where(x => x.DeleteFlg != 1).Select(x => x.EngineDataID).Distinct().ToList();
            if (ids.Count == 0) return new List<ec_enginedataEntity>();
            return Fill(projectId, ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => ids.Contains(x.EngineDataID)).ToList(), true, false);
        }

        /// <summary>
        /// 按调用方给的条件（SQL 的 WHERE 部分）取位号
        /// </summary>
        public IEnumerable<ec_enginedataEntity> GetListBySQL(string sqlWhere, string projId)
        {
            // sqlWhere is placed into the statement as given, and a blank value gives every row.
            // The query runs on SqlSugarHelper.Db against the project's table name, and the rows
            // skip Fill.
            return SqlSugarHelper.Db.Ado.SqlQuery<ec_enginedataEntity>($"SELECT * FROM `{ProjectSugar.TableName<ec_enginedataEntity>(projId)}` WHERE {(string.IsNullOrWhiteSpace(sqlWhere) ? "1=1" : sqlWhere)}");
        }

        /// <summary>
        /// 位号在图纸上（有未删的图元）的
        /// </summary>
        public List<ec_enginedataEntity> GetListByDrawing(string projectId, string drawingFileID)
        {
            // Reuses GetList with only the drawing filter, unpaged, and fills both type names and
            // property values.
            return GetList("{ProjectId:" + Newtonsoft.Json.JsonConvert.ToString(projectId) + ",DrawingFileID:" + Newtonsoft.Json.JsonConvert.ToString(drawingFileID) + "}", null, true, true).ToList();
        }

        public ec_enginedataEntity GetEntity(string keyValue, string ProjectId)
        {
            // Returns null when no row matches; otherwise returns the row with its type names and
            // property values filled.
            var entity = ProjectDb.Query<ec_enginedataEntity>(ProjectId).First(x => x.EngineDataID == keyValue);
            return entity == null ? null : Fill(ProjectId, new List<ec_enginedataEntity> { entity }, true, true)[0];
        }

        /// <summary>
        /// 保存位号，带属性值时一并保存；修改时调用方未给（为 null）的列保留原值
        /// </summary>
        public void SaveEntity(string keyValue, ec_enginedataEntity entity, string ProjectId)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // An empty key means insert: Create stamps the record, and DataStatus defaults to
                // "00001" when it is blank.
                entity.Create();
                if (string.IsNullOrEmpty(entity.DataStatus)) entity.DataStatus = "00001";
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // On update, the stored row supplies the create stamps so that they survive the
                // full-row Update. If no row is stored, they become null, KeepStored is skipped
                // and Update still runs.
                var old = ProjectDb.Query<ec_enginedataEntity>(ProjectId).First(x => x.EngineDataID == keyValue);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.CreateUserName = old?.CreateUserName;
                if (old != null) ProjTable.KeepStored(entity, old);
                ProjectDb.Update(ProjectId, entity);
            }
            // Properties are saved on both paths, after Create or Modify has set the entity's key.
            ec_enginedata_propertyBLL.SaveTagProps(ProjectId, entity, entity.EngineDataProperty);
        }

        /// <summary>
        /// 删除位号及它的属性值、图元、关系；是箱柜的位号时（keyValue 为位号或箱柜的主键），连同箱柜一并删除
        /// </summary>
        public void DeleteEntity(string keyValue, string ProjectId)
        {
            // keyValue may be a panel id or a tag id. When a panel matches, it is deleted through
            // ec_PanelBLL, and keyValue switches to the panel's EngineerDataID so that the steps
            // below remove that tag.
            var panel = ProjectDb.Query<ec_PanelEntity>(ProjectId).First(x => x.PanelID == keyValue || x.EngineerDataID == keyValue);
            if (panel != null) { new ec_PanelBLL().DeleteEntity(ProjectId, panel.PanelID); keyValue = panel.EngineerDataID; }
            // Child rows go first, relations with the tag on either side are removed, and the tag
            // row goes last.
            ProjectDb.Delete<ec_enginedata_propertyEntity>(ProjectId, x => x.EngineDataID == keyValue);
            ProjectDb.Delete<ec_enginedata_pixelEntity>(ProjectId, x => x.EngineDataID == keyValue);
            ProjectDb.Delete<ec_enginedata_relEntity>(ProjectId, x => x.RelEngineData1ID == keyValue || x.RelEngineData2ID == keyValue);
            ProjectDb.Delete<ec_enginedataEntity>(ProjectId, x => x.EngineDataID == keyValue);
        }

        /// <summary>
        /// 改位号；新位号已有时，isCover 为 "1" 则删去已有的那个，否则报错
        /// </summary>
        public void RenameTagNumber(string projectId, string oldTagNumber, string newTagNumber, string isCover)
        {
            // The old tag is found by exact, case-sensitive TagNumber. The clash check excludes
            // the tag itself, so renaming to the same number just saves it again.
            var tag = ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.TagNumber == oldTagNumber);
            if (tag == null) throw new ExceptionEx("位号不存在：" + oldTagNumber, null);
            var exist = ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.TagNumber == newTagNumber && x.EngineDataID != tag.EngineDataID);
            if (exist != null)
            {
                if (isCover != "1") throw new ExceptionEx("位号已存在：" + newTagNumber, null);
                // With isCover "1", the clashing tag goes through DeleteEntity, taking its
                // properties, pixels, relations and any panel with it.
                DeleteEntity(exist.EngineDataID, projectId);
            }
            tag.TagNumber = newTagNumber;
            // The serial is recomputed by removing every occurrence of the type's English name
            // from the new number. Example: "PT" and "PT 101" give "101", so the serial is 101;
            // "PT-101A" leaves "-101A", which is not all digits, so the serial is 0. Without an
            // English name the serial is kept.
            string en = ProjectDb.Query<ec_objecttypeEntity>(projectId).First(x => x.ObjectTypeID == tag.ObjectTypeID)?.ObjectTypeNameEN, num = string.IsNullOrEmpty(en) ? null : newTagNumber.Replace(en, "").Trim();
            if (num != null) tag.SerialNumber = System.Text.RegularExpressions.Regex.IsMatch(num, @"^\d+$") ? num.ToInt() : 0; // as ec_enginedataController.SaveForm
            tag.Modify(tag.EngineDataID);
            ProjectDb.Update(projectId, tag);
        }

        public void UpdateDataStatus(List<ec_enginedataEntity> entitys, string ProjectId)
        {
            // Only DataStatus is copied from each item. Items whose id is not stored are skipped,
            // and a null list does nothing.
            foreach (var item in entitys ?? new List<ec_enginedataEntity>())
            {
                var tag = ProjectDb.Query<ec_enginedataEntity>(ProjectId).First(x => x.EngineDataID == item.EngineDataID);
                if (tag == null) continue;
                tag.DataStatus = item.DataStatus;
                tag.Modify(tag.EngineDataID);
                ProjectDb.Update(ProjectId, tag);
            }
        }

        /// <summary>
        /// 按主键或位号找到（找不到则新建）位号，再保存它带来的图元（按图纸与句柄）与属性值
        /// </summary>
        public void UpdatePixelAndProp(string projectId, ec_enginedataEntity entity)
        {
            // The tag is looked up by EngineDataID when one is given, and otherwise, or when that
            // finds nothing, by TagNumber ignoring case.
            var tag = string.IsNullOrEmpty(entity.EngineDataID) ? null : ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.EngineDataID == entity.EngineDataID);
            string number = entity.TagNumber?.ToUpper();
            tag = tag ?? ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.TagNumber.ToUpper() == number);
            if (tag == null)
            {
                // A new tag takes only the number, type, serial and case from the input. It gets
                // DataStatus "00001" and a fresh key from Create.
                tag = new ec_enginedataEntity { TagNumber = entity.TagNumber, ObjectTypeID = entity.ObjectTypeID, SerialNumber = entity.SerialNumber, CaseID = entity.CaseID, DataStatus = "00001" };
                tag.Create();
                ProjectDb.Insert(projectId, tag);
            }
            else if (!string.IsNullOrEmpty(entity.TagNumber) && (tag.TagNumber != entity.TagNumber || (!string.IsNullOrEmpty(entity.ObjectTypeID) && tag.ObjectTypeID != entity.ObjectTypeID)))
            {
                // An existing tag is rewritten only when the input carries a TagNumber that
                // differs, or a different non-empty type. An empty input type keeps the stored
                // type.
                tag.TagNumber = entity.TagNumber;
                tag.ObjectTypeID = string.IsNullOrEmpty(entity.ObjectTypeID) ? tag.ObjectTypeID : entity.ObjectTypeID;
                tag.Modify(tag.EngineDataID);
                ProjectDb.Update(projectId, tag);
            }
            foreach (var pixel in entity.EngineDataPixel ?? new List<ec_enginedata_pixelEntity>())
            {
                // Every pixel is bound to the resolved tag's id before Upsert, whatever id it
                // arrived with.
                pixel.EngineDataID = tag.EngineDataID;
                ec_enginedata_pixelBLL.Upsert(projectId, pixel);
            }
            // Properties are saved against the resolved tag rather than the input entity, whose
            // key may be empty.
            ec_enginedata_propertyBLL.SaveTagProps(projectId, tag, entity.EngineDataProperty);
        }

        /// <summary>
        /// 导入：有主键的修改，没有的新增；属性值一并保存
        /// </summary>
        public void SaveImportData(List<ec_enginedataEntity> listEngineData, string ProjectId)
        {
            foreach (var item in listEngineData)
            {
                // A non-empty EngineDataID makes SaveEntity update the record, and an empty one
                // makes it insert.
                SaveEntity(item.EngineDataID, item, ProjectId);
            }
        }

        /// <summary>
        /// 各项目：缺少的、为空的属性值按类型的默认值补上
        /// </summary>
        public void UpdateEngineDataByDefaultValue()
        {
            var propBll = new ec_enginedata_propertyBLL();
            foreach (var project in new ec_projectBLL().GetList())
            {
                // For each project, missing default rows are inserted before empty values are
                // updated.
                propBll.InsertEnginePropByDefault(project.ProjectId);
                propBll.UpdateEnginePropByDefault(project.ProjectId);
            }
        }

        /// <summary>
        /// 锁定（action 为 "1" 或 "lock"）或解锁位号
        /// </summary>
        public Task LockTag(string projectId, string id, string action)
        {
            // The work runs as a task, so callers must wait on it to see the change or any
            // exception. A missing tag ends the task without an error.
            return Task.Run(() =>
            {
                var tag = ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.EngineDataID == id);
                if (tag == null) return;
                // Any other action, including null, unlocks the tag. Only Locked changes; Modify
                // is not called.
                tag.Locked = action == "1" || string.Equals(action, "lock", StringComparison.OrdinalIgnoreCase) ? "1" : "0";
                ProjectDb.Update(projectId, tag);
            });
        }

        /// <summary>
        /// 同项目已有位号 tagNumber、但对象类型不是 typeName 时为 true；supply 给出它的“电缆供货类型”
        /// </summary>
        public bool CheckTagExist(string projId, string tagNumber, string typeName, ref string supply)
        {
            // The lookup ignores case, and a null tagNumber throws at ToUpper. supply is set only
            // on the path that returns true.
            string number = tagNumber.ToUpper();
            var tag = ProjectDb.Query<ec_enginedataEntity>(projId).First(x => x.TagNumber.ToUpper() == number);
            if (tag == null) return false;
            string existType = ProjectDb.Query<ec_objecttypeEntity>(projId).First(x => x.ObjectTypeID == tag.ObjectTypeID)?.ObjectTypeName;
            // The type names are compared exactly. An unknown type gives null, which counts as
            // different from any non-null typeName.
            if (existType == typeName) return false;
            supply = GetProp(projId, tag, "电缆供货类型") ?? "";
            return true;
        }

        /// <summary>
        /// 图纸上的位号缺了哪些必填属性：Excel（位号、对象类型、属性）
        /// </summary>
        public byte[] CheckIsRequiredPropsByDrawing(string projectId, string drawingId)
        {
            var tags = GetListByDrawing(projectId, drawingId);
            // Required properties are fetched only for the types present on the drawing.
            var required = new ec_objecttypepBLL().GetObjectTypePById(string.Join(",", tags.Select(x => x.ObjectTypeID).Distinct()), projectId).Where(x => x.IsRequired == 1).ToList();
            var rows = new List<string[]> { new[] { "位号", "对象类型", "缺少的必填属性" } };
            foreach (var tag in tags)
            {
                // A tag gets one row for each required property of its type that is missing from
                // its filled properties or has an empty value, matched by property name.
                foreach (var p in required.Where(x => x.ObjectTypeID == tag.ObjectTypeID && string.IsNullOrEmpty(tag.EngineDataProperty.FirstOrDefault(v => v.PropertyName == x.PropertyName)?.PropertyValue)))
                {
                    rows.Add(new[] { tag.TagNumber, tag.ObjectTypeName, p.PropertyName });
                }
            }
            return Workbook("必填属性检查", rows);
        }

        /// <summary>
        /// 位号图元的坐标：Excel（位号、对象类型、图纸、句柄、最小/最大 X、Y）
        /// </summary>
        public byte[] ExportExcel(string projectId, ExportType exportType)
        {
            // The rows come from GetList, unpaged, with type names. Equipment keeps tags whose
            // type name does not end with 电缆, and Cable keeps those that do; a null type name
            // counts as equipment.
            var tags = GetList("{ProjectId:" + Newtonsoft.Json.JsonConvert.ToString(projectId) + "}", null, true).ToList()
                .FindAll(x => exportType == ExportType.All || (exportType == ExportType.Cable) == (x.ObjectTypeName ?? "").EndsWith("电缆"));
            // Pixel rows are loaded once and matched per tag in memory, so a tag with no live
            // pixel adds no row.
            var pixels = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).ToList().Where(x => x.DeleteFlg != 1).ToList();
            var rows = new List<string[]> { new[] { "位号", "对象类型", "图纸", "句柄", "MinPointX", "MinPointY", "MaxPointX", "MaxPointY" } };
            foreach (var tag in tags)
            {
                rows.AddRange(pixels.Where(x => x.EngineDataID == tag.EngineDataID).Select(p => new[] { tag.TagNumber, tag.ObjectTypeName, p.DrawingFileID, p.PixelCode, p.MinPointX, p.MinPointY, p.MaxPointX, p.MaxPointY }));
            }
            return Workbook("Coordinates", rows);
        }

        internal static string GetProp(string projectId, ec_enginedataEntity tag, string name)
        {
            // Loads the tag's properties and returns the first value with this name, or null when
            // there is none.
            return new ec_enginedata_propertyBLL().GetEnginePropById(projectId, tag.EngineDataID).FirstOrDefault(x => x.PropertyName == name)?.PropertyValue;
        }

        /// <summary>
        /// 一张表的 xlsx
        /// </summary>
        internal static byte[] Workbook(string sheetName, List<string[]> rows)
        {
            var book = new XSSFWorkbook();
            var sheet = book.CreateSheet(sheetName);
            // Row 0 is the header row. Every value is written as text, and null becomes an empty
            // string.
            for (int r = 0; r < rows.Count; r++)
            {
                var row = sheet.CreateRow(r);
                for (int c = 0; c < rows[r].Length; c++) row.CreateCell(c).SetCellValue(rows[r][c] ?? "");
            }
            using (var ms = new MemoryStream())
            {
                // The second argument leaves the MemoryStream open, so ToArray can still read it
                // afterwards.
                book.Write(ms, true);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// 带出类型名称、英文名、路径与当前工况的属性值
        /// </summary>
        private static List<ec_enginedataEntity> Fill(string projectId, List<ec_enginedataEntity> list, bool withType, bool withProps)
        {
            // An empty list returns at once, which also avoids a property fetch with an empty id
            // list.
            if (list.Count == 0) return list;
            if (withType)
            {
                // Every type is loaded once. A tag with an unknown type gets null names and path.
                var types = ProjectDb.Query<ec_objecttypeEntity>(projectId).ToList();
                list.ForEach(x =>
                {
                    var t = types.FirstOrDefault(y => y.ObjectTypeID == x.ObjectTypeID);
                    x.ObjectTypeName = t?.ObjectTypeName; x.ObjectTypeNameEN = t?.ObjectTypeNameEN; x.FullPathCN = t?.FullPathCN;
                });
            }
            if (withProps)
            {
                // The properties of all tags are fetched in one call with comma-joined ids and
                // then split per tag; a tag without properties gets an empty list.
                var props = new ec_enginedata_propertyBLL().GetEnginePropById(projectId, string.Join(",", list.Select(x => x.EngineDataID))).ToList();
                list.ForEach(x => x.EngineDataProperty = props.FindAll(p => p.EngineDataID == x.EngineDataID));
            }
            return list;
        }
    }
}
