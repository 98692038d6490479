/*
 * Serves a drawing client over HTTP GET with layout data read from per-project tables.
 * GetBasePointByDwg finds the base-point tags placed on one drawing and turns each frame-number
 * property into a numeric position using the project's frame-number data dictionary. It then
 * attaches every other tag that shares a base point's deck and area, choosing a layout template
 * for each through its object type's filters. GetFrameList returns the same sorted frame list on
 * its own, and the remaining actions resolve layout template files for object types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http;
using Obmevex.Application.Base.SystemModule;
using Obmevex.Application.Organization;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.WorkFlow;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Web.AppApi
{
    // 绘图客户端专用

    public class FrameList
    {
        /// <summary>
        /// 肋号 例 39-40
        /// </summary>
        public string Num { get; set; }
        /// <summary>
        /// 肋号 例 39.5
        /// </summary>
        public double Value { get; set; }
    }

    
    /// <summary>
    /// The login filter in Enforce mode covers every action of this controller.
    /// </summary>
    [HandlerApiLogin(FilterMode.Enforce)]
    public class PlotLayoutApiController : WebApiControllerBase
    {
        /// <summary>
        /// 根据Prop，Ope，Val,项目，图纸，查找上面放的对象
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetBasePointByDwg(string keyProp,string keyOperator,string keyValue,string ProjectId= "c151f5d4-cbe1-4522-945c-501b1ad990d5",string drawingId= "277d883d-e271-45e4-990b-926585321fa8")
        {
            // Each name is resolved from ProjectId, and every later query uses AS(...) with these
            // names, so all reads target that project's own tables.
            string tblObjectType = ProjectSugar.TableName<ec_objecttypeEntity>(ProjectId);
            string table_PixelOnDwg = ProjectSugar.TableName<ec_enginedata_pixelEntity>(ProjectId);
            string table_engineData = ProjectSugar.TableName<ec_enginedataEntity>(ProjectId);
            string table_EngineData_Property = ProjectSugar.TableName<ec_enginedata_propertyEntity>(ProjectId);
            string table_DataItem = ProjectSugar.TableName<ec_dataitemEntity>(ProjectId);
            string table_DataItemDetail = ProjectSugar.TableName<ec_dataitemdetailEntity>(ProjectId);
            string tablePointLayoutFilter = ProjectSugar.TableName<ec_objTypeLayoutFilter>(ProjectId);
            string tablePointLayoutFilterParam = ProjectSugar.TableName<ec_objTypeLayoutFilterP>(ProjectId);

            // All layout filters and their parameters are loaded once into memory; the per-tag
            // template selection further down reads from these lists instead of querying again for
            // each tag.
            List<ec_objTypeLayoutFilter> layoutFilterAll = SqlSugarHelper.Db.Queryable<ec_objTypeLayoutFilter>().AS(tablePointLayoutFilter).ToList();
            List<ec_objTypeLayoutFilterP> layoutFilterPAll = SqlSugarHelper.Db.Queryable<ec_objTypeLayoutFilterP>().AS(tablePointLayoutFilterParam).ToList();

            List<ec_objecttypeEntity> lsObjType = SqlSugarHelper.Db.Queryable<ec_objecttypeEntity>().AS(tblObjectType).ToList();
            // The base-point object type is found by an exact name match. Without it the request
            // fails before any drawing data is read.
            var pointType = lsObjType.FirstOrDefault(x => x.ObjectTypeName == "基点");
            if (pointType == null)
            {
                return Fail("找不到基点这个对象类型。");
            }

            #region 先查肋位号所有可能值
            List<FrameList> lsAllFrame = new List<FrameList>();
            // This entry has Num "" and Value 0, so a tag whose frame property is an empty string
            // resolves to position 0. After sorting, it sits before positive frames.
            lsAllFrame.Add(new FrameList() { Num = "", Value = 0 });// 防止反序列化失败，这里放一个空的。


            ec_projectSettingsBLL bllProSetting = new ec_projectSettingsBLL();
            ec_dataitemBLL bllDataItem = new ec_dataitemBLL();

            #region 查所有项目设置中，肋位号的可能值
            var entityFrame = bllProSetting.GetEntity("肋位号", ProjectId);
            if (entityFrame != null)
            {
                // SettingValue of the project setting is the key of the data dictionary whose
                // detail items list the possible frame numbers. A null result ends the request
                // with Fail.
                var lsFramesDIs = bllDataItem.GetDetailList(entityFrame.SettingValue, "", ProjectId, false);
                if (lsFramesDIs == null)
                {
                    return Fail("项目数据字典中，没有找到【肋位号】的下拉项中。");
                }
                else
                {
                    // 可能 39,40 之类的
                    foreach (var one in lsFramesDIs)
                    {
                        double dIdx;
                        // Only items whose code parses as a double are kept, and items with
                        // non-numeric codes are silently dropped. For example, code "39.5" with
                        // name "39-40" gives Num "39-40" and Value 39.5.
                        if (double.TryParse(one.DataItemCode, out dIdx))
                        {
                            lsAllFrame.Add(new FrameList() { Num = one.DataItemName, Value = dIdx });
                        }
                    }
                    // The list is sorted ascending by Value. Positions are later looked up by Num,
                    // so the order matters only to what the client receives.
                    lsAllFrame = lsAllFrame.OrderBy(t => t.Value).ToList();
                }
            }
            else
            {
                return Fail("项目设置中（projectSettings表），没有找到【肋位号】的设置项。");
            }
            #endregion

            #endregion

            #region 先在当前图纸上，把所有基点找着。根据条件，再进一步过滤
            // These pixel records are the tag placements on this drawing. Their EngineDataIDs
            // restrict the next query to tags on the drawing whose type is the base-point type.
            List<ec_enginedata_pixelEntity> pointsOnDwg = SqlSugarHelper.Db.Queryable<ec_enginedata_pixelEntity>().AS(table_PixelOnDwg)
                .Where(x => x.DrawingFileID == drawingId).ToList();
            List<ec_enginedataEntity> lsAllPoint = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(table_engineData)
                .Where(x => pointsOnDwg.Select(y => y.EngineDataID).Distinct().Contains(x.EngineDataID)
                            && x.ObjectTypeID == pointType.ObjectTypeID).ToList();
            // The whole property table is loaded without a filter. It is searched in memory for
            // the base points here and again for the matched child tags further down.
            List<ec_enginedata_propertyEntity> lsProps = SqlSugarHelper.Db.Queryable<ec_enginedata_propertyEntity>()
                .AS(table_EngineData_Property).ToList();

            List<layoutTagInfoBrief> stationOnDwg = new List<layoutTagInfoBrief>();
            foreach (var pointTag in lsAllPoint)
            {
                var tagPoint = lsProps.FindAll(x => x.EngineDataID == pointTag.EngineDataID);

                // A property value may carry several parts joined by "||", and only the first part
                // is kept. For example, "39-40||A" becomes "39-40", and a value without "||" is
                // kept whole.
                string Prop_Frame = tagPoint.FirstOrDefault(x => x.PropertyName == "肋位号")?.PropertyValue;
                Prop_Frame = Prop_Frame?.Split(new string[] { "||" }, StringSplitOptions.None)[0]; // 去分隔符号
                string Prop_FrameOff = tagPoint.FirstOrDefault(x => x.PropertyName == "肋位号偏移量(mm)")?.PropertyValue;
                string Prop_ZZOff = tagPoint.FirstOrDefault(x => x.PropertyName == "纵骨偏移量(mm)")?.PropertyValue;

                string deck = tagPoint.FirstOrDefault(x => x.PropertyName == "甲板号")?.PropertyValue;
                string area = tagPoint.FirstOrDefault(x => x.PropertyName == "区域")?.PropertyValue;

                // X is the dictionary Value whose Num equals the frame text; a missing or unknown
                // frame yields 0 through ?? 0. PixelOnDwg takes the first placement record found
                // for the tag, and FileId stays empty for base points.
                layoutTagInfoBrief info = new layoutTagInfoBrief()
                {
                    EngineDataID = pointTag.EngineDataID,
                    FileId = "",
                    PixelOnDwg = pointsOnDwg.FirstOrDefault(x => x.EngineDataID == pointTag.EngineDataID)?.PixelCode,
                    TagNumber = pointTag.TagNumber,
                    X = lsAllFrame.FirstOrDefault(X => X.Num == Prop_Frame)?.Value ?? 0,
                    XOff = Prop_FrameOff,
                    YOff = Prop_ZZOff,
                    deck = deck,
                    area = area
                };
                stationOnDwg.Add(info);
            }
            #region 检查图纸上的基点，区域和甲板也不能有重复的。
            // Base points are grouped by the (area, deck) pair, so two base points with equal
            // values in both, including both null, count as a repeat.
            var repeatedStationOnDwg = stationOnDwg.GroupBy(r => new { r.area,r.deck})
                .Where(g => g.Count() > 1).ToList();

            if (repeatedStationOnDwg.Any())
            {
                // One repeated pair fails the whole request, so no partial result is returned.
                // This keeps each (area, deck) pair tied to a single base point for the child
                // matching below.
                return Fail("该图纸上有区域和甲板信息重复的基点存在。");
            }

            #endregion

            #endregion


            #region 找与本基点具有相同甲板，区域 的其他点，作为子结点。
            // A tag matches when its keyProp value equals keyValue or starts with keyValue
            // followed by "||". For example, keyValue "A" matches "A" and "A||B" but not "AB".
            List<string> matchedTagIds = lsProps
                .Where(x => x.PropertyName == keyProp && (x.PropertyValue == keyValue || (x.PropertyValue != null && x.PropertyValue.StartsWith(keyValue + "||")))).Select(X=>X.EngineDataID)
                .Distinct().ToList(); 

            // 获取匹配的标签以及它们的对象类型
            var matchedTags = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>()
                .AS(table_engineData)
                .InnerJoin<ec_objecttypeEntity>((a, b) => a.ObjectTypeID == b.ObjectTypeID)
                .AS<ec_objecttypeEntity>(tblObjectType)
                .Where(a => matchedTagIds.Contains(a.EngineDataID) && a.ObjectTypeID != pointType.ObjectTypeID)
                .Select((a, b) => new
                {
                    a.EngineDataID,
                    a.TagNumber,
                    a.ObjectTypeID,
                    b.DefaultLayoutLibFileID
                })
                .ToList();
            
            // 查询所有符合条件的eng_Prop记录
            var allMatchedProps = lsProps.Where(x => matchedTags.Select(y => y.EngineDataID).Contains(x.EngineDataID)).ToList();
            // For each base point, its children are the matched tags that have both a deck value
            // and an area value equal to its own. Intersect returns each such tag ID once.
            foreach (var basePoint in stationOnDwg)
            {
                // 获取符合条件的标签
                var matchedPoints = allMatchedProps.Where(x => x.PropertyName == "甲板号" && x.PropertyValue == basePoint.deck)
                    .Select(X=>X.EngineDataID).ToList()
                    .Intersect(allMatchedProps.Where(x => x.PropertyName == "区域" && x.PropertyValue == basePoint.area).Select(X => X.EngineDataID).ToList())
                    .ToList();

                foreach (var matchPointTagId  in matchedPoints)
                {
                    // Only the properties of the current child are gathered here, and the frame
                    // fields are read from them the same way as for base points.
                    var matchedProperty = allMatchedProps.Where(x => x.EngineDataID == matchPointTagId).ToList();
                    string Prop_Frame =
                        matchedProperty.FirstOrDefault(x => x.PropertyName == "肋位号")?.PropertyValue;
                    Prop_Frame = Prop_Frame?.Split(new string[] { "||" }, StringSplitOptions.None)[0]; // 去分隔符号
                    string Prop_FrameOff = matchedProperty.FirstOrDefault(x => x.PropertyName == "肋位号偏移量(mm)")?.PropertyValue;
                    string Prop_ZZOff = matchedProperty.FirstOrDefault(x => x.PropertyName == "纵骨偏移量(mm)")?.PropertyValue;

                    #region 查找过滤条件 判断模板类型 最后汇总为DefaultLayoutLibFileID

                    var tagInfo =
                        matchedTags.FirstOrDefault(X => X.EngineDataID == matchPointTagId);
                    // The template starts as the object type's default and is replaced only by a
                    // filter that sets it below.
                    string LibFileIdRecalc=tagInfo.DefaultLayoutLibFileID;
                    bool endFlag=false;
                    // Filters for this object type are tried in the order they were loaded, and
                    // endFlag stops the outer loop once a template has been chosen.
                    var lsFilters = layoutFilterAll.Where(x => x.ObjectTypeId == tagInfo.ObjectTypeID);
                    foreach (ec_objTypeLayoutFilter filter in lsFilters)
                    {
                        if(endFlag)break;

                        var op = filter.Operator;
                        // Parameters belong to a filter through FilterID equal to the filter's
                        // SP_ID. Each parameter names a property and the value it must have.
                        var filterP = layoutFilterPAll.Where(x => x.FilterID == filter.SP_ID).ToList();
                        foreach (ec_objTypeLayoutFilterP one in filterP)
                        {
                            var pItem = matchedProperty.FirstOrDefault(x => x.PropertyName == one.PropertyName);
                            if (pItem!=null)
                            {
                                // The comparison ignores case, so "abc" equals "ABC".
                                if (pItem.PropertyValue.ToUpper()==one.Value.ToUpper())
                                {
                                    // Under OR, the first parameter that matches selects this
                                    // filter's template and ends the search over all remaining
                                    // filters.
                                    if (op.ToUpper()=="OR")
                                    {
                                        endFlag = true;
                                        LibFileIdRecalc = filter.LayoutLibFileID;
                                        break;
                                    }
                                }
                                else //matchedProperty.PropertyValue!=Value
                                {
                                    // Under AND, the first value that differs abandons the rest of
                                    // this filter's parameters, and the loop moves on to the next
                                    // filter.
                                    if (op.ToUpper() == "AND")
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // A missing property is handled like a differing value: under AND
                                // it abandons this filter.
                                if (op.ToUpper() == "AND")
                                {
                                    break;
                                }
                            }
                        }
                    }
                    #endregion

                    // A child takes deck and area from its base point. PixelOnDwg is empty because
                    // children are found through their properties, not through placements on this
                    // drawing.
                    layoutTagInfoBrief info = new layoutTagInfoBrief()
                    {
                        EngineDataID = matchPointTagId,
                        FileId = LibFileIdRecalc,
                        PixelOnDwg = "",
                        TagNumber = tagInfo.TagNumber,
                        X = lsAllFrame.FirstOrDefault(X => X.Num == Prop_Frame)?.Value ?? 0,
                        XOff = Prop_FrameOff,
                        YOff = Prop_ZZOff,
                        deck = basePoint.deck,
                        area = basePoint.area
                    };
                    // Children are nested inside their base point, so the response is a list of
                    // base points, each carrying its own matched tags.
                    basePoint.Tags.Add(info);
                }
            }
            return Success(stationOnDwg);
            #endregion
        }




        /// <summary>
        /// 根据监测到的数据字典项目，来挑选出适合的绘型模板
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Obsolete]
        public IHttpActionResult GetLibraryFileBySelectedSystem(string ProjectId, string DataItemNames)
        {
            ec_library_fileService bllLibraryFile=new ec_library_fileService();
            // The lookup from dictionary item names to template files is handled entirely by the
            // service, and its result is returned as given.
            var ls = bllLibraryFile.GetFileOnSystemDwgByTagId(ProjectId, DataItemNames);
            return Success(ls);
        }

        /// <summary>
        /// 肋位号
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetFrameList(string ProjectId)
        {
            // Builds the frame list the same way GetBasePointByDwg does, but without the
            // placeholder entry.
            ec_dataitemBLL bllDataItem = new ec_dataitemBLL();
            ec_projectSettingsBLL bllProSetting = new ec_projectSettingsBLL();

            // Without a placeholder, this list can come back empty when no dictionary code parses
            // as a number.
            var lsAllFrame = new List<FrameList>();
            
            #region 查所有项目设置中，肋位号的可能值
            var entityFrame = bllProSetting.GetEntity("肋位号", ProjectId);
            if (entityFrame != null)
            {
                var lsFramesDIs = bllDataItem.GetDetailList(entityFrame.SettingValue, "", ProjectId, false);
                if (lsFramesDIs==null)
                {
                    // A null detail list means the dictionary named by the setting could not be
                    // read. This is reported separately from a missing setting.
                    return Fail("项目设置中（projectSettings表），没有找到【肋位号】的设置项中，对应的那个下拉。");
                }
                
                // 可能 39,40 之类的
                foreach (var one in lsFramesDIs)
                {
                    double dIdx;
                    if (double.TryParse(one.DataItemCode, out dIdx))
                    {
                        lsAllFrame.Add(new FrameList(){Num= one.DataItemName,Value= dIdx });
                    }
                }
                lsAllFrame = lsAllFrame.OrderBy(t => t.Value).ToList();
                return Success(lsAllFrame);
            }
            else
            {
                return Fail("项目设置中（projectSettings表），没有找到【肋位号】的设置项。");
            }
            #endregion
        }

        /// <summary>
        /// 获取模板文件
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetLibraryFileByType(string ProjectId,string objectTypeID)
        {
            ec_objecttypeBLL bllObjectType=new ec_objecttypeBLL();
            ec_library_fileBLL bllLibraryFile=new ec_library_fileBLL();
            // An unknown objectTypeID fails the request. The other negative outcomes below return
            // Success("0") instead of Fail.
            ec_objecttypeEntity objType = bllObjectType.GetEntity(objectTypeID, ProjectId);
            if (objType==null)
            {
                return Fail("无效的ObjectTypeID");
            }
            // "0" means the object type has no default layout template assigned.
            if (string.IsNullOrEmpty(objType.DefaultLayoutLibFileID))
            {
                return Success("0");
            }

            // The template ID is returned only if a library file record with that ID exists in the
            // project, and "0" is returned otherwise.
            var entity = bllLibraryFile.GetEntity(objType.DefaultLayoutLibFileID, ProjectId);
            if (entity != null)
            {
                // The reply is an object with a single LibraryFileID field, built from text and
                // converted with ToJObject.
                return Success(("{LibraryFileID:\"" + objType.DefaultLayoutLibFileID + "\"}").ToJObject());
            }
            else
            {
                return Success("0");
            }
        }
        /// <summary>
        /// 获取模板文件
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetLibraryFileAll(string ProjectId)
        {
            ec_objecttypeBLL bllObjectType = new ec_objecttypeBLL();
            ec_library_fileBLL bllLibraryFile = new ec_library_fileBLL();
            // The filter is passed as JSON text holding ProjectId, the form that GetList takes its
            // query in.
            List<ec_objecttypeEntity> objTypeS = bllObjectType.
                GetList("{ProjectId:\"" + ProjectId + "\"}", null, false).ToList();
            
            var retList=new List<ec_objecttypeEntity>();
            // One library-file lookup runs per object type. A type is returned only when its
            // default template ID is set and names an existing file record.
            foreach (ec_objecttypeEntity type in objTypeS)
            {
                if (string.IsNullOrEmpty(type.DefaultLayoutLibFileID))
                {
                    continue;
                }

                var entity = bllLibraryFile.GetEntity(type.DefaultLayoutLibFileID, ProjectId);
                if (entity != null)
                {
                    retList.Add(type);
                }
            }
            return Success(retList);
        }
    }
}
