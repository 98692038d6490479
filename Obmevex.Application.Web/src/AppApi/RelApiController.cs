/*
 * Serves HTTP endpoints under api/RelApi that read, create and delete relation rows between engine
 * data objects of a project, mostly the links between devices and cables. The class-level login
 * filter is set to Ignore, and the write and cable endpoints switch it to Enforce. Read endpoints
 * build JSON filter strings with JsonEscape, pass them to the relation-type or relation-data
 * business layer, and wrap the result with Success. The cable endpoints first require the project
 * to have a relation type whose RelType is 0, then map drawing handles to engine data IDs through
 * pixel records. GetCableWay follows relation rows outward from a cable to build a chain, and
 * SaveCableConn writes connector pairs directly through SqlSugar while sending other items through
 * the relation business layer.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace Obmevex.Application.Web.AppApi
{
  
    /// <summary>
    /// 关联关系API接口
    /// </summary>
    [RoutePrefix("api/RelApi")]
    [HandlerApiLogin(FilterMode.Ignore)]
    public class RelApiController : WebApiControllerBase
    {
        /// <summary>
        /// 关联类型服务
        /// </summary>
        private ec_reltypeIBLL ec_reltypeIBLL = new ec_reltypeBLL();

        /// <summary>
        /// 关系数据服务
        /// </summary>
        private ec_enginedata_relIBLL ec_relDataBLL = new ec_enginedata_relBLL();

        /// <summary>
        /// 转义JSON字符串内容（不含两侧引号）
        /// </summary>
        private static string JsonEscape(string value)
        {
            // JsonConvert.ToString turns the value into a complete JSON string literal, with
            // surrounding quotes and escapes. A null value is first replaced by an empty string,
            // so the result is the two-character literal "".
            string quoted = JsonConvert.ToString(value ?? string.Empty);
            // Strips only the outer quotes and keeps the escapes inside. For example, a"b becomes
            // "a\"b" and then a\"b, which can be placed between quotes in a hand-built filter
            // without ending the string early.
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// 根据关联名称取得关系定义
        /// </summary>
        /// <param name="RelName">关联名称</param>
        /// <param name="projId">工程ID</param>
        /// <returns>关联名称对应的关联数据 </returns>
        [HttpGet]
        public IHttpActionResult GetRelDefByName(string RelName,string projId)
        {
            // Filters on both the project and the type name, and keeps the first match. When
            // nothing matches, FirstOrDefault yields null, and that null is still returned through
            // Success rather than through Fail.
            var relDef = ec_reltypeIBLL.GetList("{\"ProjectId\":\"" + JsonEscape(projId) + "\", \"RelTypeName\": \"" + JsonEscape(RelName) + "\"}",null).FirstOrDefault();
            return Success(relDef);
        }

        /// <summary>
        /// 取得关系定义
        /// </summary>
        /// <param name="projId">工程ID</param>
        /// <returns>工程ID对应的关联定义表数据</returns>
        [HttpGet]
        public IHttpActionResult GetRelDefs(string projId)
        {
            // Returns every relation type defined for the project. The list may be empty, and an
            // empty list is not treated as an error.
            var relDef = ec_reltypeIBLL.GetList("{\"ProjectId\":\"" + JsonEscape(projId) + "\"}",null);
            return Success(relDef);
        }

        /// <summary>
        /// 批量创建关系
        /// </summary>
        /// <param name="ProjectId">工程ID</param>
        /// <returns>创建成功的结果</returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
		public IHttpActionResult SaveRelDataBatch(string ProjectId)
		{
			//获取上传内容
			string data = Request.Content.ReadAsStringAsync().Result;

			// Any exception, whether from deserialising the body or from saving one entity, ends
			// the loop and is reported through Fail with only its message. Entities handled before
			// the failing one are not revisited here.
			try
			{
				//反序列化得到entityList
				var entityList = data.ToObject<IEnumerable<ec_enginedata_relEntity>>();

				// Entities are saved one at a time, in the order they appear in the request body.
				foreach (var relData in entityList)
				{
					// When an entity has no list of second ends, its single RelEngineData2ID
					// becomes a one-item list. The save call then always receives a list,
					// whichever form the client sent.
					if (relData.End2IDs == null || relData.End2IDs.Count == 0)
					{
						relData.End2IDs = new List<string> {relData.RelEngineData2ID };
					}
					// Each call links the entity's first end to every ID in End2IDs under the
					// given relation type. The final argument is false here, while SaveCableConn
					// passes true.
					ec_relDataBLL.SaveEntitys(ProjectId, relData.RelTypeID, relData.RelEngineData1ID, relData.End2IDs, false);
				}
				return Success("创建成功");
			}
			catch (Exception ex)
			{
				//异常处理
				return Fail(ex.Message);
			}
		}
		/// <summary>
		/// 删除关系数据
		/// </summary>
		/// <param name="ProjectId">工程ID</param>
		/// <param name="RelDataId">关联数据ID</param>
		/// <returns>删除成功的结果</returns>
		[HttpGet]
		[HandlerApiLogin(FilterMode.Enforce)]
		public IHttpActionResult RemoveRelData(string ProjectId, string RelDataId)
		{
			// Deletes by project and relation data ID. Success is returned without checking
			// whether a row existed.
			ec_relDataBLL.DeleteEntity(ProjectId, RelDataId);
			return Success("delete成功");
		}

        /// <summary>
        /// 取得关系集合
        /// </summary>
        /// <param name="ProjectId">工程ID</param>
        /// <param name="RelTypeId">关联类型ID</param>
        /// <param name="ID1">主键ID</param>
        /// <param name="seq">序号</param>
        /// <returns>符合条件的关联数据</returns>
        [HttpGet]
        [HandlerApiLogin(FilterMode.Ignore)]
		public IHttpActionResult GetRelCollection(string ProjectId,string RelTypeId, string ID1 = "",int seq = 0)
		{
			//取得关系集合
			if (!string.IsNullOrEmpty(ID1))
			{ 
				// With ID1 given, the filter is narrowed to relation rows tied to that engine data
				// ID. Otherwise the filter below returns every row of the relation type in the
				// project.
				var ec_relData = ec_relDataBLL.GetList("{ProjectId:\"" + JsonEscape(ProjectId) + "\",RelTypeID:\"" + JsonEscape(RelTypeId) + "\",RelEngineDataID:\"" + JsonEscape(ID1) + "\"}",null);
				return Success(ec_relData);
			}
			else
			{ 
				var ec_relData = ec_relDataBLL.GetList("{ProjectId:\"" + JsonEscape(ProjectId) + "\",RelTypeID:\"" + JsonEscape(RelTypeId) + "\"}",null);
				return Success(ec_relData);
			}
		}

        /// <summary>
        /// 取得电缆与设备的连接关系
        /// </summary>
        /// <param name="ProjectId">工程ID</param>
        /// <param name="CablePixelIDs">电缆图元句柄集合</param>
        /// <returns>每根电缆的连接结果</returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult GetCableConn(string ProjectId,[FromBody] List<CableConnRel> CablePixelIDs)
		{
            // A missing or unreadable body binds as null. That case returns an empty success
            // result, not a failure.
            if (CablePixelIDs == null)
            {
                return Success("");
            }
            ec_reltypeBLL relTyBLL = new ec_reltypeBLL();
            ec_enginedata_relBLL ec_erBLL = new ec_enginedata_relBLL();
            // Looks up the project's relation type whose RelType is 0. The request cannot go on
            // without it, so its absence is checked before any cable is handled.
            string gotten = relTyBLL.GetList("{\"ProjectId\":\"" + JsonEscape(ProjectId) + "\", \"RelType\": \"" + 0.ToString() + "\"}", null)
            .Select(x => x.RelTypeID).FirstOrDefault();
            // Count here is the number of characters in the ID string. Together with the null
            // check, this rejects both "no such type" and an empty ID.
            if (gotten == null || gotten.Count() == 0)
            {
                return Fail("项目的关联类型中，找不到“设备_电缆”,其RelType应该为0。");
            }
            else
            {
                List<CableConnRes> ret_v = new List<CableConnRes>();
            try
            {
                // Produces one result per submitted cable, in request order. The first exception
                // discards all results gathered so far and returns Fail instead.
                foreach (CableConnRel pixeIds in CablePixelIDs)
                {
                    ret_v.Add(ec_erBLL.GetCableConn(pixeIds, ProjectId));
                }
                return  Success(ret_v);
            }
            catch (Exception ex)
            {
                //异常处理
                return Fail(ex.Message);
            }
                        
            }
		}

        // 效果：返回一组JSON路径数据列表。
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult GetCableWay(string ProjectId, [FromBody] List<CableConnRel> CablePixelIDs)
        {
            // As in GetCableConn, a null body gives an empty success, and the RelType 0 lookup
            // below is checked before any work starts.
            if (CablePixelIDs == null)
            {
                return Success("");
            }
            ec_enginedata_pixelService gotten2 = new ec_enginedata_pixelService();
            ec_reltypeBLL relTyBLL = new ec_reltypeBLL();
            string gotten = relTyBLL.GetList("{\"ProjectId\":\"" + JsonEscape(ProjectId) + "\", \"RelType\": \"" + 0.ToString() + "\"}", null)
            .Select(x => x.RelTypeID).FirstOrDefault();
            if (gotten == null || gotten.Count() == 0)
            {
                return Fail("项目的关联类型中，找不到“设备_电缆”,其RelType应该为0。");
            }
            else
            {
                // Collects one chain per submitted cable, in request order. Each chain is itself a
                // linked list of anonymous objects with ObjectTypeName, TagNumber and ID.
                LinkedList<Object> retV = new LinkedList<Object>();
                try
                {
                    foreach (CableConnRel pixeIds in CablePixelIDs)
                    {
                        LinkedList<Object> thisOne = new LinkedList<object>();
                        String tBFH = pixeIds.DrawingID;
                        String cBFH = pixeIds.CablePixelID;
                        // Resolves the cable handle on its drawing to pixel records. Distinct
                        // removes repeated records before they are counted.
                        var ngotten = gotten2.GetList(
                                    "{\"ProjectId\":\"" + JsonEscape(ProjectId) + "\",\"PixelCode\":\"" + JsonEscape(cBFH) +
                                      "\",\"DrawingFileID\":\"" + JsonEscape(tBFH) + "\"}", false).Distinct();
                        // The chain is built only when the handle resolves to exactly one pixel.
                        // Any other count ends the whole request with Fail, and chains already
                        // built are not returned.
                        if (ngotten != null && ngotten.Count() == 1)
                        {
                            var pixel = ngotten.First();
                            String cableID = pixel.EngineDataID;
                            String End1ID = "";
                            String id = "";
                            String End1BFH = "";
                            String End2ID = "";
                            String Id = "";
                            String End2BFH = "";
                            ec_enginedata_relEntity rit1;
                            // Fetches the relation rows returned for the cable's engine data ID.
                            // From these rows, the cable's neighbour on each side is picked out
                            // below.
                            var ng4 = ec_relDataBLL.GetList("{ProjectId:\"" + JsonEscape(ProjectId) + "\",RelType:\"" + 0.ToString() + "\",RelEngineDataID:\"" + JsonEscape(cableID) + "\"}",null);
                            // A row whose first end is the cable gives the next object on the End2
                            // side. It is used only when exactly one such row exists, and
                            // otherwise End2ID stays empty and that side is not followed.
                            if (ng4.Count(x => x.RelEngineData1ID == cableID) == 1)
                            {
                                rit1 = ng4.Where(x => x.RelEngineData1ID == cableID).FirstOrDefault();
                                End2ID = rit1.RelEngineData2ID;
                                Id = rit1.Type2;
                                End2BFH = rit1.TagNumber2;
                            }
                            // Likewise, a single row whose second end is the cable gives the
                            // neighbour on the End1 side.
                            if (ng4.Count(x => x.RelEngineData2ID == cableID) == 1)
                            {
                                ec_enginedata_relEntity rit2 = ng4.Where(x => x.RelEngineData2ID == cableID).FirstOrDefault();
                                End1ID = rit2.RelEngineData1ID;
                                id = rit2.Type1;
                                End1BFH = rit2.TagNumber1;
                            }
                            // The chain starts with the cable itself. End1 neighbours are added to
                            // the front and End2 neighbours to the back, so the list reads from
                            // the End1 end through the cable to the End2 end.
                            thisOne.AddLast(new { ObjectTypeName = pixel.ObjectTypeName, TagNumber = pixel.TagNumber, ID = cableID });
                            while (End1ID != "")
                            {
                                Object edn = new { ObjectTypeName = id, TagNumber = End1BFH, ID = End1ID };
                                // Anonymous types compare by value, so this finds an earlier node
                                // with the same type name, tag and ID. That stops the walk when
                                // the relations loop back on themselves.
                                if (thisOne.Contains(edn))
                                {
                                    End1ID = "";
                                    continue;
                                }
                                else
                                {
                                    thisOne.AddFirst(edn);
                                    var ng0 = ec_relDataBLL.GetList("{ProjectId:\"" + JsonEscape(ProjectId) + "\",RelType:\"" + 0.ToString() + "\",RelEngineDataID:\"" + JsonEscape(End1ID) + "\"}", null);
                                    // The walk continues through the single row whose second end
                                    // is the current object, stepping to that row's first end.
                                    if (ng0.Count(x => x.RelEngineData2ID == End1ID) == 1)
                                    {
                                        rit1 = ng0.Where(x => x.RelEngineData2ID == End1ID).FirstOrDefault();
                                        End1ID = rit1.RelEngineData1ID;
                                        id = rit1.Type1;
                                        End1BFH = rit1.TagNumber1;
                                    }
                                    else if (ng0.Count(x => x.RelEngineData2ID == End1ID) == 0)
                                    {
                                        rit1 = null;
                                        End1ID = "";
                                    }
                                }
                            }
                            // Mirrors the End1 walk in the other direction, following rows whose
                            // first end is the current object and appending each new node at the
                            // back.
                            while (End2ID != "")
                            {
                                Object edn = new { ObjectTypeName = Id, TagNumber = End2BFH, ID = End2ID };
                                if (thisOne.Contains(edn))
                                {
                                    End2ID = "";
                                    continue;
                                }
                                else
                                {
                                    thisOne.AddLast(edn);
                                    var ng0 = ec_relDataBLL.GetList("{ProjectId:\"" + JsonEscape(ProjectId) + "\",RelType:\"" + 0.ToString() + "\",RelEngineDataID:\"" + JsonEscape(End2ID) + "\"}", null);
                                    // For example, if cable C has the row C→T and T has the row
                                    // T→P, the chain becomes [C, T, P]. When P has no row of its
                                    // own, End2ID is cleared and the loop ends.
                                    if (ng0.Count(x => x.RelEngineData1ID == End2ID) == 1)
                                    {
                                        rit1 = ng0.Where(x => x.RelEngineData1ID == End2ID).FirstOrDefault();
                                        End2ID = rit1.RelEngineData2ID;
                                        Id = rit1.Type2;
                                        End2BFH = rit1.TagNumber2;
                                    }
                                    else if (ng0.Count(x => x.RelEngineData1ID == End2ID) == 0)
                                    {
                                        rit1 = null;
                                        End2ID = "";
                                    }
                                }
                            }
                        }
                        else
                        {
                            return Fail("根据句柄" + cBFH + "查询出的ec_enginedata_pixel有多个ID记录。");
                        }
                        // The finished chain is added even when neither side found any neighbour.
                        // In that case it holds only the cable node.
                        retV.AddLast(thisOne);
                    }
                    return Success(retV);
                }
                catch (Exception ex)
                {
                    return Fail(ex.Message);
                }
            }
        }

        /// <summary>
        /// Hands the whole batch to the relation service, which computes the way of each cable, and
        /// returns its results unchanged. A null body gives an empty success, like the other cable
        /// endpoints.
        /// </summary>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult GetCableAllWay(string ProjectId, [FromBody] List<CableConnRel> CablePixelIDs)
        {
            if (CablePixelIDs == null)
            {
                return Success("");
            }
            ec_enginedata_relService BLL = new ec_enginedata_relService();
            IEnumerable<CableWayRes> retV = BLL.GetCableWay(ProjectId, CablePixelIDs);
            return Success(retV);
        }

        /// <summary>
        /// Saves or removes device–cable links for a list of handle sets. When the list has an even
        /// number of items, each consecutive pair is first checked for a connector (object type
        /// "OPC") at either end and written directly. The remaining items, or all items when the
        /// count is odd, then go through a remove pass and a save pass.
        /// </summary>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SaveCableConn(string ProjectId, [FromBody] IEnumerable<CableConnRel> relDataCol)
        {
            if (relDataCol == null)
            {
                return Success("");
            }
            ec_enginedata_pixelService pixelBLL = new ec_enginedata_pixelService();
            ec_reltypeBLL RelTypeBLL = new ec_reltypeBLL();
            string RelTypeID = RelTypeBLL.GetList("{\"ProjectId\":\"" + JsonEscape(ProjectId) + "\", \"RelType\": \"" + 0.ToString() + "\"}", null)
            .Select(x => x.RelTypeID).FirstOrDefault();
            // The relation type ID found here is used by every insert, delete and save below. An
            // empty or missing ID stops the request before any change is made.
            if (RelTypeID == null || RelTypeID.Count() == 0)
            {
                return Fail("项目的关联类型中，找不到“设备_电缆”,其RelType应该为0。");
            }
            try
            {
                List<CableConnRel> reD = new List<CableConnRel>();
                // Pairing applies only to an even count. For example, four items form the pairs
                // (0,1) and (2,3). Three items skip this block entirely and all go straight to the
                // remove and save passes.
                if (relDataCol.Count() % 2 == 0)
                {
                    // 写引擎数据库的rel表，连接设备与电缆，电缆的两端。
                    for (Int32 i = 0; i < relDataCol.Count(); i += 2)
                    {
                        List<CableConnRel> pairData = (relDataCol.Skip(i).Take(2)).ToList();
                        // Both halves of a pair must name the same cable handle. The first
                        // mismatch fails the request, and pairs written before it stay written.
                        if (pairData.First().CablePixelID != pairData.Last().CablePixelID)
                        {
                            return Fail("无效。2个电缆的句柄不是同一个电缆的。");
                        }
                        string tableName = ProjectSugar.TableName<ec_enginedata_relEntity>(ProjectId);
                        string tableName3 = ProjectSugar.TableName<ec_enginedata_pixelEntity>(ProjectId);
                        string tableName2 = ProjectSugar.TableName<ec_objecttypeEntity>(ProjectId);
                        // Loads every object type of the project and picks the one named "OPC" in
                        // memory. This happens again for each pair, and a project without that
                        // type fails at the first pair.
                        ec_objecttypeEntity OPC = SqlSugarHelper.Db.Queryable<ec_objecttypeEntity>().
                            AS(tableName2).ToList().FirstOrDefault(x => x.ObjectTypeName == "OPC");
                        if (OPC == null)
                        {
                            return Fail("未定义OPC对象类型。");
                        }
                        string tableName1 = ProjectSugar.TableName<ec_enginedataEntity>(ProjectId);
                        // Resolves the first tag handle to its engine data row by joining engine
                        // data to pixel records on the drawing of the pair's first item. First()
                        // yields null when there is no match.
                        var first = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(tableName1).
                            InnerJoin<ec_enginedata_pixelEntity>((a, b) => a.EngineDataID == b.EngineDataID &&
                                  b.DrawingFileID == pairData.First().DrawingID).
                            AS<ec_enginedata_pixelEntity>(tableName3).Where((a, b) => b.PixelCode == pairData.First().TagPixelID).First();
                        // Resolves the second tag handle the same way. The join uses the first
                        // item's drawing, so both halves are looked up on that one drawing.
                        var Second = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(tableName1).
                            InnerJoin<ec_enginedata_pixelEntity>((a, b) => a.EngineDataID == b.EngineDataID &&
                                  b.DrawingFileID == pairData.First().DrawingID).
                             AS<ec_enginedata_pixelEntity>(tableName3).Where((a, b) => b.PixelCode == pairData.Last().TagPixelID).First();
                        // Resolves the shared cable handle to the cable's engine data row, also on
                        // the first item's drawing.
                        var CableEnt = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(tableName1).
                            InnerJoin<ec_enginedata_pixelEntity>((a, b) => a.EngineDataID == b.EngineDataID &&
                                  b.DrawingFileID == pairData.First().DrawingID).
                             AS<ec_enginedata_pixelEntity>(tableName3).Where((a, b) => b.PixelCode == pairData.Last().CablePixelID).First();
                        bool flag = false;
                        // The connector path runs only when all three rows exist. A pair with any
                        // of them missing leaves flag false and goes to the remove and save
                        // passes.
                        if (first != null && Second != null && CableEnt != null)
                        {
                            if (first.ObjectTypeID == OPC.ObjectTypeID)
                            {
                                flag = true;
                                Console.WriteLine("");
                                tableName1 = ProjectSugar.TableName<ec_enginedata_relEntity>(ProjectId);
                                // Rows carrying this connector's handle in OPCPixel are deleted
                                // first. Saving the same connector again therefore replaces its
                                // two rows instead of adding more.
                                var ngg = SqlSugarHelper.Db.Queryable<ec_enginedata_relEntity>().AS(tableName1).
                                    Where(x => x.RelTypeID == RelTypeID && x.OPCPixel == pairData.First().TagPixelID).ToList();
                                SqlSugarHelper.Db.Deleteable(ngg).AS(tableName).ExecuteCommand();
                                // Writes two rows tagged with the connector handle: one from the
                                // connector to the cable, and one from the cable to the device at
                                // the other end.
                                ec_enginedata_relEntity add = new ec_enginedata_relEntity();
                                add.Create();
                                add.RelTypeID = RelTypeID;
                                add.RelEngineData1ID = first.EngineDataID;
                                add.RelEngineData2ID = CableEnt.EngineDataID;
                                add.OPCPixel = pairData.First().TagPixelID;
                                SqlSugarHelper.Db.Insertable(add).AS(tableName).ExecuteCommand();
                                ec_enginedata_relEntity all = new ec_enginedata_relEntity();
                                all.Create();
                                all.RelTypeID = RelTypeID;
                                all.RelEngineData1ID = CableEnt.EngineDataID;
                                all.RelEngineData2ID = Second.EngineDataID;
                                all.OPCPixel = pairData.First().TagPixelID;
                                SqlSugarHelper.Db.Insertable(all).AS(tableName).ExecuteCommand();
                            }
                            // Both ends can be connectors. In that case this block only clears the
                            // rows marked with its own connector handle, as the first block has
                            // already written the pair.
                            if (Second.ObjectTypeID == OPC.ObjectTypeID)
                            {
                                flag = true;
                                Console.WriteLine("");
                                tableName1 = ProjectSugar.TableName<ec_enginedata_relEntity>(ProjectId);
                                var ss = SqlSugarHelper.Db.Queryable<ec_enginedata_relEntity>().AS(tableName1).
                                    Where(x => x.RelTypeID == RelTypeID && x.OPCPixel == pairData.Last().TagPixelID).ToList();
                                SqlSugarHelper.Db.Deleteable(ss).AS(tableName).ExecuteCommand();
                                if (first.ObjectTypeID == OPC.ObjectTypeID)
                                {
                                    continue;
                                }
                                // Mirror case with the connector at the second end: one row from
                                // the cable to the connector and one from the first device to the
                                // cable, both tagged with the second handle.
                                ec_enginedata_relEntity add = new ec_enginedata_relEntity();
                                add.Create();
                                add.RelTypeID = RelTypeID;
                                add.RelEngineData1ID = CableEnt.EngineDataID;
                                add.RelEngineData2ID = Second.EngineDataID;
                                add.OPCPixel = pairData.Last().TagPixelID;
                                SqlSugarHelper.Db.Insertable(add).AS(tableName).ExecuteCommand();
                                ec_enginedata_relEntity all = new ec_enginedata_relEntity();
                                all.Create();
                                all.RelTypeID = RelTypeID;
                                all.RelEngineData1ID = first.EngineDataID;
                                all.RelEngineData2ID = CableEnt.EngineDataID;
                                all.OPCPixel = pairData.Last().TagPixelID;
                                SqlSugarHelper.Db.Insertable(all).AS(tableName).ExecuteCommand();
                            }
                        }
                        // Only pairs that had no connector end are kept for the passes below. The
                        // list then replaces relDataCol, so pairs already handled are not saved a
                        // second time.
                        if (!flag)
                        {
                            reD.AddRange(pairData);
                        }
                    }
                    relDataCol = reD;
                }
                if (relDataCol == null)
                {
                    return Success("创建成功");
                }
                // Every removal is done before any save. A request can therefore drop an old link
                // and add a new one for the same cable in one call.
                foreach (CableConnRel relIDs in relDataCol.Where(x => x.NeedRemove))
                {
                    // Both handles are required for a removal. The first item missing one fails
                    // the request, and removals already done before it remain.
                    if (string.IsNullOrEmpty(relIDs.TagPixelID) || string.IsNullOrEmpty(relIDs.CablePixelID))
                    {
                        return Fail("位号图元 或 电缆图元的句柄不能为空。");
                    }

                    IEnumerable<string> ng1 = (from relPix in pixelBLL.GetList("{\"ProjectId\":\"" + JsonEscape(ProjectId) + "\",\"PixelCode\":\"" +
                                         JsonEscape(relIDs.TagPixelID) + "\",\"DrawingFileID\":\"" + JsonEscape(relIDs.DrawingID) + "\"}", false)
                                          select relPix.EngineDataID).Distinct();
                    IEnumerable<string> ng2 = (from relPix in pixelBLL.GetList("{\"ProjectId\":\"" + JsonEscape(ProjectId) + "\",\"PixelCode\":\"" +
                                                    JsonEscape(relIDs.CablePixelID) + "\",\"DrawingFileID\":\"" + JsonEscape(relIDs.DrawingID) + "\"}", false)
                                              select relPix.EngineDataID).Distinct();
                    // Each handle must map to exactly one engine data ID on its drawing. Only the
                    // cable ID is used by the delete itself.
                    if (ng1 != null && ng1.Count() == 1 && ng2 != null && ng2.Count() == 1)
                    {
                        string TagID = ng1.First();
                        string CableID = ng2.First();
                        // IsEnd1 means the tag sits on the first end, so the cable is passed as
                        // the second end with an empty first end. Otherwise the cable is passed as
                        // the first end with an empty second end, matching the direction used by
                        // the save pass.
                        if (relIDs.IsEnd1)
                        {
                            ec_relDataBLL.DeleteEntity(ProjectId, RelTypeID, "", CableID);
                        }
                        else
                        {
                            ec_relDataBLL.DeleteEntity(ProjectId, RelTypeID, CableID, "");
                        }
                    }
                    else
                    {
                        return Fail("根据句柄" + relIDs.CablePixelID + " 和 " + relIDs.TagPixelID + "，查询出的ec_enginedata_pixel，有多个工程ID记录。");
                    }
                }

                foreach (CableConnRel relIDs in relDataCol.Where(x => !x.NeedRemove))
                {
                    // Resolves the tag and cable handles to distinct engine data IDs on the item's
                    // drawing, in the same way as the remove pass.
                    IEnumerable<string> ng1 = (from pixe in pixelBLL.GetList("{\"ProjectId\":\"" + JsonEscape(ProjectId) +
                        "\",\"PixelCode\":\"" + JsonEscape(relIDs.TagPixelID) + "\",\"DrawingFileID\":\"" + JsonEscape(relIDs.DrawingID) +
                        "\"}", false)
                                          select pixe.EngineDataID).Distinct();
                    IEnumerable<string> ng2 = (from pixe in pixelBLL.GetList("{\"ProjectId\":\"" + JsonEscape(ProjectId) +
                        "\",\"PixelCode\":\"" + JsonEscape(relIDs.CablePixelID) + "\",\"DrawingFileID\":\"" + JsonEscape(relIDs.DrawingID) +
                        "\"}", false)
                                              select pixe.EngineDataID).Distinct();
                    if (ng1 != null && ng1.Count() == 1 && ng2 != null && ng2.Count() == 1)
                    {
                        string TagID = ng1.First();
                        string CableID = ng2.First();
                        // With IsEnd1 the tag is saved as the first end and the cable as the
                        // second. Otherwise the cable is the first end and the tag the second.
                        if (relIDs.IsEnd1)
                        {
                            ec_relDataBLL.SaveEntitys(ProjectId, RelTypeID, new List<string> { TagID }, CableID, true);
                        }
                        else
                        {
                            ec_relDataBLL.SaveEntitys(ProjectId, RelTypeID, CableID, new List<string> { TagID }, true);
                        }
                    }
                    else
                    {
                        // The checks run in a fixed order: a missing tag, then a missing cable,
                        // then several tags, then several cables. Only the first one that applies
                        // is reported.
                        if (ng1 == null || ng1.Count() == 0)
                        {
                            return Fail("根据句柄 " + relIDs.TagPixelID + " 查询出的工程ID,只有0个ID记录。");
                        }
                        if (ng2 == null || ng2.Count() == 0)
                        {
                            return Fail("根据句柄 " + relIDs.CablePixelID + " 查询出的工程ID,只有0个ID记录。");
                        }
                        if (ng1 != null && ng1.Count() > 1)
                        {
                            return Fail($"根据句柄 {relIDs.TagPixelID} 查询出的工程ID,多于1个记录，共有{ng1.Count()}个。");
                        }
                        if (ng2 != null && ng2.Count() > 1)
                        {
                            return Fail($"根据句柄 {relIDs.CablePixelID} 查询出的工程ID,多于1个记录，共有{ng2.Count()}个。");
                        }
                    }
                }
                // This is reached only after every item passed both loops. Any earlier return
                // skips this log line.
                Logger.Info("SaveCableConn OK");
                return Success("创建成功");
            }
            catch (Exception ex)
            {
                // Logs the message together with the stack trace, while the client receives only
                // the message.
                Logger.Error(ex.Message + " ||| " + ex.StackTrace);
                return Fail(ex.Message);
            }
        }

    }
}
