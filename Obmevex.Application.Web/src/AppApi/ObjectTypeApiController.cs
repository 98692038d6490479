/*
 * Serves Web API actions for object types, tags (engine data rows), their property values and the
 * drawing handles (pixels) that link tags to drawing entities, one project at a time. Most read
 * actions build a JSON filter string from query parameters, pass it to a business-layer GetList,
 * and wrap the result in the base class's Success, or in Fail with the exception message. The
 * tree-building actions gather tags, group them under their object type, then attach property
 * definitions, values, pixels and, for cable types, start and end device tags taken from
 * relations. Write actions parse the request body and hand each tag entity to UpdatePixelAndProp.
 */
namespace Obmevex.Application.Web.AppApi
{
    using Obmevex.Application.Organization;
    using Obmevex.Application.TwoDevelopment.DORVADOR;
    using Obmevex.Util;
    using Obmevex.Util.SqlSugar;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Web.Http;
    using System.Web.Http.Description;

    /// <summary>
    /// The login filter in Enforce mode and the token check are declared on the class, so they
    /// cover every action below, including the POST actions that write data.
    /// </summary>
    [RoutePrefix("api/ObjectTypeApi")]
    [HandlerApiLogin(FilterMode.Enforce)]
    [TokenAuthorize]
    public class ObjectTypeApiController : WebApiControllerBase
    {
        #region Method

        /// <summary>
        /// Business-layer objects are created with each controller instance and used by many
        /// actions; some actions still create their own BLL or service objects locally instead of
        /// using these fields.
        /// </summary>
        private ec_objecttypeIBLL ec_objecttypeIBLL = new ec_objecttypeBLL();
        private ec_objecttypepIBLL ec_objecttypepIBLL = new ec_objecttypepBLL();
        private ec_enginedataIBLL ec_enginedataIBLL = new ec_enginedataBLL();
        private ec_enginedata_pixelIBLL ec_enginedata_pixelIBLL = new ec_enginedata_pixelBLL();
        private ec_enginedata_propertyIBLL ec_enginedata_propertyIBLL = new ec_enginedata_propertyBLL();

        /// <summary>
        /// 获取工程对象类型字典
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="dataType">WL:未列入的位号</param>
        /// <param name="KeyWord">关键字</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(List<TreeModel>))]
        public IHttpActionResult GetObjectTypeData(string projectId, string dataType, string KeyWord = "")
        {
            try
            {
                // The keyword is URL-decoded here before use, so an encoded keyword reaches
                // GetObjectTypeData3Level as plain text; an empty default stays empty.
                KeyWord = WebHelper.UrlDecode(KeyWord);
                // dataType and the decoded keyword go through unchanged; the business layer
                // decides how "WL" narrows the tree.
                var result = ec_objecttypeIBLL.GetObjectTypeData3Level(projectId, dataType, KeyWord);
                return Success(result);
            }
            catch (Exception ex)
            {
                // The same pattern appears in most actions: any exception becomes a Fail result
                // carrying only ex.Message, so callers never see the stack trace.
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据项目ID查询对象类型下属性字典信息
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="objectTypeID">对象类型ID</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_objecttypepEntity))]
        public IHttpActionResult GetObjectTypePById(string projectId, string objectTypeID)
        {
            try
            {
                // Note the argument order: the business method takes the object type ID first and
                // the project ID second, the reverse of this action's parameters.
                var result = ec_objecttypepIBLL.GetObjectTypePById(objectTypeID, projectId);
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// Same call as GetObjectTypePById; the string is passed on unchanged, and
        /// GetDrawingEngineData shows the same method receiving several IDs joined with commas,
        /// which is how this action's objectTypeIDs is expected to arrive.
        /// </summary>
        [HttpGet]
        public IHttpActionResult GetObjectTypePListByIds(string projectId, string objectTypeIDs)
        {
            try
            {
                var result = ec_objecttypepIBLL.GetObjectTypePById(objectTypeIDs, projectId);
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据项目ID查询对象类型下的命名约定
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="objectTypeID">对象类型ID</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_objecttypenamingconvEntity))]
        public IHttpActionResult GetObjectTypeNamingConv(string projectId, string objectTypeID)
        {
            try
            {
                // projectId "0" leaves ProjectId out of the filter, so naming conventions are
                // looked up by object type alone; any other value adds the ProjectId key.
                if(projectId == "0")
                {
                    var MainResult = new ec_objecttypenamingconvBLL().GetList("{\"ObjectTypeID\":\"" + objectTypeID + "\"}").ToList();
                    return Success(MainResult);
                }
                var result = new ec_objecttypenamingconvBLL().GetList("{\"ProjectId\":\"" + projectId + "\",\"ObjectTypeID\":\"" + objectTypeID + "\"}").ToList();
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据项目ID和对象类型ID查询位号
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="objectTypeID">对象类型ID</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_enginedataEntity))]
        public IHttpActionResult GetTagNumberById(string projectId, string objectTypeID)
        {
            try
            {
                // Returns the full tag entities of one object type in the project;
                // GetTagNumberById_Brief returns a lighter id/text form of a similar query.
                var result = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"ObjectTypeID\":\"" + objectTypeID + "\"}").ToList();
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据项目ID和对象类型ID查询位号
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="objectTypeID">对象类型ID</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(TreeModelLite))]
        public IHttpActionResult GetTagNumberById_Brief(string projectId, string objectTypeID, string KeyWord = "", string system = "")
        {
            try
            {
                var result = new List<TreeModelLite>();
                // Only system is URL-decoded; KeyWord goes into the TagNumberFilter key exactly as
                // received.
                system = WebHelper.UrlDecode(system);
                var dataList = new List<ec_enginedataEntity>();
                // The filter always carries all four keys, with empty strings when system or
                // KeyWord are not given.
                dataList = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"system\":\"" + system + "\",\"ObjectTypeID\":\"" + objectTypeID + "\",\"TagNumberFilter\":\"" + KeyWord + "\"}").ToList();

                // Each tag becomes an id/text pair: EngineDataID as id and TagNumber as text, in
                // the order the business layer returned them.
                foreach (var item in dataList)
                {
                    result.Add(new TreeModelLite { id = item.EngineDataID, text = item.TagNumber });
                }
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据项目ID和对象类型ID查询图库
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="objectTypeID">对象类型ID</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_library_fileEntity))]
        public IHttpActionResult GetLibraryDataById(string projectId, string objectTypeID)
        {
            try
            {
                // Library (drawing block) files attached to the object type in this project.
                var result = new ec_library_fileBLL().GetList("{\"ProjectId\":\"" + projectId + "\",\"ObjectTypeID\":\"" + objectTypeID + "\"}").ToList();
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        /// <summary>
        /// 根据工程ID和位号查询多位号属性信息
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="tagNumber">位号数量多的情况下位号以“,”分割</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetEngineDataListByTags(string projectId,string tagNumber)
        {
            try
            {
                // TagNumbers takes several tag numbers separated by commas, for example
                // "PT-01,PT-02".
                var listEntitys = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"TagNumbers\":\"" + tagNumber + "\"}").ToList();
                // With no matching tags the empty list is returned as is, and no property query is
                // made.
                if (listEntitys != null && listEntitys.Count > 0)
                {
                    List<string> tagIds = listEntitys.Select(x => x.EngineDataID).ToList();   //先获取集合里面的ENGINEDATAID
                    // All tag IDs are joined into one comma string, e.g. "id1,id2", so the
                    // properties of every tag come back from a single query instead of one query
                    // per tag.
                    string jh = string.Join(",", tagIds.Select(tb => tb).ToList());           //查询属性表集合
                    var listReval = new ec_enginedata_propertyBLL().GetEnginePropById(projectId, jh).ToList();           //执行逻辑
                    foreach (var item in listEntitys)                                                           //对大集合进行遍历
                    {
                        // Each tag then takes the properties whose EngineDataID matches its own; a
                        // tag with no stored properties gets an empty list.
                        item.EngineDataProperty = listReval.FindAll(x => x.EngineDataID == item.EngineDataID).ToList();     //将属性库内的数据添加进大集合
                    }
                }
                return Success(listEntitys);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据图纸查询位号图元及属性信息
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="drawingCatalogueID">图纸目录ID</param>
        /// <param name="drawingFileID">图纸ID</param>
        /// <param name="objectTypeID">对象类型ID</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_enginedata_pixelEntity))]
        public IHttpActionResult GetDrawingEngineData(string projectId, string drawingCatalogueID, string drawingFileID = "", string objectTypeID = "")
        {
            try
            {
                // Empty drawingFileID or objectTypeID defaults still go into the filter as empty
                // strings; the pixel query decides whether an empty key means no restriction.
                var listEntitys = ec_enginedata_pixelIBLL.GetDrawingEnginePixel("{\"ProjectId\":\"" + projectId + "\",\"DrawingCatalogueID\":\"" + drawingCatalogueID + "\",\"DrawingFileID\":\"" + drawingFileID + "\",\"ObjectTypeID\":\"" + objectTypeID + "\"}").ToList();
                if (listEntitys != null && listEntitys.Count > 0)
                {
                    // Distinct is needed because one tag can own several pixels on the drawing and
                    // so appear in several rows.
                    List<string> dataID = listEntitys.Select(x => x.EngineDataID).Distinct().ToList();   //先获取集合里面的ENGINEDATAID
                    var propertyList = ec_enginedata_propertyIBLL.GetEnginePropByList(projectId, dataID).ToList();           //查询属性表集合

                    // Property definitions are fetched once for all distinct object types, joined
                    // with commas, and matched per row in memory.
                    List<string> objectTypeIds = listEntitys.Select(x => x.ObjectTypeID).Distinct().ToList();               //先获取位号对象ID集合
                    string typeIDs = string.Join(",", objectTypeIds.Select(tb => tb).ToList());                             //查询类型
                    var objectTypeList = ec_objecttypepIBLL.GetObjectTypePById(typeIDs, projectId).ToList();                  //获取对象类型的属性集合
                    // Each pixel row receives its own new property list, so a tag appearing on two
                    // rows gets two separate copies.
                    foreach (var item in listEntitys)                                                                       //对大集合进行遍历
                    {
                        //处理位号属性集合
                        item.EngineDataProperty = new List<ec_enginedata_propertyEntity>();
                        var proList = propertyList.FindAll(x => x.EngineDataID == item.EngineDataID);         //先获取该位号对应的属性集合

                        //按照额外自定义属性组排序
                        var orderProList = objectTypeList.FindAll(x => x.ObjectTypeID == item.ObjectTypeID);    //先获取该位号属性集合
                        foreach (var objectType in orderProList)                                                //遍历属性集合
                        {
                            // Find takes the first stored value with the same property name; when
                            // none is found prop is null and the null-conditional check below
                            // skips it.
                            var prop = proList.Find(x => x.PropertyName == objectType.PropertyName);               //获取属性名称相同的集合
                            if (!string.IsNullOrEmpty(prop?.PropertyValue))                                                       //判断属性值有无
                            {
                                // The copy merges both sources: IDs, name and value come from the
                                // stored property, while group name and English name come from the
                                // object type definition.
                                var addPropInfo = new ec_enginedata_propertyEntity();                       //获取一个实体
                                addPropInfo.EngineDataPropertyID = prop.EngineDataPropertyID;               //属性ID赋值
                                addPropInfo.EngineDataID = prop.EngineDataID;                               //位号ID赋值
                                addPropInfo.PropertyGroupName = objectType.PropertyGroupName;               //属性所属组赋值
                                addPropInfo.PropertyName = prop.PropertyName;                               //属性名称赋值
                                addPropInfo.PropertyNameEN = objectType.PropertyNameEN;                     //属性英文名称赋值
                                addPropInfo.PropertyValue = prop.PropertyValue;                             //属性值赋值
                                item.EngineDataProperty.Add(addPropInfo);                                   //进行赋值
                            }
                        }
                    }
                }

                return Success(listEntitys);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据位号检查是否存在这个位号的信息
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="oldTagNumber">原位号</param>
        /// <param name="newTagNumber">新位号</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(bool))]
        public IHttpActionResult IsRepeatByTagNumber(string projectId, string oldTagNumber, string newTagNumber)
        {
            try
            {
                //判断位号如果没有修改，则查询不进行判断
                if (oldTagNumber != newTagNumber)
                {
                    // An exact TagNumber match in the project; the first hit is returned to the
                    // app as the conflicting tag, and null means no conflict.
                    var result = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"TagNumber\":\"" + newTagNumber + "\"}").ToList();
                    if (result != null && result.Count > 0)
                    {
                        //返回到app里面进行类型转换
                        return Success(result[0]);
                    }
                }
                return Success(null);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        /// <summary>
        /// 更改位号名称
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="oldTagNumber">原位号</param>
        /// <param name="newTagNumber">新位号</param>
        /// <param name="isCover">是否覆盖</param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult UpdateTagNumber(string projectId, string oldTagNumber, string newTagNumber, string isCover)
        {
            try
            {
                // isCover is passed as a string; how an existing target tag is handled is decided
                // inside RenameTagNumber.
                ec_enginedataIBLL.RenameTagNumber(projectId, oldTagNumber, newTagNumber, isCover);
                return Success("保存成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据图纸ID和图形句柄查找焊接件对应的唯一位号
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="drawingFileID">图纸ID</param>
        /// <param name="pixelCode">句柄</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetTagNumberByPixel(string projectId, string drawingFileID, string pixelCode)
        {
            try
            {
                // FirstOrDefault yields null when no tag owns that handle on that drawing, and the
                // first match when several do.
                var result = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"DrawingFileID\":\"" + drawingFileID + "\",\"PixelCode\":\"" + pixelCode + "\"}");
                return Success(result.FirstOrDefault());
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 根据图纸ID和图形句柄集合查找位号
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="drawingFileID">图纸ID</param>
        /// <param name="pixelCodes">句柄</param>
        /// <param name="caseID">案例ID</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetTagInfosByPixels(string projectId, string drawingFileID, string pixelCodes, string caseID = "")
        {
            // An empty pixelCodes string ends the request with a null result before any query.
            // Exceptions in the archived branch below are not caught in this method, and in the
            // live branch only the loop sits inside try.
            if (pixelCodes == "")
            {
                return null;
            }
            else
            {
                // A comma in drawingFileID selects the published-archive branch, with the value
                // read as "drawingId,folderId"; for example "D1,F9" gives dwgId "D1" and folderId
                // "F9", while "D1," leaves folderId empty and fails.
                if (drawingFileID.Contains(","))
                {
                    var folderId = drawingFileID.Split(',')[1];
                    if (string.IsNullOrEmpty(folderId))
                    {
                        return Fail("无效的drawingFileId");
                    }
                    var dwgId = drawingFileID.Split(',')[0];

                    // Each project keeps its own physical tables; TableName resolves the name for
                    // this project, and AS() points every query below at it.
                    var table_publish = ProjectSugar.TableName<ec_drawing_publishEntity>(projectId);
                    var table_property = ProjectSugar.TableName<ec_Archive_Property>(projectId);
                    var table_engineData = ProjectSugar.TableName<ec_Archive_enginedata2>(projectId);
                    var table_pixel = ProjectSugar.TableName<ec_Archive_Pixel>(projectId);
                    var table_rel = ProjectSugar.TableName<ec_Archive_Rel>(projectId);

                    // The publish record of the folder anchors every archive query below through
                    // its DrawingPublishID; the null check handles a folder that was never
                    // published.
                    var pubObj = SqlSugarHelper.Db.Queryable<ec_drawing_publishEntity>().AS(table_publish).First(x => x.FolderId == folderId);
                    if (pubObj == null)
                    {
                        return Fail("找不到对应的图纸发布记录。");
                    }

                    // All relations and all pixels of the publish on this drawing are loaded once,
                    // then narrowed in memory to the requested handles; the full pixel list is
                    // reused when attaching pixels to each tag.
                    var allPixelOnRequest = pixelCodes.Split(',');
                    var rels = SqlSugarHelper.Db.Queryable<ec_Archive_Rel>().AS(table_rel).Where(x => x.DrawingPublishID == pubObj.DrawingPublishID).ToList();
                    var pixels = SqlSugarHelper.Db.Queryable<ec_Archive_Pixel>().AS(table_pixel).Where(x => x.DrawingPublishID == pubObj.DrawingPublishID && x.DrawingFileID == dwgId).ToList();
                    var listEngineDataID = pixels.Where(x => allPixelOnRequest.Contains(x.PixelCode)).Select(x => x.EngineDataID).Distinct().ToList();

                    // All archived tags of the publish are kept, not only the matched ones,
                    // because the relation lookups below resolve end tags from this full list.
                    var engineDatas = SqlSugarHelper.Db.Queryable<ec_Archive_enginedata2>().AS(table_engineData).Where(x => x.DrawingPublishID == pubObj.DrawingPublishID).ToList();
                    var tagInfos = engineDatas.Where(x => listEngineDataID.Contains(x.EngineDataID)).ToList();

                    var typeIds = tagInfos.Select(x => x.ObjectTypeID).Distinct().ToList();

                    var typeIdStrs = "";
                    var objectTypes = new List<ec_objecttypeEntity>();

                    // typeIdStrs is built with a trailing comma, e.g. "t1,t2,", and sent to
                    // GetList in that form before the comma is trimmed.
                    foreach (var item in typeIds)
                    {
                        typeIdStrs += item + ",";
                    }
                    objectTypes = ec_objecttypeIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"ObjectTypeIDs\":\"" + typeIdStrs + "\"}").ToList();
                    // Without any matched tag the string stays empty and the object types from the
                    // query above are returned without properties or tags; Ok is used here rather
                    // than Success.
                    if (typeIdStrs != "")
                    {
                        typeIdStrs = typeIdStrs.Substring(0, typeIdStrs.Length - 1);
                    }
                    else
                    {
                        return Ok(objectTypes);
                    }

                    // Definitions need the trimmed form, e.g. "t1,t2".
                    var objTypeProps = ec_objecttypepIBLL.GetObjectTypePById(typeIdStrs, projectId);
                    var enginProps = SqlSugarHelper.Db.Queryable<ec_Archive_Property>().AS(table_property).Where(x => x.DrawingPublishID == pubObj.DrawingPublishID && listEngineDataID.Contains(x.EngineDataID)).ToList();

                    // All enumeration headers and details of the project are loaded once, so enum
                    // lookups in the loop stay in memory.
                    var dataItemBLL = new ec_dataitemBLL();
                    var allEnumDetails = dataItemBLL.GetDetailList("", "", projectId);
                    var allEnums = dataItemBLL.GetList("{ProjectId:\"" + projectId + "\"}");

                    foreach (var objectType in objectTypes)
                    {
                        objectType.props = objTypeProps.Where(x => x.ObjectTypeID == objectType.ObjectTypeID).ToList();

                        // Only definitions with an EnumData code get an option string; if no
                        // header matches the code, EnumDataCode keeps whatever value it had.
                        foreach (var prop in objectType.props.Where(x => !string.IsNullOrEmpty(x.EnumData)))
                        {
                            // 带取值范围的属性类型
                            var list = allEnums.FirstOrDefault(x => x.DataItemCode == prop.EnumData);
                            if (list != null)
                            {
                                var details = allEnumDetails.Where(x => x.DataItemID == list.DataItemID).ToList();
                                // Options are appended as "Name," or "Name||NameEN,"; details A
                                // (no English name) and B with "Bee" give "A,B||Bee," with the
                                // trailing comma kept.
                                prop.EnumDataCode = "";
                                foreach (var detail in details)
                                {
                                    if (string.IsNullOrEmpty(detail.DataItemNameEN))
                                    {
                                        prop.EnumDataCode += detail.DataItemName + ",";
                                    }
                                    else
                                    {
                                        prop.EnumDataCode += detail.DataItemName + "||" + detail.DataItemNameEN + ",";
                                    }
                                }
                            }
                        }

                        // Archived tags are rebuilt as live entities and all marked Locked "1", so
                        // the client gets them as read-only copies of the published state.
                        objectType.tags = tagInfos.Where(x => x.ObjectTypeID == objectType.ObjectTypeID).Select(x => new ec_enginedataEntity()
                        {
                            EngineDataID = x.EngineDataID,
                            TagNumber = x.TagNumber,
                            ObjectTypeID = x.ObjectTypeID,
                            SerialNumber = x.SerialNumber,
                            Locked = "1",
                            DataStatus = x.DataStatus
                        }).ToList();

                        foreach (var tag in objectType.tags)
                        {
                            #region

                            // Every archived tag goes through the relation step, not only cable
                            // types.
                            string CableID = tag.EngineDataID;

                            ec_Archive_Rel End1 = new ec_Archive_Rel(), End2 = new ec_Archive_Rel();
                            // A relation with this tag as RelEngineData1ID supplies the far end
                            // through RelEngineData2ID (End2), and one with it as RelEngineData2ID
                            // supplies RelEngineData1ID (End1). A side is set only when exactly
                            // one relation matches; otherwise it stays a fresh empty relation and
                            // its tag comes from matching an unset ID.
                            if (rels.Where(x => x.RelEngineData1ID == CableID).Count() == 1)
                            {
                                End2 = rels.Where(x => x.RelEngineData1ID == CableID).FirstOrDefault();
                            }
                            if (rels.Where(x => x.RelEngineData2ID == CableID).Count() == 1)
                            {
                                End1 = rels.Where(x => x.RelEngineData2ID == CableID).FirstOrDefault();
                            }
                            CableConnRes cableConn = new CableConnRes()
                            {
                                CableID = CableID,
                                End1Tag = End1 == null ? "" : engineDatas.FirstOrDefault(x => x.EngineDataID == End1.RelEngineData1ID)?.TagNumber,
                                End2Tag = End2 == null ? "" : engineDatas.FirstOrDefault(x => x.EngineDataID == End2.RelEngineData2ID)?.TagNumber,
                            };

                            // Archived property values are copied into live property entities,
                            // keeping only ID, unit, name and value.
                            tag.EngineDataProperty = enginProps.Where(x => x.EngineDataID == tag.EngineDataID).Select(x => new ec_enginedata_propertyEntity()
                            {
                                EngineDataID = x.EngineDataID,
                                EngineDataPropertyID = x.EngineDataPropertyID,
                                MeasuringUnit = x.MeasuringUnit,
                                PropertyName = x.PropertyName,
                                PropertyValue = x.PropertyValue
                            }).ToList();

                            // Start and end device values are overwritten with the relation
                            // results, but only where those properties already exist; nothing is
                            // inserted in this branch.
                            foreach (var prop in tag.EngineDataProperty)
                            {
                                if (prop.PropertyName == "起始设备")
                                {
                                    prop.PropertyValue = cableConn.End1Tag;
                                }
                                else if (prop.PropertyName == "终止设备")
                                {
                                    prop.PropertyValue = cableConn.End2Tag;
                                }
                            }

                            #endregion

                            // Every archived pixel of the tag on this drawing is attached, not
                            // only the requested handles, and each is marked not deleted.
                            tag.EngineDataPixel = pixels.Where(x => x.EngineDataID == tag.EngineDataID).Select(x => new ec_enginedata_pixelEntity()
                            {
                                DeleteFlg = 0,
                                EngineDataID = x.EngineDataID,
                                EngineDataPixelID = x.EngineDataPixelID,
                                LibraryFileID = x.LibraryFileID,
                                MaxPointX = x.MaxPointX,
                                MaxPointY = x.MaxPointY,
                                MinPointX = x.MinPointX,
                                MinPointY = x.MinPointY,
                                DrawingFileID = x.DrawingFileID
                            }).ToList();
                        }
                    }

                    return Ok(objectTypes);
                }
                else
                {
                    // The stopwatch times the live branch for the log line written after the loop.
                    var stopWatch = new Stopwatch();
                    stopWatch.Start();

                    var engineDataTableName = ProjectSugar.TableName<ec_enginedataEntity>(projectId);
                    var pixelTableName = ProjectSugar.TableName<ec_enginedata_pixelEntity>(projectId);
                    var typeTableName = ProjectSugar.TableName<ec_objecttypeEntity>(projectId);
                    var propTableName = ProjectSugar.TableName<ec_enginedata_propertyEntity>(projectId);
                    // All users are read once so each tag's creator name can be resolved in
                    // memory.
                    var users = SqlSugarHelper.Db.Queryable<UserEntity>().ToList();

                    var allPixelOnRequest = pixelCodes.Split(',');
                    // Pixels flagged DeleteFlg 1 are excluded; the drawing's full list is kept for
                    // attaching pixels, and the requested subset picks the tags.
                    var drawingPixels = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(pixelTableName).Where(x => x.DrawingFileID == drawingFileID && x.DeleteFlg != 1).ToList();
                    var pixels = drawingPixels.Where(x => allPixelOnRequest.Contains(x.PixelCode)).ToList();
                    var tagIds = pixels.Select(x => x.EngineDataID).Distinct().ToList();
                    // Every tag of the project is loaded, ordered by TagNumber; the list serves
                    // both the filter by tag ID and each type's drop-down.
                    var engineDatas = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>()
                        .AS(engineDataTableName).OrderBy(x => x.TagNumber).ToList();
                    var filteredTags = engineDatas.Where(x => tagIds.Contains(x.EngineDataID)).ToList();
                    var typeIds = filteredTags.Select(x => x.ObjectTypeID).Distinct().ToList();
                    var types = SqlSugarHelper.Db.Queryable<ec_objecttypeEntity>().AS(typeTableName).ToList();
                    var filteredTypes = types.Where(x => typeIds.Contains(x.ObjectTypeID)).ToList();
                    // The Contains on tagIds is turned into a database-side condition, so only
                    // properties of the matched tags are read.
                    var filteredProps = SqlSugarHelper.Db.Queryable<ec_enginedata_propertyEntity>().AS(propTableName).Where(x => tagIds.Contains(x.EngineDataID)).ToList();

                    var relBLL = new ec_enginedata_relBLL();
                    // Definitions for all matched types come back in one call with the IDs joined
                    // by commas.
                    var objTypeProps = ec_objecttypepIBLL.GetObjectTypePById(string.Join(",", typeIds), projectId);
                    try
                    {
                        foreach (var objectType in filteredTypes)
                        {
                            objectType.props = objTypeProps.Where(x => x.ObjectTypeID == objectType.ObjectTypeID).ToList();
                            objectType.tags = filteredTags.Where(x => x.ObjectTypeID == objectType.ObjectTypeID).ToList();
                            #region

                            foreach (var item in objectType.tags)
                            {
                                // A creator whose ID has no matching user leaves CreateUserName
                                // null.
                                item.CreateUserName = users.FirstOrDefault(x => x.F_UserId == item.CreateUserID)?.F_RealName;
                            }

                            #endregion

                            foreach (var tag in objectType.tags)
                            {
                                #region

                                tag.EngineDataID = tag.EngineDataID;

                                tag.EngineDataProperty = filteredProps.Where(x => x.EngineDataID == tag.EngineDataID).ToList();

                                tag.ObjectTypeName = objectType.ObjectTypeName;

                                // Object types whose name ends with "电缆" are treated as cables;
                                // GetCableConn then makes one query per cable tag.
                                if (objectType.ObjectTypeName.EndsWith("电缆"))
                                {
                                    CableConnRes cableConn = relBLL.GetCableConn(tag.EngineDataID, projectId);
                                    // A missing "起始设备" or "终止设备" property is created with Create()
                                    // and inserted through InsertTagProp, so this GET action
                                    // writes to the database the first time a cable lacks them.
                                    if (!tag.EngineDataProperty.Any(x => x.PropertyName == "起始设备"))
                                    {
                                        ec_enginedata_propertyEntity prop = new ec_enginedata_propertyEntity()
                                        {
                                            EngineDataID = tag.EngineDataID,
                                            PropertyName = "起始设备"
                                        };
                                        prop.Create();
                                        ec_enginedata_propertyIBLL.InsertTagProp(projectId, tag.EngineDataID, prop);
                                        tag.EngineDataProperty.Add(prop);
                                    }
                                    if (!tag.EngineDataProperty.Any(x => x.PropertyName == "终止设备"))
                                    {
                                        ec_enginedata_propertyEntity prop = new ec_enginedata_propertyEntity()
                                        {
                                            EngineDataID = tag.EngineDataID,
                                            PropertyName = "终止设备"
                                        };
                                        prop.Create();
                                        ec_enginedata_propertyIBLL.InsertTagProp(projectId, tag.EngineDataID, prop);
                                        tag.EngineDataProperty.Add(prop);
                                    }
                                    // The start and end device values from the relations are set
                                    // on the returned property objects after any insert.
                                    var propStart = tag.EngineDataProperty.FirstOrDefault(X => X.PropertyName == "起始设备");
                                    if (propStart != null)
                                    {
                                        propStart.PropertyValue = cableConn.End1Tag;
                                    }
                                    propStart = null;
                                    propStart = tag.EngineDataProperty.FirstOrDefault(X => X.PropertyName == "终止设备");
                                    if (propStart != null)
                                    {
                                        propStart.PropertyValue = cableConn.End2Tag;
                                    }
                                }

                                #endregion

                                // All live pixels of the tag on this drawing are attached,
                                // including handles that were not requested.
                                tag.EngineDataPixel = drawingPixels.Where(x => x.EngineDataID == tag.EngineDataID).ToList();
                            }

                            // The drop-down lists every tag of this type in the project, keyed by
                            // EngineDataID; ToDictionary throws on a repeated key, which the
                            // surrounding try turns into Fail.
                            objectType.tagsListDropDown = engineDatas.Where(x => x.ObjectTypeID == objectType.ObjectTypeID).OrderBy(x => x.TagNumber).ToDictionary(x => x.EngineDataID, x => x.TagNumber);
                            // The suggested next tag number uses only the tags in this response:
                            // serials 3 and 7 with English name "PT" give "PT8"; with no tags it
                            // is "PT1".
                            if (objectType.IsSerialNumber == 1)
                            {
                                int SubSerial = 1;
                                if (!(objectType.tags == null) && objectType.tags.Count > 0)
                                {
                                    SubSerial = (objectType.tags.Max(x => x.SerialNumber)).ToInt() + 1;
                                }
                                objectType.TagAutoBySerialNumber = objectType.ObjectTypeNameEN + SubSerial.ToString();
                            }
                        }

                        stopWatch.Stop();
                        string actionName = ActionContext.ActionDescriptor.ActionName;
                        string controllerName = ActionContext.ActionDescriptor.ControllerDescriptor.ControllerName;

                        // Elapsed milliseconds are formatted with the invariant culture so the log
                        // line reads the same on any server locale.
                        Logger.Info($"{DateTime.Now.ToString()}, {controllerName}-{actionName}图纸ID：{drawingFileID},新版GetTagInfosByPixels运行时长:{stopWatch.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture)} \r\n");

                        return Ok(filteredTypes);
                    }
                    catch (Exception ex)
                    {
                        return Fail(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 根据位号集合查找位号信息
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="Tags">位号，多个以“,”分割</param>
        /// <param name="caseID">案例ID</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetTagInfosByTags(string projectId, string Tags, string caseID = "")
        {
            // As in GetTagInfosByPixels, an empty Tags string answers null; nothing in this method
            // is wrapped in try, so query errors are not turned into Fail.
            if (Tags == "")
            {
                return null;
            }
            else
            {
                var result = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"TagNumbers\":\"" + Tags + "\"}");
                //查询位号对应的类型集合
                var list = result.Select(x => x.ObjectTypeID).Distinct();   //先获取集合里面的对象类型ID
                string typejh = "";                                         //构造参数
                ec_enginedata_relBLL ec_enginedata_relBLL = new ec_enginedata_relBLL();
                List<ec_objecttypeEntity> objectType = new List<ec_objecttypeEntity>();
                foreach (var itemJH in list)
                {
                    objectType.Add(ec_objecttypeIBLL.GetEntity(itemJH, projectId));
                    typejh += itemJH + ",";
                }
                // The trailing comma is trimmed only when at least one type was found; with no
                // tags the empty list is returned right away.
                if(typejh != "")
                {
                    typejh = typejh.Substring(0, typejh.Length - 1);                  //拼接查询对象类型ID属性信息集合SQL
                }
                else
                {
                    return Success(objectType);
                }

                List<string> tagIds = result.Select(x => x.EngineDataID).Distinct().ToList();   //先获取集合里面的ENGINEDATAID
                // caseID is passed to the property query, so values can come from a particular
                // case; an empty caseID is the default.
                var listReval = ec_enginedata_propertyIBLL.GetEnginePropByList(projectId, tagIds, caseID);       //查询属性表集合
                //查询对象类型属性信息集合
                var typeListReval = ec_objecttypepIBLL.GetObjectTypePById(typejh, projectId);   //获取对象类型的属性集合
                //查询同一位号类型的位号
                var TypeTags = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"ObjectTypeIDs\":\"" + typejh + "\"}").ToList();
                foreach (var item in objectType)                                                                 //对大集合进行遍历
                {
                    item.props = typeListReval.Where(x => x.ObjectTypeID == item.ObjectTypeID).ToList();
                    item.tags = result.Where(x => x.ObjectTypeID == item.ObjectTypeID).ToList();
                    foreach (var Tag in item.tags)
                    {
                        #region
                        // Cable detection uses the same "电缆" name suffix as the live pixel branch,
                        // and missing start/end properties are inserted the same way.
                        if (item.ObjectTypeName.EndsWith("电缆"))                     //第一步先确认是否为电缆
                        {
                            CableConnRes cableConn = ec_enginedata_relBLL.GetCableConn(Tag.EngineDataID, projectId);    //根据唯一ID获取两个电缆类型设备ID
                            Tag.EngineDataProperty = listReval.Where(x => x.EngineDataID == Tag.EngineDataID).ToList();    //将属性库内的数据添加进大集合
                            //判断两个设备属性是否存在，无则添加
                            if (!Tag.EngineDataProperty.Any(X => X.PropertyName == "起始设备"))
                            {
                                //添加新的属性
                                var newPropertyEntity = new ec_enginedata_propertyEntity
                                {
                                    EngineDataID = Tag.EngineDataID,
                                    PropertyName = "起始设备",
                                };
                                newPropertyEntity.Create();
                                ec_enginedata_propertyIBLL.InsertTagProp(projectId, Tag.EngineDataID, newPropertyEntity);
                                Tag.EngineDataProperty.Add(newPropertyEntity);
                            }
                            if (!Tag.EngineDataProperty.Any(X => X.PropertyName == "终止设备"))
                            {
                                //添加新的属性
                                var newPropertyEntity = new ec_enginedata_propertyEntity
                                {
                                    EngineDataID = Tag.EngineDataID,
                                    PropertyName = "终止设备",
                                };
                                newPropertyEntity.Create();
                                ec_enginedata_propertyIBLL.InsertTagProp(projectId, Tag.EngineDataID, newPropertyEntity);
                                Tag.EngineDataProperty.Add(newPropertyEntity);
                            }
                            //对属性进行遍历赋值
                            foreach (var prop in Tag.EngineDataProperty)
                            {
                                if (prop.PropertyName == "起始设备")                    //目的是为了更新起始位号
                                {
                                    prop.PropertyValue = cableConn.End1Tag;
                                }
                                else if (prop.PropertyName == "终止设备")
                                {
                                    prop.PropertyValue = cableConn.End2Tag;
                                }
                            }
                        }
                        #endregion
                        Tag.EngineDataPixel = ec_enginedata_pixelIBLL.GetEnginePixelById(projectId, Tag.EngineDataID).ToList();      //添加图形句柄
                        // Every tag, cable or not, is assigned its properties from listReval here;
                        // for cable tags this reassigns the list built in the block above.
                        Tag.EngineDataProperty = listReval.Where(x => x.EngineDataID == Tag.EngineDataID).ToList();                        //添加位号属性
                    }
                    // Unlike the pixel-based action, the drop-down is filled from TypeTags, which
                    // holds tags of all requested types rather than only this one; a repeated
                    // EngineDataID makes ToDictionary throw.
                    item.tagsListDropDown = TypeTags.ToDictionary(x => x.EngineDataID, x => x.TagNumber);
                    if (item.IsSerialNumber == 1)
                    {
                        int SubSerial = 1;
                        // The serial uses the highest SerialNumber among all requested tags,
                        // whatever their type: serials 2 and 5 with English name "FT" give "FT6".
                        if (!(result == null) && TypeTags.Count() > 0)
                        {
                            SubSerial = result.Max(x => x.SerialNumber).ToInt() + 1;
                        }
                        item.TagAutoBySerialNumber = item.ObjectTypeNameEN + SubSerial.ToString();
                    }
                }

                return Success(objectType);
            }
        }

        /// <summary>
        /// 根据图形句柄查询位号
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="drawingFileID">图纸ID</param>
        /// <param name="pixelCodes">当前图纸的图形句柄</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetTagNumberListByPixels(string projectId, string drawingFileID, string pixelCodes, bool Distinct = true)
        {
            try
            {
                // The handles go to GetListByPixel as the raw comma string; the Distinct parameter
                // is not passed on.
                var result = ec_enginedataIBLL.GetListByPixel(projectId, drawingFileID, pixelCodes);
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 保存位号图形句柄及属性
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult UpdatePixelAndProp(string projectId)
        {
            try
            {
                // The body is read synchronously and parsed as a single tag entity with its
                // properties and pixels.
                string strEntity = Request.Content.ReadAsStringAsync().Result;
                ec_enginedataEntity entity = strEntity.ToObject<ec_enginedataEntity>();
                ec_enginedataIBLL.UpdatePixelAndProp(projectId, entity);
                return Success("保存成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// One handle mapping for DuplicatePixelBatch: the handle on the source drawing and the
        /// handle that should point to the same tag on the target drawing.
        /// </summary>
        public class DuplicatePixelType
        {
            public string newPixelCode { get; set; }
            public string oldPixelCode { get; set; }
        }

        /// <summary>
        /// 根据新旧图纸id和图形句柄批量添加图形句柄
        /// </summary>
        /// <param name="ProjectId">工程ID</param>
        /// <param name="newDrawingID">复制的目标DrawingID</param>
        /// <param name="oldDrawingID">复制目标来源的DrawingID</param>
        /// <param name="data">被查询的oldPixelCode和要赋值的newPixelCode列表</param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult DuplicatePixelBatch(string ProjectId, string newDrawingID, string oldDrawingID, [FromBody] List<DuplicatePixelType> data)
        {
            try
            {
                ec_enginedata_pixelService pixelService = new ec_enginedata_pixelService();

                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // The project entity is needed for ProjectIndex, which forms the per-project pixel
                // table name in the raw SQL below.
                var projectEntity = new ec_projectBLL().GetEntity(ProjectId);
                if (projectEntity == null)
                {
                    return Fail("无效的ProjectID。");
                }

                foreach (var item in data)
                {
                    // 查询原图纸 的图形句柄 属性
                    var oldPixelCode = item.oldPixelCode;
                    // Pixel rows of the old handle on the source drawing; the tag IDs behind them
                    // decide what happens to this item.
                    IEnumerable<ec_enginedata_pixelEntity> oldPixArr = pixelService.GetList("{\"ProjectId\":\"" + ProjectId + "\",\"PixelCode\":\"" + oldPixelCode + "\",\"DrawingFileID\":\"" + oldDrawingID + "\"}", false);
                    // Rows with an empty EngineDataID do not belong to any tag and are ignored.
                    var tagIds = oldPixArr.Where(x => x.EngineDataID != "").Select(x => x.EngineDataID).Distinct();
                    if (tagIds == null)
                    {
                        Logger.Info($"DuplicatePixelBatch:: {oldPixelCode} 数据库中查无此句柄。");
                        continue;
                    }
                    else
                    {
                        // No tag: logged and skipped. One tag: copied. More than one: the whole
                        // request fails, while items handled earlier in the loop have already been
                        // saved.
                        int cnt = tagIds.Count();
                        if (cnt == 0)
                        {
                            Logger.Info($"DuplicatePixelBatch:: {oldPixelCode} 数据库中查无此句柄。");
                        }
                        else if (cnt == 1)
                        {
                            var tagId = tagIds.First();
                            // 查新图纸的归属
                            string sqlStr = "";
                            // The table name is built from ProjectIndex, while the drawing, handle
                            // and tag values are bound as parameters.
                            sqlStr = $"select * from ec_enginedata_pixel_{projectEntity.ProjectIndex} t1 where t1.DrawingFileID=@DrawingFileID "
                                + "and t1.PixelCode=@PixelCode and t1.EngineDataID=@EngineDataID";
                            var existTag = SqlSugarHelper.Db.Ado.SqlQuerySingle<ec_enginedata_pixelEntity>(sqlStr, new { DrawingFileID = newDrawingID, PixelCode = item.newPixelCode, EngineDataID = tagId });
                            // A new pixel row is saved only when the target drawing does not
                            // already map this handle to the tag, so repeating the request adds no
                            // duplicates.
                            if (existTag == null)
                            {
                                // 保存
                                var addPixel = new ec_enginedata_pixelEntity()
                                {
                                    EngineDataPixelID = "",
                                    EngineDataID = tagId,
                                    DrawingFileID = newDrawingID,
                                    PixelCode = item.newPixelCode
                                };

                                pixelService.SavePixelBatch(tagId, addPixel, ProjectId);
                            }
                        }
                        else
                        {
                            return Fail($"DuplicatePixelBatch:: 根据句柄{oldPixelCode}查询出有多个记录。");
                        }
                    }
                }
                stopWatch.Stop();
                string actionName = ActionContext.ActionDescriptor.ActionName;
                string controllerName = ActionContext.ActionDescriptor.ControllerDescriptor.ControllerName;

                Logger.Info($"{DateTime.Now.ToString()}, {controllerName}-{actionName} 运行时长:{stopWatch.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture)} \r\n");

                return Success("保存成功！");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 批量保存位号图形句柄及属性
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <returns></returns>
        [HttpPost]
        public IHttpActionResult UpdatePixelAndPropBatch(string projectId)
        {
            try
            {
                Stopwatch stopWatch = new Stopwatch();
                stopWatch.Start();

                // The body is a JSON array of tag entities, each carrying its property and pixel
                // lists.
                string strEntity = Request.Content.ReadAsStringAsync().Result;
                var listEntitys = strEntity.ToObject<List<ec_enginedataEntity>>();

                // 处理 entity 里的 property 
                // 属性值为空且对象类型属性有默认值时，补入默认值。
                var objecttypepBLL = new ec_objecttypepBLL();

                // Defaults are filled in before any save: for each definition of the tag's object
                // type whose value is missing or empty and which has a DefaultValue, a property
                // with that default is appended.
                foreach (var entity in listEntitys)
                {
                    // Definitions are fetched once per entity, so a batch of n tags makes n
                    // definition queries.
                    var objTypeProps = objecttypepBLL.GetObjectTypePById(entity.ObjectTypeID, projectId);
                    foreach (var item in objTypeProps)
                    {
                        // An input property that exists with an empty value is not replaced; a
                        // second property of the same name carrying the default is appended beside
                        // it. A null EngineDataProperty list makes Find throw, which the catch
                        // turns into Fail.
                        var input_prop = entity.EngineDataProperty.Find(x => x.PropertyName == item.PropertyName);
                        if (string.IsNullOrEmpty(input_prop?.PropertyValue))
                        {
                            var newprop = new ec_enginedata_propertyEntity();
                            if (!string.IsNullOrEmpty(item.DefaultValue))
                            {
                                newprop.PropertyName = item.PropertyName;
                                newprop.PropertyValue = item.DefaultValue;

                                entity.EngineDataProperty.Add(newprop);
                            }
                        }
                    }
                }

                foreach (var entity in listEntitys)
                {
                    // Tags without a TagNumber are skipped here, although they still had defaults
                    // added above.
                    if (!string.IsNullOrEmpty(entity.TagNumber))
                    {
                        ec_enginedataIBLL.UpdatePixelAndProp(projectId, entity);
                    }
                }

                stopWatch.Stop();
                string actionName = ActionContext.ActionDescriptor.ActionName;
                string controllerName = ActionContext.ActionDescriptor.ControllerDescriptor.ControllerName;

                Logger.Info($"{DateTime.Now.ToString()}, {controllerName}-{actionName} 运行时长:{stopWatch.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture)} \r\n");

                return Success("保存成功！");
            }
            catch (Exception ex)
            {
                // The stack trace is logged, while the client only receives the message.
                Logger.Error($"{ex.StackTrace}  ||  {ex.Message}");
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 获取指定对象类型下已列入位号的最大流水号
        /// </summary>
        /// <param name="projectId">工程ID</param>
        /// <param name="objectTypeID">对象类型ID</param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetLatestSerialNumber(string projectId, string objectTypeID)
        {
            try
            {
                //先判断对象类型是否要生成位号
                var objectType = ec_objecttypeIBLL.GetEntity(objectTypeID, projectId);
                // A missing object type or one with IsSerialNumber other than 1 returns an empty
                // string instead of a suggested number.
                if (objectType?.IsSerialNumber == 1)
                {
                    //表示对象类型要自动生成位号
                    int subSerialNumber = 1;
                    // All tags of the type in the project are scanned: serials 1 and 4 with
                    // English name "FT" give "FT5", and no tags give "FT1".
                    var listEntitys = ec_enginedataIBLL.GetList("{\"ProjectId\":\"" + projectId + "\",\"ObjectTypeID\":\"" + objectTypeID + "\"}").ToList();
                    if (listEntitys != null && listEntitys.Count > 0)
                    {
                        subSerialNumber = (listEntitys.Max(x => x.SerialNumber)).ToInt() + 1;
                    }
                    return SuccessString(objectType?.ObjectTypeNameEN + subSerialNumber.ToString());
                }
                else
                {
                    return SuccessString("");
                }
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 获取工程属性信息根据sql语句
        /// </summary>
        /// <param name="sqlWhere">属性的SQL语句</param>
        /// <param name="projId">工程ID</param>
        /// <returns></returns>
        [HttpGet]
        [ResponseType(typeof(ec_enginedataEntity))]
        public IHttpActionResult GetListBySQL(string sqlWhere, string projId)
        {
            // sqlWhere is passed to the business layer as given; there is no try block, so
            // failures here are not turned into Fail.
            var data = ec_enginedataIBLL.GetListBySQL(sqlWhere, projId).ToList();
            return Success(data);
        }

        /// <summary>
        /// 查询属性修改历史
        /// </summary>
        /// <param name="projectId">工程编号</param>
        /// <param name="tagNumber">位号</param>
        /// <param name="propertyName">属性名</param>
        /// <returns>属性更改历史</returns>
        [HttpGet]
        [ResponseType(typeof(ec_enginedata_propertyhisEntity))]
        public IHttpActionResult GetHistoryData(string projectId, string tagNumber, string propertyName)
        {
            try
            {
                // Change history of one property on one tag, filtered by project, tag number and
                // property name.
                var result = new ec_enginedata_propertyhisBLL().GetList("{\"ProjectId\":\"" + projectId + "\",\"TagNumber\":\"" + tagNumber + "\",\"PropertyName\":\"" + propertyName + "\"}");
                return Success(result);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        #endregion
    }
}
