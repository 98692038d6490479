/*
 * Serves HTTP endpoints for engine-data tags: their drawing pixels, cable and terminal connection
 * tables, new serial numbers, locking, quick pixel assignment and Excel checks and exports. Most
 * actions create a BLL object per request and return its result through Success, and several wrap
 * the work in try/catch so that an exception message goes back through Fail. The cable-connection
 * actions that work per tag first load whole per-project tables and the MCCB reference breakers
 * once. They then hand those lists to GetTagCableConns for each tag, so the per-tag work runs in
 * memory. Per-project table names come from ProjectSugar.TableName, except in QuickAssign, which
 * builds the pixel table name from the project's ProjectIndex.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 仿真引擎API,提供引擎接口调用
    /// </summary>
    [HandlerApiLogin(FilterMode.Enforce)]
    [RoutePrefix("api/EnginedataApi")]
    [TokenAuthorize]
    public class EnginedataApiController : WebApiControllerBase
    {
        #region 调用方法

        /// <summary>
        /// Escapes a value so it can sit inside a JSON string literal in the hand-built filter
        /// strings below. For example, a value a"b becomes a\"b, so the quote cannot end the string
        /// early or add a key to the filter.
        /// </summary>
        private static string JsonValue(string value)
        {
            return System.Web.HttpUtility.JavaScriptStringEncode(value);
        }

        [HttpPost]
        public IHttpActionResult UpdateEnginedataPropertyByDefaultValue()
        {
            // The BLL applies the default values itself; this action only turns success into a
            // fixed message and any exception into Fail with its message.
            try
            {
                var bll = new ec_enginedataBLL();
                bll.UpdateEngineDataByDefaultValue();
                return Success("更新成功");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        /// <summary>
        /// 获取对象所对应的像素对象
        /// </summary>
        /// <param name="projectId">项目ID</param>
        /// <param name="EngineDataID">对象ID</param>
        [HttpGet]
        [ResponseType(typeof(TreeModelLite))]
        public IHttpActionResult GetTagPixelsById(string projectId, string EngineDataID)
        {
            try
            {
                var list = new List<TreeModelLite>();
                var tagbll = new ec_enginedata_pixelBLL();
                // The filter is a JSON object with ProjectId and EngineDataID keys, and both
                // values are escaped first. The list created above is not part of the response;
                // the BLL result is returned as is.
                var tags = tagbll.GetList($"{{\"ProjectId\":\"{JsonValue(projectId)}\",\"EngineDataID\":\"{JsonValue(EngineDataID)}\"}}");
                return Success(tags);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 系统连接表（含未知设备）
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="systemName"></param>
        /// <param name="breakerType">MOTOR/MCC/MCCB/Fuse/Fuse-MOTOR</param>
        [HttpPost]
        public async Task<IHttpActionResult> GetTagCableConnsBySystemAsync(string projectId, string systemName, string breakerType, string StyleType,[FromBody] string DwgIDs)
        {
            List<ec_enginedataEquipBrief> res = new List<ec_enginedataEquipBrief>();
            // A missing body ends the request with an empty success before any BLL work. The unit
            // variant below has no such check.
            if (DwgIDs ==null)
                return Success(null);

            ec_enginedata_relBLL relBll = new ec_enginedata_relBLL();
            // StyleType "1" and "2" both clear breakerType, so the BLL receives an empty type. "0"
            // and any other value, including null, leave the caller's breakerType unchanged.
            switch (StyleType)
            {
                case "1":
                    breakerType = "";//不选也是要计算的           
                    break;
                case "2":
                    breakerType = "";
                    break;
                case "0":
                    break;
            }

            // All connection work, including the drawing-ID filter, happens in the BLL; this
            // action only prepares breakerType.
            var records = await relBll.GetTagCableConnsBySystem(projectId, systemName, breakerType, DwgIDs);
            return Success(records);
        }

        /// <summary>
        /// 单元连接表
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="unitName"></param>
        /// <param name="breakerType">MOTOR/MCC/MCCB/Fuse/Fuse-MOTOR</param>
        [HttpPost]
        public async Task<IHttpActionResult> GetTagCableConnsByUnitAsync(string projectId, string unitName, string breakerType, string StyleType,[FromBody] string DwgIDs)
        {

            List<ec_enginedataEquipBrief> res = new List<ec_enginedataEquipBrief>();
            ec_enginedata_relBLL relBll = new ec_enginedata_relBLL();
            // The unit name arrives URL-encoded and is decoded before it reaches the BLL, so names
            // with reserved characters match their stored form.
            unitName = WebHelper.UrlDecode(unitName);
            Stopwatch sw = Stopwatch.StartNew();

            sw.Start();
            // Same StyleType rule as the system table: "1" and "2" send an empty breakerType;
            // anything else passes it through.
            switch (StyleType)
            {
                case "1":
                    breakerType = "";//不选也是要计算的           
                    break;
                case "2":
                    breakerType = "";
                    break;
                case "0":
                    break;
            }

            // The DwgIDs body goes to the BLL without a null check, unlike the system variant.
            var records = await relBll.GetTagCableConnsByUnit(projectId, unitName, breakerType, DwgIDs);
            sw.Stop();
            // The elapsed milliseconds are only held in a local; the response carries just the
            // records.
            var time = sw.ElapsedMilliseconds.ToString();
            return Success(records);
        }

        /// <summary>
        /// 获取对象连接表-按Id
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="breakerType"></param>
        /// <param name="StyleType"></param>
        /// <param name="Ids">对象ID列表,图纸ID列表</param>
        /// <returns></returns>
        [HttpPost]
        public async Task<IHttpActionResult> GetTagCableConnsByIdsAsync(string projectId, string breakerType, string StyleType,[FromBody] List<string> Ids)
        {
            // The body must be a list of at least two strings: index 0 holds comma-separated tag
            // IDs and index 1 holds comma-separated drawing IDs. A shorter list throws here,
            // before any query runs.
            var Enginedataids = Ids[0];
            var DwgIds= Ids[1];
            List<ec_enginedataEquipBrief> res = new List<ec_enginedataEquipBrief>();
            ec_enginedata_relBLL relBll = new ec_enginedata_relBLL();
            var propTbName = ProjectSugar.TableName<ec_enginedata_propertyEntity>(projectId);
            var TbName = ProjectSugar.TableName<ec_enginedataEntity>(projectId);
            // Every table load below reads the whole per-project table once, so each
            // GetTagCableConns call in the loop can search these lists instead of querying per
            // tag.
            var allTag = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(TbName).ToList();
            // The reference breakers are limited to MCCB and sorted by Capacity_Max in ascending
            // order. The shared table is queried without a project table name.
            var RefCBs = SqlSugarHelper.Db.Queryable<ec_RefCircuitBreakerEntity>().Where(
                 x => x.breakerType == "MCCB"
                ).OrderBy(x => x.Capacity_Max).ToList();
            var cbTbName = ProjectSugar.TableName<ec_CircuitBreakerEntity>(projectId);
            var allCBs = SqlSugarHelper.Db.Queryable<ec_CircuitBreakerEntity>().AS(cbTbName).ToList();

            var relTbName = ProjectSugar.TableName<ec_enginedata_relEntity>(projectId);
            var allRels = SqlSugarHelper.Db.Queryable<ec_enginedata_relEntity>().AS(relTbName).ToList();
            var pixelTbName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(projectId);
            // Pixels with DeleteFlg 1 are left out, so soft-deleted placements do not count as a
            // tag being on a drawing.
            var allPixels = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTbName).Where(x => x.DeleteFlg != 1).ToList();
            var relTypeTbName = ProjectSugar.TableName<ec_reltypeEntity>(projectId);
            // Picks the first relation type whose RelType is the string "0". If none exists, null
            // is passed on.
            var relType = SqlSugarHelper.Db.Queryable<ec_reltypeEntity>().AS(relTypeTbName).ToList().FirstOrDefault(x => x.RelType == 0.ToString());
            var propBll = new ec_enginedata_propertyBLL();
            var allTagProps = SqlSugarHelper.Db.Queryable<ec_enginedata_propertyEntity>().AS(propTbName).ToList();
            var tagIds = new List<string>();
            tagIds.AddRange(Enginedataids.Split(','));
            var tagsOnDwgRange = new List<string>();
            // Only a non-empty DwgIds narrows the tag list. Split always yields at least one
            // element, so the Count check is always true once the string is non-empty.
            if (!string.IsNullOrEmpty(DwgIds) && DwgIds.Split(',').Count() > 0)
            {
                // Collects the distinct tags that have an undeleted pixel on any listed drawing,
                // then keeps only the requested tags among them. Intersect also removes duplicate
                // IDs. For example, tags "A,B,C" with pixels for B, C and D on the drawings leaves
                // B and C.
                tagsOnDwgRange = allPixels.Where(x => DwgIds.Split(',').Contains(x.DrawingFileID)).Select(x => x.EngineDataID).Distinct().ToList();
                tagIds = (tagIds.Intersect(tagsOnDwgRange)).ToList();
            }
            // Same StyleType rule as the other connection tables: "1" and "2" clear breakerType
            // before it reaches GetTagCableConns.
            switch (StyleType)
            {
                case "1":
                    breakerType = "";//不选也是要计算的           
                    break;
                case "2":
                    breakerType = "";
                    break;
                case "0":
                    break;
            }
            var dataitembll = new ec_dataitemBLL();
            // Loads the detail items of the "Be_DrawingSystem" data item for the project. They are
            // passed to each tag's calculation.
            var systems = dataitembll.GetDetailList("Be_DrawingSystem", "", projectId, true);
            // Tags are processed one after another. Each call gets only the breakers whose PDBId
            // is that tag, together with the shared preloaded lists and the drawing-range tag
            // list.
            foreach (var id in tagIds)
            {
                var CBs = allCBs.Where(x => x.PDBId == id).ToList();
                var res1 = await relBll.GetTagCableConns(projectId, id, breakerType, RefCBs, allTag, CBs, allRels, allPixels, relType, allTagProps, tagsOnDwgRange,systems);
                res.Add(res1);
            }

            // The combined results are sorted by SystemName, whatever order the tag IDs came in.
            return Success(res.OrderBy(X=>X.SystemName).ToList());
        }

        /// <summary>
        /// 获取对象连接表-按Pixel
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="Pixels"></param>
        /// <param name="dwgId"></param>
        /// <returns></returns>
        public async Task<IHttpActionResult> GetTagCableConnsByPixelsAsync(string projectId, string Pixels, string dwgId)
        {
            List<ec_enginedataEquipBrief> res = new List<ec_enginedataEquipBrief>();
            ec_enginedata_relBLL relBll = new ec_enginedata_relBLL();
            var pixelTbName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(projectId);
            // Pixels is a comma-separated list of pixel codes. The query matches them only on the
            // given drawing, including soft-deleted pixel rows, and reduces them to distinct tag
            // IDs.
            var list_pixel = Pixels.Split(',').ToList();
            var Ids = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTbName).Where(x => x.DrawingFileID == dwgId && list_pixel.Contains(x.PixelCode)).Select(X => X.EngineDataID).Distinct().ToList();

            var propTBName = ProjectSugar.TableName<ec_enginedata_propertyEntity>(projectId);
            var TbName = ProjectSugar.TableName<ec_enginedataEntity>(projectId);
            var allTag = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(TbName).ToList();
            var RefCBs = SqlSugarHelper.Db.Queryable<ec_RefCircuitBreakerEntity>().Where(
                    x => x.breakerType == "MCCB"
                   ).OrderBy(x => x.Capacity_Max).ToList();
            var cbTbName = ProjectSugar.TableName<ec_CircuitBreakerEntity>(projectId);
            var allCBs = SqlSugarHelper.Db.Queryable<ec_CircuitBreakerEntity>().AS(cbTbName).ToList();

            var relTbName = ProjectSugar.TableName<ec_enginedata_relEntity>(projectId);
            var allRels = SqlSugarHelper.Db.Queryable<ec_enginedata_relEntity>().AS(relTbName).ToList();
            // Unlike the ID lookup above, this list excludes soft-deleted pixels before it is
            // passed to the connection calculation.
            var allPixels = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTbName).Where(x => x.DeleteFlg != 1).ToList();
            var relTypeTbName = ProjectSugar.TableName<ec_reltypeEntity>(projectId);
            var relType = SqlSugarHelper.Db.Queryable<ec_reltypeEntity>().AS(relTypeTbName).ToList().FirstOrDefault(x => x.RelType == 0.ToString());
            var allTagProps = SqlSugarHelper.Db.Queryable<ec_enginedata_propertyEntity>().AS(propTBName).ToList();
            var dataitembll = new ec_dataitemBLL();
            var systems = dataitembll.GetDetailList("Be_DrawingSystem", "", projectId, true);
            // The breaker type is always empty here and no drawing-range list is passed, so pixel
            // lookups do not use the breakerType or StyleType filters of the ID-based variant.
            foreach (var id in Ids)
            {
                var CBs = allCBs.Where(x => x.PDBId == id).ToList();
                var res1 = await relBll.GetTagCableConns(projectId, id, "", RefCBs, allTag, CBs, allRels, allPixels, relType, allTagProps,null, systems);
                res.Add(res1);
            }
            // Sorted by SystemName, as in the ID-based action.
            return Success(res.OrderBy(X=>X.SystemName).ToList());
        }

        /// <summary>
        /// 获取对象连接表-按对象ID
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="Enginedataid"></param>
        /// <returns></returns>
        public async Task<IHttpActionResult> GetTagCableConnsByIdAsync(string projectId, string Enginedataid, string breakerType)
        {
            ec_enginedataEquipBrief res = new ec_enginedataEquipBrief();
            ec_enginedata_relBLL relBll = new ec_enginedata_relBLL();

            // Loads the same full per-project lists as the multi-tag actions, though only one tag
            // is calculated. breakerType is passed through as given, with no StyleType handling.
            var propTbName = ProjectSugar.TableName<ec_enginedata_propertyEntity>(projectId);
            var TbName = ProjectSugar.TableName<ec_enginedataEntity>(projectId);
            var allTag = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(TbName).ToList();
            var RefCBs = SqlSugarHelper.Db.Queryable<ec_RefCircuitBreakerEntity>().Where(
                    x => x.breakerType == "MCCB"
                   ).OrderBy(x => x.Capacity_Max).ToList();
            var cbTbName = ProjectSugar.TableName<ec_CircuitBreakerEntity>(projectId);
            var allCBs = SqlSugarHelper.Db.Queryable<ec_CircuitBreakerEntity>().AS(cbTbName).ToList();

            var relTbName = ProjectSugar.TableName<ec_enginedata_relEntity>(projectId);
            var allRels = SqlSugarHelper.Db.Queryable<ec_enginedata_relEntity>().AS(relTbName).ToList();
            var pixelTbName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(projectId);
            var allPixels = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTbName).Where(x => x.DeleteFlg != 1).ToList();
            var relTypeTbName = ProjectSugar.TableName<ec_reltypeEntity>(projectId);
            var relType = SqlSugarHelper.Db.Queryable<ec_reltypeEntity>().AS(relTypeTbName).ToList().FirstOrDefault(x => x.RelType == 0.ToString());
            var propBll = new ec_enginedata_propertyBLL();
            // Only breakers whose PDBId matches this tag are passed on.
            var CBs = allCBs.Where(x => x.PDBId == Enginedataid).ToList();
            var allTagProps = SqlSugarHelper.Db.Queryable<ec_enginedata_propertyEntity>().AS(propTbName).ToList();
            var dataitembll = new ec_dataitemBLL();
            var systems = dataitembll.GetDetailList("Be_DrawingSystem", "", projectId, true);
            res = await relBll.GetTagCableConns(projectId, Enginedataid, breakerType, RefCBs, allTag, CBs, allRels, allPixels, relType, allTagProps, null, systems);
            return Success(res);
        }
        /// <summary>
        /// 查询所有表位号信息
        /// </summary>
        /// <param name="projectId"></param>
        /// <returns></returns>
        public IHttpActionResult GetAllTagsAsync(string projectId)
        {

            var bll = new ec_enginedataBLL();
            // The filter holds only ProjectId, so every tag of the project is returned.
            var list = bll.GetList($"{{\"ProjectId\":\"{JsonValue(projectId)}\"}}", null, true);
            return Success(list);
        }
        /// <summary>
        /// 获取对象端子线接线回路图-按对象Id
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="Enginedataids"></param>
        /// <param name="dwgId"></param>
        /// <param name="IsAlarmSystem"></param>
        /// <returns></returns>
        public async Task<IHttpActionResult> GetTagTermConnsByIdsAsync(string projectId, string Enginedataids, string dwgId, bool IsAlarmSystem = true)
        {
            var res = new List<ec_enginedataEquipBrief>();
            ec_enginedata_relBLL relBll = new ec_enginedata_relBLL();

            // Each comma-separated ID is calculated in input order, one awaited call at a time. A
            // repeated ID produces a repeated entry.
            foreach (var id in Enginedataids.Split(','))
            {
                var res1 = await relBll.GetTagTermConns(projectId, id, dwgId, IsAlarmSystem);
                res.Add(res1);
            }
            return Success(res);
        }


        /// <summary>
        /// 锁定解锁对象
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="Enginedataids"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public async Task<IHttpActionResult> LockTag(string projectId, string Enginedataids, string action)
        {
            var res = new List<Object>();
           ec_enginedataBLL Bll = new ec_enginedataBLL();

            // Tags are locked or unlocked one after another with the same action string. The
            // response is "OK" once all calls have finished; an exception from any call is not
            // caught here.
            foreach (var id in Enginedataids.Split(','))
            {
               await Bll.LockTag(projectId, id, action);
            }
            return Success("OK");
        }
        /// <summary>
        /// 获取对象端子线接线回路图-按对象Pixel
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="pixels"></param>
        /// <param name="dwgId"></param>
        /// <param name="IsAlarmSystem"></param>
        /// <returns></returns>
        public async Task<IHttpActionResult> GetTagTermConnsByPixelsAsync(string projectId, string pixels, string dwgId, bool IsAlarmSystem = true)
        {
            var res = new List<object>();
            ec_enginedata_relBLL relBll = new ec_enginedata_relBLL();

            var pixelTbName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(projectId);
            var list_pixel = pixels.Split(',').ToList();
            // Pixel codes are matched only on the given drawing and reduced to distinct tag IDs,
            // so two pixels of one tag give a single result.
            var Ids = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTbName).Where(x => x.DrawingFileID == dwgId && list_pixel.Contains(x.PixelCode)).Select(X => X.EngineDataID).Distinct().ToList();
            foreach (var id in Ids)
            {
                var res1 = await relBll.GetTagTermConns(projectId, id, dwgId, IsAlarmSystem);
                res.Add(res1);
            }
            return Success(res);
        }

        /// <summary>
        /// The attribute is placed before the doc comment; it still applies to the method.
        /// </summary>
        [HttpGet]
        /// <summary>
        /// 获取指定表中最新的流水位号整数的字符串数组
        /// </summary>
        /// <param name="projectId">项目ID</param>
        /// <param name="TagLeftPart">表位号中间横线左侧字符串</param>
        /// <param name="Number">若数据库有空位(例如2,4,5)返回的数组中就是对应的2，4，5</param>
        /// <returns></returns>
        public IHttpActionResult GetLatestSerialNumber(string projectId, string TagLeftPart, int Number = 1)
        {
            try
            {
                var list = new List<string>();
                // The prefix is upper-cased and given a trailing dash. For example, "p" becomes
                // "P-", and the query then matches tag numbers that start with "P-" in any case.
                TagLeftPart = TagLeftPart.ToUpper() + "-";
                var tbName = ProjectSugar.TableName<ec_enginedataEntity>(projectId);
                var tagsNames = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(tbName).Where(x => x.TagNumber.ToUpper().StartsWith(TagLeftPart))
                  .Select(x => x.TagNumber)
                  .ToList();
                var tagTermsExists = new List<int>();
                foreach (var tag in tagsNames)
                {
                    // Whatever follows the prefix must parse as an integer to count as taken. For
                    // example, "P-00012" adds 12, while "P-12A" is ignored.
                    var lastfive = tag.Substring(TagLeftPart.Length);
                    if (int.TryParse(lastfive, out int x))
                    {
                        tagTermsExists.Add(x);
                    }
                }

                // Hands out the lowest free numbers starting from 1, skipping every taken number.
                // For example, with 1, 2 and 4 taken and Number 3, d moves past 1 and 2 and yields
                // 3, then moves past 4 and yields 5, then yields 6. The result is "00003",
                // "00005", "00006".
                int d = 1;
                for (int i = 0; i < Number; i++)
                {
                    while (tagTermsExists.Contains(d))
                    {
                        d++;
                    }
                    // D5 pads to at least five digits; a number of 100000 or more keeps all its
                    // digits. A Number of zero or less returns an empty list.
                    list.Add(d.ToString("D5"));
                    d++;
                }
                return Success(list);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }


        }
        [HttpGet]
        [ResponseType(typeof(ec_enginedataEntity))]
        public IHttpActionResult GetTagsByTag(string projectId, string tagNumber, string caseId = "")
        {
            try
            {

                var bll = new ec_enginedataBLL();
                var propBll = new ec_enginedata_propertyBLL();

                // Tag numbers are matched through the BLL's JSON filter with escaped values.
                // Properties are loaded only onto the first matching tag; the rest of the list is
                // returned without them.
                var tags = bll.GetList($"{{\"ProjectId\":\"{JsonValue(projectId)}\",\"TagNumber\":\"{JsonValue(tagNumber)}\"}}", null, true).ToList();
                if (tags != null && tags.Count > 0)
                {
                    tags[0].EngineDataProperty = propBll.GetEnginePropById(projectId, tags[0].EngineDataID).ToList();
                }

                return Success(tags);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
       

        [HttpGet]
        public IHttpActionResult GetTagPixelsByDrawing(string projectId, string drawingFileID)
        {
            try
            {

                // The filter holds the project and drawing IDs, both escaped. The pixel list is
                // taken from the BLL's drawing lookup.
                var pixels = new ec_enginedata_pixelBLL().GetDrawingEnginePixel($"{{\"ProjectId\":\"{JsonValue(projectId)}\",\"DrawingFileID\":\"{JsonValue(drawingFileID)}\"}}").ToList();
                return Success(pixels);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
        [HttpGet]
        public IHttpActionResult CheckIsRequiredPropsByDrawing(string projectId, string drawingId, int mode = 1)//1 手机下载 2excel下载
        {
            try
            {

                var bll = new ec_enginedataBLL();
                // The BLL returns the check workbook as a byte array. mode 1 sends it as a stream
                // with a generic binary content type, and any other mode goes through ExcelHelper.
                // The file name gets a timestamp down to the second.
                var buffer = bll.CheckIsRequiredPropsByDrawing(projectId, drawingId);
                if (mode == 1)
                {
                    var ms = new MemoryStream(buffer);
                    FileDownHelper.DownLoad(ms, "必填属性缺失检查" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/octet-stream");//强制下载 不打开
                }
                else {
                    ExcelHelper.DownloadIWorkbook(buffer, "必填属性缺失检查" + DateTime.Now.ToString("yyyyMMddHHmmss"), ".xlsx");

                }
                return Success("数据已导出");
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetTagsByDrawing(string projectId, string drawingFileID)
        {
            try
            {

                // Returns whatever tags the BLL links to the drawing.
                var tags = new ec_enginedataBLL().GetListByDrawing(projectId, drawingFileID);
                return Success(tags);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        public IHttpActionResult GetTagInfoByPixels(string projId, string drawingFileID, string pixelIds)
        {

            try
            {
                List<Object> res = new List<Object>();
                // pixelIds is a comma-separated list of pixel codes, matched only on the given
                // drawing.
                var Ids = pixelIds.Split(',');
                var pixelbTbName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(projId);
                var tagTbName = ProjectSugar.TableName<ec_enginedataEntity>(projId);
                var objTbName = ProjectSugar.TableName<ec_objecttypeEntity>(projId);
                var propTbName = ProjectSugar.TableName<ec_enginedata_propertyEntity>(projId);

                // 2025-03-28 优化：可能存在一个像素对应两个位号，取第一个即可，因为结果数量需要和像素数量一致。
                var pixels = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelbTbName).Where(x => x.DrawingFileID == drawingFileID && Ids.Contains(x.PixelCode)).ToList();
                List<string> TagIds = pixels.Select(x => x.EngineDataID).Distinct().ToList();
                // Properties are loaded in one query for every tag found, so the loop below only
                // searches this list in memory.
                var tagProps = SqlSugarHelper.Db.Queryable<ec_enginedata_propertyEntity>().AS(propTbName).Where(x => TagIds.Contains(x.EngineDataID)).ToList();
                if (TagIds != null)
                {
                    // Grouping by PixelCode and taking the first row yields at most one entry per
                    // pixel code found, even when several tags share a pixel. Codes with no pixel
                    // row yield nothing.
                    foreach (var pixel in pixels.GroupBy(x => x.PixelCode).Select(g => g.First()))
                    {
                        var TagId = pixel.EngineDataID;
                        string stringPixels = pixel.PixelCode;
                        // Each text field comes from the first property row with that exact
                        // PropertyName for the tag, or null when there is none.
                        var desc = tagProps.FirstOrDefault(x => x.EngineDataID == TagId && x.PropertyName == "中文名称")?.PropertyValue;
                        var descEN = tagProps.FirstOrDefault(x => x.EngineDataID == TagId && x.PropertyName == "英文名称")?.PropertyValue;
                        var supplyBy = tagProps.FirstOrDefault(x => x.EngineDataID == TagId && x.PropertyName == "电缆供货类型")?.PropertyValue;

                        // Joins the tag to its object type to add ObjectTypeName. The pixel code
                        // and the three property values are carried into each row, and a result is
                        // added only when the tag itself is found.
                        var result = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(tagTbName)
                            .LeftJoin<ec_objecttypeEntity>((a, b) => a.ObjectTypeID == b.ObjectTypeID).AS<ec_objecttypeEntity>(objTbName)
                     .Select((a, b) => new
                     {
                         TagNumber = a.TagNumber,
                         EngineDataID = a.EngineDataID,
                         ObjectTypeID = a.ObjectTypeID,
                         ObjectTypeName = b.ObjectTypeName,
                         stringPixels,
                         desc,
                         descEN,
                         supplyBy
                     }).First(a => a.EngineDataID == TagId);
                        if (result != null)
                        {
                            res.Add(result);
                        }
                    }
                    return Success(res);
                }
                else
                {
                    return Success("");
                }
            }
            catch (Exception)
            {
                // Any exception gives a success response with an empty string rather than Fail, so
                // a caller cannot tell a failure from an empty result by status alone.
                return Success("");
            }
        }
        [HttpGet]
        public IHttpActionResult GetTagsBySystem(string projectId, string system)
        {
            try
            {
                var tags = new object();
                return Success(tags);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetTagsByUnit(string projectId, string unit)
        {
            try
            {
                var tags = new object();
                return Success(tags);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
        [HttpPost]
        public IHttpActionResult QuickAssign(string projId, [FromBody] IEnumerable<ec_enginedata_pixelEntity> entity)
        {
            // A missing body is treated as nothing to assign.
            if (entity == null) return Success("OK");

            // The project row supplies ProjectIndex, which names the pixel table for every read
            // and write below.
            var proj = SqlSugarHelper.Db.Queryable<ec_projectEntity>().Single(x => x.ProjectId == projId);

            foreach (var pixel in entity)
            {
                // 如果对应表的像素已经存在,就替换掉
                // 否则就新建
                var tmp = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS($"ec_enginedata_pixel_{proj.ProjectIndex}").First(x => x.DrawingFileID == pixel.DrawingFileID && x.PixelCode == pixel.PixelCode);
                // A pixel is identified by drawing and pixel code. An existing row is restored
                // from soft deletion and pointed at the new tag, library file and bounds; its own
                // ID is kept.
                if (tmp != null)
                {
                    tmp.Modify(tmp.EngineDataPixelID);
                    tmp.DeleteFlg = 0;
                    tmp.EngineDataID = pixel.EngineDataID;
                    tmp.LibraryFileID = pixel.LibraryFileID;
                    tmp.MaxPointX = pixel.MaxPointX;
                    tmp.MinPointX = pixel.MinPointX;
                    tmp.MaxPointY = pixel.MaxPointY;
                    tmp.MinPointY = pixel.MinPointY;
                    SqlSugarHelper.Db.Updateable(tmp).AS($"ec_enginedata_pixel_{proj.ProjectIndex}").ExecuteCommand();
                }
                else {
                    // A new pixel is created through Create before insert, and is stored as not
                    // deleted.
                    pixel.Create();
                    pixel.DeleteFlg = 0;
                    pixel.EngineDataID = pixel.EngineDataID;
                    SqlSugarHelper.Db.Insertable(pixel).AS($"ec_enginedata_pixel_{proj.ProjectIndex}").ExecuteCommand();
                }
            }

            return Success("OK");   
        }
        [HttpGet]
        public void ExportExcel(string projectId, ec_enginedataBLL.ExportType exportType)
        {
            var bll = new ec_enginedataBLL();

            // The BLL builds the workbook for the chosen export type. This action has no return
            // value, and the bytes go out through FileDownHelper as a timestamped .xlsx file.
            byte[] buffer = bll.ExportExcel(projectId, exportType);

            var ms = new MemoryStream(buffer);
            FileDownHelper.DownLoad(ms, "BricsCAD_Coordinates_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/octet-stream");
        }

        public IHttpActionResult CheckTagsExist(string projId, List<String> tagInfo)
        {
            var bll = new ec_enginedataBLL();

            List<String> res = new List<string>();

            // Each entry must be "tagNumber,type". One entry without a comma rejects the whole
            // request before any tag is checked.
            foreach (var tag in tagInfo)
            {
                // 以逗号分割成位号和类型，并形成不重复的只有位号的列表
                var lastIndex = tag.LastIndexOf(',');
                if (lastIndex != -1)
                {

                }
                else
                {
                    return Fail("http请求格式错误。没有逗号");
                }

            }

            // The tag number here is the text before the first comma, while the check further down
            // splits at the last comma. The two differ only when a tag number itself contains a
            // comma.
            var tagNumbers = tagInfo.Select(x => x.Split(',')[0]).Distinct().ToList();

            foreach (var tag in tagNumbers)
            {
                // 每个位号在传过来的数据里面必须只有一种类型，或者没有类型
                var types = tagInfo.Where(x => x.Split(',')[0] == tag).Select(x => x.Split(',')[1]).Distinct().ToList();
                if (types.Count > 1)
                {
                    return  Fail("不同类型对象位号有重复，如" + tag);
                }
            }

            foreach (var tag in tagInfo)
            {
                int lastIndex = tag.LastIndexOf(',');

                if (lastIndex != -1)
                {
                    Console.WriteLine($"最右侧的逗号位置是: {lastIndex}");

                    // 分割字符串
                    string part1 = tag.Substring(0, lastIndex); // 前部分
                    string part2 = tag.Substring(lastIndex + 1); // 后部分

                    // A comma at either end, as in ",Pump" or "P-1,", leaves one half empty and
                    // fails the request.
                    if (part1.Length == 0 || part2.Length == 0)
                    {
                        return Fail("http请求格式错误。逗号两侧的长度有为0的");
                    }

                    string supply = "";
                    // 先检查同项目的其他对象是否存在该传入位号
                    var tagexist = bll.CheckTagExist(projId, part1, part2, ref supply);
                    if (tagexist)
                    {
                        res.Add(part1 + "," + supply);
                    }
                }
                else
                {
                    return  Fail("http请求格式错误。没有逗号");
                }
            }
            return Success(res);
        }

        [HttpGet]
        public IHttpActionResult CheckIsNotExistInOtherDrawings(string projectId, string drawingFileID)
        {
            try
            {

                var bll = new ec_enginedata_pixelBLL();
                // The BLL returns the report as bytes. An empty buffer ends with a Fail message
                // that there is no error data, and otherwise the report is sent as a timestamped
                // .xlsx download.
                var buffer = bll.CheckTagIsNotExistInOtherDrawings(projectId, drawingFileID);
                if (buffer.IsEmpty())
                    return Fail("没有错误数据");
                var ms = new MemoryStream(buffer);
                FileDownHelper.DownLoad(ms, "BricsCAD_ShortageOfCables_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
                return Success("数据已导出");
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
        #endregion
    }
}
