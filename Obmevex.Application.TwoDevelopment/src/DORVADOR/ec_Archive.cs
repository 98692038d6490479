/*
 * Takes a snapshot of a drawing at publish time. It copies the pixels on the drawing file, the
 * engineering data they point to, the property values of that data and every relation touching it
 * into archive tables, each row tagged with the publish record id. Each archive type derives from
 * the live entity and adds DrawingPublishID, so Copy can move every read-write property across by
 * reflection. Delete removes all four archive sets for one publish record.
 */
using SqlSugar;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>Engineering data as it stood when a drawing was published (DrawingPublishID).</summary>
    [SugarTable("ec_Archive_enginedata")]
    public class ec_Archive_enginedata2 : ec_enginedataEntity { public string DrawingPublishID { get; set; } }

    /// <summary>A pixel of a published drawing as it stood at publishing.</summary>
    [SugarTable("ec_Archive_Pixel")]
    public class ec_Archive_Pixel : ec_enginedata_pixelEntity { public string DrawingPublishID { get; set; } }

    /// <summary>A property value as it stood at publishing.</summary>
    [SugarTable("ec_Archive_Property")]
    public class ec_Archive_Property : ec_enginedata_propertyEntity { public string DrawingPublishID { get; set; } }

    /// <summary>A relation as it stood at publishing.</summary>
    [SugarTable("ec_Archive_Rel")]
    public class ec_Archive_Rel : ec_enginedata_relEntity { public string DrawingPublishID { get; set; } }

    /// <summary>The archive kept per publish record: what is drawn on the drawing at the moment it is published.</summary>
    public static class ec_Archive
    {
        public static void Save(string projectId, string drawingPublishID, string drawingFileID)
        {
            // DeleteFlg is filtered in memory after the query, and a pixel is left out only when
            // DeleteFlg is 1.
            var pixels = ProjectDb.Query<ec_enginedata_pixelEntity>(projectId).Where(x => x.DrawingFileID == drawingFileID).ToList().Where(x => x.DeleteFlg != 1).ToList();
            var ids = pixels.Select(x => x.EngineDataID).Distinct().ToList();
            // The pixel insert runs even when no pixels remain; Insert with an empty list writes
            // nothing.
            ProjectDb.Insert(projectId, Copy<ec_enginedata_pixelEntity, ec_Archive_Pixel>(pixels, drawingPublishID, (a, id) => a.DrawingPublishID = id));
            // With no engineering data on the drawing there is nothing else to archive, and
            // returning here also avoids queries with an empty id list.
            if (ids.Count == 0) return;
            var datas = ProjectDb.Query<ec_enginedataEntity>(projectId).Where(x => ids.Contains(x.EngineDataID)).ToList();
            ProjectDb.Insert(projectId, Copy<ec_enginedataEntity, ec_Archive_enginedata2>(datas, drawingPublishID, (a, id) => a.DrawingPublishID = id));
            var props = ProjectDb.Query<ec_enginedata_propertyEntity>(projectId).Where(x => ids.Contains(x.EngineDataID)).ToList();
            ProjectDb.Insert(projectId, Copy<ec_enginedata_propertyEntity, ec_Archive_Property>(props, drawingPublishID, (a, id) => a.DrawingPublishID = id));
            // A relation is archived when either of its ends is on the drawing, so its other end
            // may be data that is not archived here.
            var rels = ProjectDb.Query<ec_enginedata_relEntity>(projectId).Where(x => ids.Contains(x.RelEngineData1ID) || ids.Contains(x.RelEngineData2ID)).ToList();
            ProjectDb.Insert(projectId, Copy<ec_enginedata_relEntity, ec_Archive_Rel>(rels, drawingPublishID, (a, id) => a.DrawingPublishID = id));
        }

        public static void Delete(string projectId, string drawingPublishID)
        {
            ProjectDb.Delete<ec_Archive_Pixel>(projectId, x => x.DrawingPublishID == drawingPublishID);
            ProjectDb.Delete<ec_Archive_enginedata2>(projectId, x => x.DrawingPublishID == drawingPublishID);
            ProjectDb.Delete<ec_Archive_Property>(projectId, x => x.DrawingPublishID == drawingPublishID);
            ProjectDb.Delete<ec_Archive_Rel>(projectId, x => x.DrawingPublishID == drawingPublishID);
        }

        /// <summary>
        /// Only the properties of T are copied, so DrawingPublishID, which TArchive declares, is
        /// set through setPublish. Values are assigned rather than cloned, so reference-typed
        /// properties are shared with the source row.
        /// </summary>
        private static List<TArchive> Copy<T, TArchive>(List<T> rows, string drawingPublishID, System.Action<TArchive, string> setPublish) where TArchive : T, new()
        {
            var props = typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite).ToList();
            return rows.Select(row =>
            {
                var archive = new TArchive();
                props.ForEach(p => p.SetValue(archive, p.GetValue(row)));
                setPublish(archive, drawingPublishID);
                return archive;
            }).ToList();
        }
    }
}
