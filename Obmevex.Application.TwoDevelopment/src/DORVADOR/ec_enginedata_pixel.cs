/*
 * Reads and writes the pixel rows that place tags on drawings, and checks drawings before check-in
 * and before publishing. Check-in runs through SavePixels. Stored pixels on the drawing whose
 * handles are no longer sent get DeleteFlg = 1, each sent pixel is upserted by drawing and handle,
 * and any property values it carries go to SaveTagProps under the tag's current case. Reads go
 * through the service's GetList, which drops soft-deleted rows unless asked not to and attaches
 * the tag number, type ID and type name. The checks compare property names with the property
 * table, look for required values with no content, and list cable ends whose tags are on no
 * drawing.
 */
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    public interface ec_enginedata_pixelIBLL
    {
        IEnumerable<ec_enginedata_pixelEntity> GetList(string queryJson);
        IEnumerable<ec_enginedata_pixelEntity> GetEnginePixelById(string ProjectId, string EngineDataID);
        IEnumerable<ec_enginedata_pixelEntity> GetDrawingEnginePixel(string queryJson);
        void SavePixels(List<ec_enginedata_pixelEntity> pixels, string projectId, string drawingFileID);
        void SavePixelsWeb(string engineDataID, List<ec_enginedata_pixelEntity> entity, string ProjectId);
    }

    /// <summary>
    /// 位号在图纸上的图元。删除只置 DeleteFlg = 1
    /// </summary>
    public class ec_enginedata_pixelBLL : ec_enginedata_pixelIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、EngineDataID、DrawingFileID、PixelCode（未删的）
        /// </summary>
        public IEnumerable<ec_enginedata_pixelEntity> GetList(string queryJson)
        {
            // Passes includeDeleted = false, so soft-deleted pixels never appear in this list.
            return new ec_enginedata_pixelService().GetList(queryJson, false);
        }

        public IEnumerable<ec_enginedata_pixelEntity> GetEnginePixelById(string ProjectId, string EngineDataID)
        {
            // The DeleteFlg filter runs in memory after loading, and a null flag counts as live.
            // Unlike GetList, no tag number or type is attached.
            return ProjectDb.Query<ec_enginedata_pixelEntity>(ProjectId).Where(x => x.EngineDataID == EngineDataID).ToList().Where(x => x.DeleteFlg != 1).ToList();
        }

        /// <summary>
        /// 图纸上的图元带位号信息；queryJson：ProjectId、DrawingFileID、DrawingCatalogueID（目录下的图纸）、ObjectTypeID
        /// </summary>
        public IEnumerable<ec_enginedata_pixelEntity> GetDrawingEnginePixel(string queryJson)
        {
            var q = queryJson.ToJObject();
            string projectId = q["ProjectId"]?.ToString(), dwg = q["DrawingFileID"]?.ToString(), catalogue = q["DrawingCatalogueID"]?.ToString(), typeId = q["ObjectTypeID"]?.ToString();
            var dwgIds = new List<string>();
            // A DrawingFileID takes precedence over a catalogue. For example,
            // {"DrawingCatalogueID":"C1"} collects every drawing ID in C1, and if neither key is
            // given the list stays empty.
            if (!string.IsNullOrEmpty(dwg)) dwgIds.Add(dwg);
            else if (!string.IsNullOrEmpty(catalogue)) dwgIds = ProjectDb.Query<ec_drawing_fileEntity>(projectId).Where(x => x.DrawingCatalogueID == catalogue).Select(x => x.DrawingFileID).ToList();
            // With no drawings to search, an empty list is returned without querying pixels.
            if (dwgIds.Count == 0) return new List<ec_enginedata_pixelEntity>();
            var pixels = new ec_enginedata_pixelService().GetList(projectId, query => query.Where(x => dwgIds.Contains(x.DrawingFileID)), false);
            // Keeps only pixels linked to a tag. ObjectTypeID here comes from the tag attached by
            // the service, and an empty typeId keeps every type.
            pixels = pixels.FindAll(x => x.EngineDataID != null && (string.IsNullOrEmpty(typeId) || x.ObjectTypeID == typeId));
            // Property lists are set to empty rather than loaded.
            pixels.ForEach(x => x.EngineDataProperty = new List<ec_enginedata_propertyEntity>());
            return pixels;
        }

        /// <summary>
        /// 检入图纸：图上的图元按句柄新增或修改（含所带属性值），图上已没有的置为删除
        /// </summary>
        public void SavePixels(List<ec_enginedata_pixelEntity> pixels, string projectId, string drawingFileID)
        {
            var codes = pixels.Select(x => x.PixelCode).ToList();
            // Finds live rows on this drawing whose handle is not in the incoming list. For
            // example, stored A, B, C and incoming A, C flags only B. Rows that are already
            // deleted are excluded, and Upsert later revives them if their handle is sent again.
            var gone = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).Where(x => x.DrawingFileID == drawingFileID).ToList().FindAll(x => x.DeleteFlg != 1 && !codes.Contains(x.PixelCode));
            // Modify with the row's own key only refreshes the update stamps.
            gone.ForEach(x => { x.DeleteFlg = 1; x.Modify(x.EngineDataPixelID); });
            ProjectDb.Update(projectId, gone);
            foreach (var pixel in pixels)
            {
                // Forces the drawing ID so that Upsert matches handles within this drawing, even
                // when the caller left it unset.
                pixel.DrawingFileID = drawingFileID;
                Upsert(projectId, pixel);
                // A null property list skips saving. The tag must exist in the project, or its
                // values are dropped.
                if (pixel.EngineDataProperty != null && !string.IsNullOrEmpty(pixel.EngineDataID))
                {
                    var tag = ProjectDb.Query<ec_enginedataEntity>(projectId).First(x => x.EngineDataID == pixel.EngineDataID);
                    if (tag != null) ec_enginedata_propertyBLL.SaveTagProps(projectId, tag, pixel.EngineDataProperty);
                }
            }
        }

        /// <summary>
        /// 以 entity 替换位号的图元
        /// </summary>
        public void SavePixelsWeb(string engineDataID, List<ec_enginedata_pixelEntity> entity, string ProjectId)
        {
            // Removes every pixel row of this tag outright, on all drawings and including
            // soft-deleted ones, before inserting the replacements. A null list therefore only
            // deletes.
            ProjectDb.Delete<ec_enginedata_pixelEntity>(ProjectId, x => x.EngineDataID == engineDataID);
            foreach (var pixel in entity ?? new List<ec_enginedata_pixelEntity>())
            {
                // Every row gets a new key, so keys sent by the caller are not kept.
                pixel.Create();
                pixel.EngineDataID = engineDataID;
                pixel.DeleteFlg = 0;
                ProjectDb.Insert(ProjectId, pixel);
            }
        }

        /// <summary>
        /// 图元上的属性名都在属性表中时为 true；否则 msg 列出不在的
        /// </summary>
        public bool CheckPropWhenCheckIn(List<ec_enginedata_pixelEntity> pixels, string drawingFileID, string projectId, ref string msg)
        {
            var names = new HashSet<string>(ProjectDb.Query<ec_propertyEntity>(projectId).Select(x => x.PropertyName).ToList());
            // Pixels with null property lists are skipped and blank names are ignored. Distinct
            // reports each unknown name once.
            var missing = pixels.Where(x => x.EngineDataProperty != null).SelectMany(x => x.EngineDataProperty).Select(x => x.PropertyName)
                .Where(x => !string.IsNullOrEmpty(x) && !names.Contains(x)).Distinct().ToList();
            if (missing.Count == 0) return true;
            // msg is written only when the result is false. On success, the caller's value is left
            // unchanged.
            msg = "属性表中没有这些属性：" + string.Join(",", missing);
            return false;
        }

        /// <summary>
        /// 同 CheckPropWhenCheckIn（只校验，不保存）
        /// </summary>
        public bool IfLayoutPixelValid(List<ec_enginedata_pixelEntity> pixels, string drawingFileID, string projectId, out string msg)
        {
            // Clearing msg first means a true result returns msg as null.
            msg = null;
            return CheckPropWhenCheckIn(pixels, drawingFileID, projectId, ref msg);
        }

        /// <summary>
        /// 出版前：图上位号的必填属性都有值时为 true；否则 msg 列出缺的（位号.属性）
        /// </summary>
        public bool IsNotEmptyOfProInPublish(string drawingFileID, string projectId, string revision, out string msg)
        {
            var tags = new ec_enginedataBLL().GetListByDrawing(projectId, drawingFileID);
            // Collects the property definitions of every object type on the drawing, joined as a
            // comma-separated ID list, and keeps those with IsRequired == 1.
            var required = new ec_objecttypepBLL().GetObjectTypePById(string.Join(",", tags.Select(x => x.ObjectTypeID).Distinct()), projectId).Where(x => x.IsRequired == 1).ToList();
            // For each tag, finds required properties of its type whose first row with that name
            // is missing or has an empty value. For example, tag P-101 with no Flow row produces
            // "P-101.Flow".
            var missing = tags.SelectMany(t => required.Where(r => r.ObjectTypeID == t.ObjectTypeID && string.IsNullOrEmpty(t.EngineDataProperty.FirstOrDefault(p => p.PropertyName == r.PropertyName)?.PropertyValue))
                .Select(r => t.TagNumber + "." + r.PropertyName)).ToList();
            // msg is null when nothing is missing.
            msg = missing.Count == 0 ? null : "版本" + revision + "出版前，这些必填属性没有值：" + string.Join(",", missing);
            return missing.Count == 0;
        }

        /// <summary>
        /// 图上的电缆，其两端所连位号没有画在任何图纸上的：Excel（电缆、端、位号）；都画了时为 null
        /// </summary>
        public byte[] CheckTagIsNotExistInOtherDrawings(string projectId, string drawingFileID)
        {
            // Cables are tags on this drawing whose type name ends in 电缆. A null name is treated
            // as "".
            var cables = new ec_enginedataBLL().GetListByDrawing(projectId, drawingFileID).FindAll(x => (x.ObjectTypeName ?? "").EndsWith("电缆"));
            // Tag IDs with at least one live pixel on any drawing in the project, this drawing
            // included.
            var drawn = new HashSet<string>(ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).ToList().Where(x => x.DeleteFlg != 1).Select(x => x.EngineDataID));
            var rels = new ec_enginedata_relBLL();
            var rows = new List<string[]> { new[] { "电缆", "端", "位号" } };
            foreach (var cable in cables)
            {
                // Item1 and Item2 are used as the start and end tag IDs checked against the drawn
                // set. Item3 and Item4 are written to the tag column of the report.
                var conn = rels.GetCableConnIds(cable.EngineDataID, projectId);
                // A null end is skipped, so unconnected ends are not reported.
                if (conn.Item1 != null && !drawn.Contains(conn.Item1)) rows.Add(new[] { cable.TagNumber, "起始", conn.Item3 });
                if (conn.Item2 != null && !drawn.Contains(conn.Item2)) rows.Add(new[] { cable.TagNumber, "终止", conn.Item4 });
            }
            // rows starts with the header row, so a count of 1 means every end is drawn and the
            // result is null.
            return rows.Count == 1 ? null : ec_enginedataBLL.Workbook("ShortageOfCables", rows);
        }

        /// <summary>
        /// 按图纸与句柄新增或修改一个图元（恢复已删的）
        /// </summary>
        internal static void Upsert(string projectId, ec_enginedata_pixelEntity pixel)
        {
            // Matches by drawing and handle including soft-deleted rows, so a handle drawn again
            // reuses its old key.
            var existing = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).First(x => x.DrawingFileID == pixel.DrawingFileID && x.PixelCode == pixel.PixelCode);
            // Marks the pixel live in both branches, which revives a previously deleted handle.
            pixel.DeleteFlg = 0;
            if (existing == null)
            {
                pixel.Create();
                ProjectDb.Insert(projectId, pixel);
            }
            else
            {
                // Keeps the stored key and copies the stored creation stamps onto the incoming
                // object, so the update writes them back instead of the incoming values.
                pixel.Modify(existing.EngineDataPixelID);
                pixel.CreateTime = existing.CreateTime;
                pixel.CreateUserID = existing.CreateUserID;
                // Only LibraryFileID falls back to the stored value when null. Other fields are
                // taken as sent.
                pixel.LibraryFileID = pixel.LibraryFileID ?? existing.LibraryFileID;
                ProjectDb.Update(projectId, pixel);
            }
        }
    }

    public class ec_enginedata_pixelService
    {
        /// <summary>
        /// 图元带位号与类型；queryJson：ProjectId、EngineDataID、DrawingFileID、PixelCode；includeDeleted 连已删的
        /// </summary>
        public IEnumerable<ec_enginedata_pixelEntity> GetList(string queryJson, bool includeDeleted)
        {
            var q = queryJson.ToJObject();
            string id = q["EngineDataID"]?.ToString(), dwg = q["DrawingFileID"]?.ToString(), code = q["PixelCode"]?.ToString();
            // Each filter applies only when its key is non-empty. With none given, every pixel of
            // the project is returned.
            return GetList(q["ProjectId"]?.ToString(), query => query.WhereIF(!string.IsNullOrEmpty(id), x => x.EngineDataID == id)
                .WhereIF(!string.IsNullOrEmpty(dwg), x => x.DrawingFileID == dwg).WhereIF(!string.IsNullOrEmpty(code), x => x.PixelCode == code), includeDeleted);
        }

        internal List<ec_enginedata_pixelEntity> GetList(string projectId, System.Func<SqlSugar.ISugarQueryable<ec_enginedata_pixelEntity>, SqlSugar.ISugarQueryable<ec_enginedata_pixelEntity>> filter, bool includeDeleted)
        {
            // The caller's filter is applied in the query. The soft-delete filter runs in memory
            // afterwards.
            var pixels = filter(ProjectDb.Query<ec_enginedata_pixelEntity>(projectId)).ToList().FindAll(x => includeDeleted || x.DeleteFlg != 1);
            var ids = pixels.Select(x => x.EngineDataID).Distinct().ToList();
            // An empty result returns early without loading tags or types.
            if (ids.Count == 0) return pixels;
            var tags = ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => ids.Contains(x.EngineDataID)).ToList();
            // Loads all object types of the project once and matches them in memory for each
            // pixel.
            var types = ProjectDb.Query<ec_objecttypeEntity>(projectId).ToList();
            foreach (var p in pixels)
            {
                var tag = tags.FirstOrDefault(t => t.EngineDataID == p.EngineDataID);
                // Pixels whose tag is not found get null number and type.
                p.TagNumber = tag?.TagNumber; p.ObjectTypeID = tag?.ObjectTypeID;
                p.ObjectTypeName = types.FirstOrDefault(t => t.ObjectTypeID == tag?.ObjectTypeID)?.ObjectTypeName;
            }
            return pixels;
        }

        /// <summary>
        /// 给位号 tagId 加一个图元（复制图纸时用）
        /// </summary>
        public void SavePixelBatch(string tagId, ec_enginedata_pixelEntity addPixel, string ProjectId)
        {
            // Create gives a fresh key, so the key the pixel carried from its source drawing is
            // not reused.
            addPixel.Create();
            addPixel.EngineDataID = tagId;
            addPixel.DeleteFlg = 0;
            ProjectDb.Insert(ProjectId, addPixel);
        }
    }
}
