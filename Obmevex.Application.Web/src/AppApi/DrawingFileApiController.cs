/*
 * Web API controller for a project's drawing files: catalogue trees, file records, check-out and
 * check-in, publishing, revisions and history logs. Each action takes projectId and either passes
 * it to a business-logic object or uses ProjectSugar.TableName to pick that project's tables for
 * direct SqlSugar queries. Every action wraps its work in try/catch and answers with
 * Success(payload) or Fail(message), so exceptions reach the client as failure messages, not HTTP
 * errors. Check-in is split across endpoints: PreCheckInDrawingFile and CheckInDrawingFileNew
 * validate and store the drawing's pixel list, and CheckInDrawingMsg stores the check-in record
 * itself.
 */
using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.Web.AppApi;
using Obmevex.Loger;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using log4net;
using log4net.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
namespace Obmevex.Application.Web.AppApi
{
    [RoutePrefix("api/DrawingFileApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    [TokenAuthorize]
    public class DrawingFileApiController : WebApiControllerBase
    {
        /// <summary>
        /// Business-logic objects are created as fields of the controller instance, and its actions
        /// share them; PreCheckInDrawingFile, CheckInDrawingFileNew and PublishDrawingFile still
        /// build their own pixel logic object.
        /// </summary>
        private ec_drawing_catalogueBLL ec_drawing_catalogueIBLL = new ec_drawing_catalogueBLL();
        private ec_drawing_fileBLL ec_drawing_fileIBLL = new ec_drawing_fileBLL();
        private ec_drawing_synIBLL ec_drawing_synIBLL = new ec_drawing_synBLL();

        private ec_drawing_publishIBLL ec_drawing_publishIBLL = new ec_drawing_publishBLL();
        private ec_operate_logIBLL ec_operate_logIBLL = new ec_operate_logBLL();
        private AnnexesFileIBLL annexesFileIBLL = new AnnexesFileBLL();
        private ec_dataitemIBLL dataItemIBLL = new ec_dataitemBLL();

        private ec_enginedataIBLL ec_enginedataIBLL = new ec_enginedataBLL();

        private ec_enginedata_pixelIBLL pixelBll = new ec_enginedata_pixelBLL();

        [HttpGet]
        [ResponseType(typeof(List<TreeModel>))]
        public IHttpActionResult GetDrawingCatalogue(string projectId, string onlyFolderFlag)
        {
            try
            {
                // onlyFolderFlag is passed through unchanged; how it filters the tree is decided
                // inside GetDrawingCategory.
                List<TreeModel> list = ec_drawing_catalogueIBLL.GetDrawingCategory(projectId, onlyFolderFlag);
                return Success(list);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        [ResponseType(typeof(List<TreeModel>))]
        public IHttpActionResult GetDrawingCatalogueByType(string projectId)
        {
            try
            {
                List<TreeModel> list = ec_drawing_catalogueIBLL.GetDrawingCategoryByType(projectId);
                return Success(list);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        [ResponseType(typeof(List<TreeModel>))]
        public IHttpActionResult GetDrawingCatalogueBySystem(string projectId)
        {
            try
            {
                List<TreeModel> list = ec_drawing_catalogueIBLL.GetDrawingCatalogueBySystem(projectId);
                return Success(list);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        [ResponseType(typeof(ec_drawing_fileEntity))]
        public IHttpActionResult GetEntity(string projectId, string drawingFileID)
        {
            try
            {
                ec_drawing_fileEntity file = ec_drawing_fileIBLL.GetEntity(drawingFileID, projectId);
                // Attachments are looked up by the drawing's FolderId, so the file record has to
                // be loaded first.
                var annexesFiels = annexesFileIBLL.GetList(file.FolderId).ToList();
                if (annexesFiels !=null && annexesFiels.Count > 0)
                {
                    // Only the first attachment's id is copied onto FileId; if the folder has no
                    // attachments, FileId keeps the value loaded with the record.
                    file.FileId = annexesFiels[0].F_Id;
                }
                return Success(file);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        //获取发布图纸信息
        [HttpGet]
        public IHttpActionResult GetPublishedDwg(string projectId)
        {
            try
            {                
                string tableName;
           

                #region 获取当前项目是所有发布清单文件
                tableName = ProjectSugar.TableName<ec_drawing_publishEntity>(projectId);
                
                // Keeps only publish records with a non-empty FileRevision and at least one
                // attachment whose folder matches the record's FolderId.
                var allPublishList=
                SqlSugarHelper.Db.Queryable<ec_drawing_publishEntity>().AS(tableName)
                          .InnerJoin<AnnexesFileEntity>((a, b) => a.FolderId == b.F_FolderId)
                          .Where((a, b) => !string.IsNullOrEmpty(a.FileRevision))
                          .ToList();
                //当前项目工程图
                tableName = ProjectSugar.TableName<ec_drawing_fileEntity>(projectId);
                // All drawings and all catalogue nodes of the project are loaded once and then
                // matched in memory by the loops below.
                var dwgs = SqlSugarHelper.Db.Queryable<ec_drawing_fileEntity>().AS(tableName).ToList();
                //目录
                tableName = ProjectSugar.TableName<ec_drawing_catalogueEntity>(projectId);
                var dirs = SqlSugarHelper.Db.Queryable<ec_drawing_catalogueEntity>().AS(tableName).ToList();

                var pubList = new List<ec_drawing_publishEntity>();

                #endregion
                tableName=ProjectSugar.TableName<ec_dataitemEntity>(projectId);
                // The data item coded Be_DrawingStage lists the publishing stages; if the project
                // has none, First returns null and the unordered branch is used.
                var dataItem = SqlSugarHelper.Db.Queryable<ec_dataitemEntity>().AS(tableName)
                          .First(x => x.DataItemCode == "Be_DrawingStage");
                if (dataItem == null)
                {
                    // Without stage data, a publish record is kept only if its drawing still
                    // exists in the project's drawing table.
                    allPublishList = allPublishList.Where(y => dwgs.Select(x => x.DrawingFileID).Contains(y.DrawingFileID)).ToList();
                }
                else
                {
                    tableName = ProjectSugar.TableName<ec_dataitemdetailEntity>(projectId);
                    // Stage entries are sorted by OrderID, so the publish list below is grouped in
                    // stage order.
                    var DETAILS = SqlSugarHelper.Db.Queryable<ec_dataitemdetailEntity>().AS(tableName)
                        .Where(x=>x.DataItemID== dataItem.DataItemID).OrderBy(X=>X.OrderID).ToList();
                    // The first stage by OrderID is dropped and never matched against revisions.
                    DETAILS.RemoveAt(0);
                    foreach (ec_dataitemdetailEntity DETAIL in DETAILS)
                    {
                        // A publish record falls under a stage when its FileRevision equals that
                        // stage's name exactly and its drawing still exists.
                        pubList.AddRange(allPublishList.Where(y => y.FileRevision == DETAIL.DataItemName && dwgs.Select(x => x.DrawingFileID).Contains(y.DrawingFileID)).OrderBy(X=>X.DrawingFileID).OrderBy(X => X.CreateTime).ToList());
                    }
                }
                //格式化路径
                foreach (var by in dirs)
                {
                    var strTemp = new List<string>();
                    // FullPath holds comma-separated catalogue ids from the root down; each id is
                    // swapped for that node's name. For example, "a,b" with a named Hull and b
                    // named Deck becomes "Hull,Deck". An id with no matching node gives null,
                    // which string.Join writes as an empty segment.
                    var dirId = by.FullPath.Split(',');
                    for (int i = 0; i < dirId.Length; i++)
                    {
                        var item = dirId[i];
                        // Lookups match on DrawingCatalogueID, not FullPath, so rewriting nodes in
                        // place does not disturb later iterations.
                        strTemp.Add(dirs.FirstOrDefault(x => x.DrawingCatalogueID == item)?.DrawingCatalogueName);
                    }
                    by.FullPath = string.Join(",", strTemp);
                }
                foreach (var pub in pubList)
                {
                    // The drawing's catalogue id is used to find its folder, whose FullPath has
                    // already been turned into names by the loop above.
                    var folderId = dwgs.FirstOrDefault(x => x.DrawingFileID == pub.DrawingFileID)?.DrawingCatalogueID;
                    pub.PubDrawingName = dwgs.FirstOrDefault(x => x.DrawingFileID == pub.DrawingFileID)?.DrawingFileName;
                    // The display name puts the version before the extension: drawing "A.dwg" with
                    // FileVersion "2" becomes "A - 2.dwg". Replace removes every ".dwg" in the
                    // name, not only the ending.
                    pub.PubDrawingName = pub.PubDrawingName.Replace(".dwg", "") + " - " + pub.FileVersion + ".dwg";
                    pub.FullPath = dirs.FirstOrDefault(x => x.DrawingCatalogueID == folderId)?.FullPath;
                }
                // The response is built from the list filtered in the branch above.
                return Success(dataItem == null ? allPublishList : pubList);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }


        /// <summary>
        /// 上传图纸
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult AddDrawingFile(string projectId)
        {
            try
            {
                // Reads the request body synchronously and deserialises it into the new drawing
                // record.
                var json = Request.Content.ReadAsStringAsync().Result;
                ec_drawing_fileEntity file = json.ToObject<ec_drawing_fileEntity>();

                // A drawing with the same full name already in the same catalogue of this project
                // blocks the upload. Null fields are sent as empty strings so the query JSON
                // always has every key.
                var listCheck = ec_drawing_fileIBLL.GetList(JsonConvert.SerializeObject(new
                {
                    DrawingCatalogueID = file.DrawingCatalogueID ?? string.Empty,
                    ProjectId = projectId ?? string.Empty,
                    DrawingFileNameFull = file.DrawingFileName ?? string.Empty
                })).ToList();
                if (listCheck != null && listCheck.Count > 0)
                {
                    return Fail("同一目录下不允许有名称相同的图纸文件！");
                }
                file.Create();
                // The uploader holds the new drawing checked out. CheckOutUserID and CheckOutTime
                // are copied from CreateUserID and CreateTime, so these lines must run after
                // Create().
                file.IsCheckOut = 1;
                file.CheckOutUserID = file.CreateUserID;
                file.CheckOutTime = file.CreateTime;
                ec_drawing_fileIBLL.InertEntity(file, projectId);
                return Success(file);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult EditDrawingFile(string projectId)
        {
            try
            {
                var json = Request.Content.ReadAsStringAsync().Result;
                ec_drawing_fileEntity file = json.ToObject<ec_drawing_fileEntity>();

                // Same duplicate-name check as upload, except DrawingFileIDUnequal leaves the
                // edited drawing out, so keeping its own name is allowed.
                var listCheck = ec_drawing_fileIBLL.GetList(JsonConvert.SerializeObject(new
                {
                    DrawingCatalogueID = file.DrawingCatalogueID ?? string.Empty,
                    ProjectId = projectId ?? string.Empty,
                    DrawingFileNameFull = file.DrawingFileName ?? string.Empty,
                    DrawingFileIDUnequal = file.DrawingFileID ?? string.Empty
                })).ToList();
                if (listCheck != null && listCheck.Count > 0)
                {
                    return Fail("同一目录下不允许有名称相同的图纸文件！");
                }
                // The stored record is loaded and its check-out state, id, folder, MD5, delete
                // flag and engine flag overwrite what the client sent. An edit can change only the
                // other fields.
                var f = ec_drawing_fileIBLL.GetEntity(file.DrawingFileID, projectId);
                file.IsCheckOut = f.IsCheckOut;
                file.CheckOutUserID = f.CheckOutUserID;
                file.CheckOutTime = f.CheckOutTime;
                file.DrawingFileID = f.DrawingFileID;
                file.FolderId = f.FolderId;
                file.FileMD5 = f.FileMD5;
                file.IsDelete = f.IsDelete;
                file.IsEngineDWG = f.IsEngineDWG;
                ec_drawing_fileIBLL.EditEntity(file, projectId);
                return Success("编辑成功");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult DeleteDrawingFile(string projectId, string drawingFileID)
        {
            try
            {
                var file = ec_drawing_fileIBLL.GetEntity(drawingFileID, projectId);
                // Engine drawings (IsEngineDWG == 1) are only marked deleted. All others,
                // including ids with no record found, go to DeleteEntity.
                if (file?.IsEngineDWG == 1)
                {
                    ec_drawing_fileIBLL.LogicDelete(drawingFileID, projectId);
                }
                else
                {
                    ec_drawing_fileIBLL.DeleteEntity(drawingFileID, projectId);
                }
                return Success("删除成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult CheckOutDrawingFile(string projectId, string drawingFileID, string PCInfo)
        {
            try
            {
                // PCInfo is passed with the check-out so the business layer can record which
                // machine holds the drawing.
                ec_drawing_fileIBLL.CheckOutDrawingFile(drawingFileID, projectId, PCInfo);
                return Success("检出成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 检入操作之前先判断属性是否符合命名规定
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult PreCheckInDrawingFile(string projectId, string drawingFileID)
        {
            try
            {
                //判断文件内的图元上面的动态属性，是否有不在属性表中的属性
                var json = Request.Content.ReadAsStringAsync().Result;
                // The body is a JSON array of the drawing's pixels, whose dynamic properties are
                // checked against the property table.
                var pixels = json.ToList<ec_enginedata_pixelEntity>();


                var bll = new ec_enginedata_pixelBLL();
                // IfLayoutPixelValid fills msgErr with the reason when validation fails, and that
                // text is returned to the client.
                var ifpass = bll.IfLayoutPixelValid(pixels, drawingFileID, projectId, out var msgErr);
                if (ifpass)
                {
                    return Success("");
                }
                else
                {
                    return Fail(msgErr);
                }


            }
            catch (Exception ex)
            {

                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 检入图纸
        /// </summary>
        /// <param name="projectId"></param>
        /// <param name="drawingFileID"></param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult CheckInDrawingFileNew(string projectId, string drawingFileID, string folderId, string fileMD5)
        {
            try
            {
                var json = Request.Content.ReadAsStringAsync().Result;
                var pixels = json.ToList<ec_enginedata_pixelEntity>();
                // An empty or missing pixel list is logged and still counts as a successful
                // check-in; nothing is validated or saved.
                if (pixels == null || pixels.Count == 0)
                {
                    // XmlConfigurator.Configure loads the log4net settings before a logger is
                    // requested.
                    XmlConfigurator.Configure();
                    var loger = LogManager.GetLogger("INFO");
                    loger.Error("★★★" + DateTime.Now + "★★★Drawing Check In Only 0 Pixel【DrawingId:" + drawingFileID + "】★★★");
                }
                else
                {
                    // A non-empty pixel list needs a folderId; a blank one is logged and thrown,
                    // so the catch turns it into a Fail response.
                    if (string.IsNullOrEmpty(folderId))
                    {
                        LogManager.GetLogger("ERROR").Error("检入图纸 - 无效的空白FolderId");
                        throw new Exception("检入图纸 - 无效的空白FolderId");
                    }
                    var bll = new ec_enginedata_pixelBLL();
                    string msg = null;
                    // CheckPropWhenCheckIn writes its failure reason into msg through ref; pixels
                    // are saved only when it returns true.
                    var b = bll.CheckPropWhenCheckIn(pixels, drawingFileID, projectId, ref msg);
                    if (b)
                    {
                        //可以先保存图元
                        pixelBll.SavePixels(pixels, projectId, drawingFileID);
                    }
                    else
                    {
                        return Fail(msg);
                    }
                }

                return Success("检入成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 检入图纸
        /// </summary>
        /// <returns></returns>
        [Obsolete]
        [HttpPost]
        public IHttpActionResult CheckInDrawingFile(string projectId, string drawingFileID, string remark, string folderId,
            string fileMD5,string UsersNotified)
        {
            try
            {
                var json = Request.Content.ReadAsStringAsync().Result;
                var pixels = json.ToList<ec_enginedata_pixelEntity>();
                if (pixels == null || pixels.Count == 0)
                {
                    XmlConfigurator.Configure();
                    var loger = LogManager.GetLogger("INFO");
                    loger.Error("★★★" + DateTime.Now + "★★★Drawing Check In Only 0 Pixel【DrawingId:" + drawingFileID + "】★★★");
                }
                else
                {
                    if (string.IsNullOrEmpty(folderId))
                    {
                        LogManager.GetLogger("ERROR").Error("检入图纸 - 无效的空白FolderId");
                        throw new Exception("检入图纸 - 无效的空白FolderId");
                    }
                    // Unlike CheckInDrawingFileNew, the pixels are saved without property
                    // validation, and the check-in record is written in the same call.
                    pixelBll.SavePixels(pixels, projectId, drawingFileID);
                }               

                // Runs even when the pixel list was empty, so a drawing can be checked in with no
                // pixels saved.
                ec_drawing_fileIBLL.CheckInDrawingFile(drawingFileID, remark, folderId, fileMD5, projectId, UsersNotified);
                return Success("检入成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 封装检入更新
        /// </summary>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult CheckInDrawingMsg(string projectId, string drawingFileID, string folderId,
            string fileMD5,string UsersNotified)
        {
            try
            {
                var json = Request.Content.ReadAsStringAsync().Result;

                // The body may be either {"data": {...}} wrapping the check-in record or the
                // record itself.
                var jobj = json.ToJObject();
                ec_drawing_synEntity syn = null;
                try
                {
                    jobj.TryGetValue("data", out var temp);
                    // When "data" is missing, temp is null and ToString throws; the inner catch
                    // sets syn to null so the whole object is parsed below instead.
                    syn = temp.ToString().ToObject<ec_drawing_synEntity>();
                }
                catch (Exception)
                {
                    syn = null;
                }


                if (syn == null)
                {
                    syn = jobj.ToObject<ec_drawing_synEntity>();
                }

                if (syn != null)
                {
                    // The drawing id and folder from the query string replace whatever the body
                    // contained.
                    syn.DrawingFileID = drawingFileID;
                    syn.FolderId = folderId;

                    //需要检查是否有发布的清洁版
                    var tableName=ProjectSugar.TableName<ec_drawing_publishEntity>(projectId);
                    var Pubs = SqlSugarHelper.Db.Queryable<ec_drawing_publishEntity>().AS(tableName).Where(X=>X.DrawingFileID== drawingFileID).ToList();
                    if (Pubs != null && Pubs.Count > 0)
                    {
                        // If any publish of this drawing has a revision containing 清洁, the
                        // check-in must name users to notify, or it fails before anything is
                        // saved.
                        if (Pubs.Any(x2 => x2.FileRevision == "清洁版" || (x2.FileRevision != null && x2.FileRevision.Contains("清洁"))))
                        {
                            if (string.IsNullOrEmpty(UsersNotified))
                            {
                                return Fail("由于图纸已经发布过清洁版，因此后续检入需要通知生产设计的相关人员。请勾选人员。");
                            }
                        }
                    }

                    // fileMD5 and the notified users are passed with the record; if neither parse
                    // gives a record, nothing is saved but success is still returned.
                    ec_drawing_fileIBLL.CheckInDrawingFileNew(syn, fileMD5, projectId, UsersNotified);
                }

                return Success("保存成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult FreeDrawingFile(string projectId, string drawingFileID)
        {
            try
            {
                ec_drawing_fileIBLL.FreeDrawingFile(drawingFileID, projectId);
                return Success("释放成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult PublishDrawingFile(string projectId, string drawingFileID, string revision,
            string version, string remark)
        {
            try
            {
                var bll = new ec_enginedata_pixelBLL();
                // IsNotEmptyOfProInPublish checks the drawing's properties for the requested
                // revision; if it returns false, msg explains why and nothing is published.
                var b = bll.IsNotEmptyOfProInPublish(drawingFileID, projectId, revision, out var msg);
                if (b)
                {
                    ec_drawing_fileIBLL.PublishDrawingFile(drawingFileID, revision, version, remark, projectId);
                }
                else
                {
                    return Fail(msg);
                }

                return Success("发布成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult ModifyDrawingFile(string projectId, string drawingFileID, string fileVersion)
        {
            try
            {
                // fileVersion is passed straight to the business layer, which applies the revision
                // to the stored drawing.
                ec_drawing_fileIBLL.ModifyDrawingFile(drawingFileID, fileVersion, projectId);
                return Success("修订成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetCheckInLog(string projectId, string drawingFileID)
        {
            try
            {
                // The check-in history is filtered by drawing and project. Nulls become empty
                // strings so both keys are always present in the query JSON.
                string queryJson = JsonConvert.SerializeObject(new
                {
                    DrawingFileID = drawingFileID ?? string.Empty,
                    ProjectId = projectId ?? string.Empty
                });
                var datas = ec_drawing_synIBLL.GetList(queryJson);
                return Success(datas);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult GetPublishLog(string projectId, string drawingFileID)
        {
            try
            {
                string queryJson = JsonConvert.SerializeObject(new
                {
                    DrawingFileID = drawingFileID ?? string.Empty,
                    ProjectId = projectId ?? string.Empty
                });
                // The publish history is filtered by the same two keys as the check-in log.
                var datas = ec_drawing_publishIBLL.GetList(queryJson);
                return Success(datas);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult GetOperateLog(string projectId, string drawingFileID)
        {
            try
            {
                // The operation log stores the drawing id under OwnerID, so the filter key differs
                // from the other two log queries.
                string queryJson = JsonConvert.SerializeObject(new
                {
                    OwnerID = drawingFileID ?? string.Empty,
                    ProjectId = projectId ?? string.Empty
                });
                var datas = ec_operate_logIBLL.GetList(queryJson);
                return Success(datas);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
    }
}
