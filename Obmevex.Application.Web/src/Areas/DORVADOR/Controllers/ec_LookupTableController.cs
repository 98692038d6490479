/*
 * Serves the pages and AJAX endpoints for lookup tables attached to object types within a project.
 * Most reads and saves go through the business object in bll, while the available-type tree and
 * the copy action query the project's tables directly through SqlSugar. Every data action takes a
 * ProjectId, which selects that project's table names. Lookup data forms a three-level chain: a
 * lookup table row (SP_ID) owns attribute rows through lookupTableID, and each attribute row owns
 * data rows through lookupTableAttrId, with recordNumber ordering them.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.TwoDevelopment.DORVADOR.ec_lookup;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_LookupTableController : MvcControllerBase
    {
        /// <summary>
        /// Shared by the actions of this controller; the tree and copy actions need joins or bulk
        /// inserts, so they bypass it and use SqlSugarHelper.Db directly.
        /// </summary>
        private ec_REFLOOKUPTABLEBLL bll = new ec_REFLOOKUPTABLEBLL();
        #region 视图功能
        [HttpGet]
        public ActionResult LookupIndex()
        {
            return View();
        }

        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }

        [HttpGet]
        public ActionResult Structure()
        {
            return View();
        }

        [HttpGet]
        public ActionResult SelectObjectType()
        {
            return View();
        }

        [HttpGet]
        public ActionResult DataDefinition()
        {
            return View();
        }

        [HttpGet]
        public ActionResult FormStructure()
        {
            return View();
        }
        #endregion

        #region 获取数据
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string objectTypeId,string ProjectId, String filter="")
        {
            // Loads every lookup table of the project and narrows the list in memory, first to the
            // requested object type and then, if filter is non-empty, to names containing it. The
            // match is case-sensitive, so filter "abc" does not match a name "ABC".
            var data = bll.GetList(ProjectId);
            data = data.FindAll(x => x.ObjectTypeId == objectTypeId);
            if (!string.IsNullOrEmpty(filter))
            {
                data = data.FindAll(x => x.Name.Contains(filter));
            }
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly]
        public ActionResult GetStructure(string spid, string ProjectId)
        {
            var data = bll.GetLookupTableStructure(ProjectId,spid);
            return Success(data);
        }

        [HttpGet]
        [AjaxOnly()]
        public ActionResult AvailableObjTypeTree(string ProjectId, string ObjectTypeID)
        {
            // The filter is a JSON object string built by concatenation and restricts the object
            // type query to this project.
            string filter = "{\"ProjectId\":\"" + ProjectId + "\"}";
            var objectTypes = new ec_objecttypeBLL().GetList(filter).ToList<ec_objecttypeEntity>();

            //第一步：筛选出符合条件的业务实体。
            List<string> validTypes = new List<string>();
            //先排除当前业务实体。
            var curTypeDef = objectTypes.FirstOrDefault(x => x.ObjectTypeID == ObjectTypeID);
            // The current type is dropped from the candidates; if it is not found, curTypeDef is
            // null, Remove returns false and the list is unchanged.
            objectTypes.Remove(curTypeDef);

            // Table names are resolved per project and applied with AS, so each query reads that
            // project's own tables.
            string lookupTable = ProjectSugar.TableName<EC_REFLOOKUPTABLE>(ProjectId);
            string lookupTableAttr = ProjectSugar.TableName<ec_REFLOOKUPTABLEAttr>(ProjectId);
            string objectTypep = ProjectSugar.TableName<ec_objecttypepEntity>(ProjectId);
            //当前业务实体的lookup表的表头的PropertyID
            List<ec_REFLOOKUPTABLEAttr> allLkupAttr = SqlSugarHelper.Db.Queryable<ec_REFLOOKUPTABLEAttr>()
                .AS(lookupTableAttr)
                .InnerJoin<EC_REFLOOKUPTABLE>((a, b) => a.lookupTableID == b.SP_ID).AS<EC_REFLOOKUPTABLE>(lookupTable)
                .Where((a, b) => b.ObjectTypeId == ObjectTypeID)
                .ToList();
            // Distinct PropertyIDs used by any attribute of any lookup table of the current type;
            // their count is the bar each candidate type must reach below.
            var curTypeLookupPId = allLkupAttr.Select(x => x.PropertyID).Distinct().ToList();
            //所有属性
            var objetTypeProperties = SqlSugarHelper.Db.Queryable<ec_objecttypepEntity>()
                .AS(objectTypep)
                .ToList();
            //当前业务实体的级联属性的PropertyID
            List<ec_objecttypepEntity> curTypeCascadePId = objetTypeProperties
                .Where(x => curTypeLookupPId.Contains(x.PropertyID))
                .ToList();
            //属性集合对象对应的业务实体类型集合。
            var cascadePObjType = curTypeCascadePId.Select(x => x.ObjectTypeID).Distinct().Where(x => x != ObjectTypeID).ToList();
            foreach (string typeid in cascadePObjType)
            {
                // cr counts the candidate type's property rows that reuse one of the current
                // type's lookup properties. Example: the current lookups use P1 and P2, so the bar
                // is 2; a type with rows for P1 and P2 gives cr 2 and is kept, while a type with
                // only P1 gives 1 and is skipped.
                int cr = curTypeCascadePId.Count(x => x.ObjectTypeID == typeid);
                //这个是大约。有可能2个属性分别指向type1的1个id。
                //效果上是不影响的。
                if (cr < curTypeLookupPId.Count)
                {
                    continue;
                }

                validTypes.Add(typeid);
            }

            // Collects the ids in each valid type's FullPath, so the nodes named in that path
            // survive the filter below and the valid types keep their place in the tree.
            List<string> validFolders = new List<string>();
            foreach (var id in validTypes)
            {
                var path = objectTypes.FirstOrDefault(x => x.ObjectTypeID == id)?.FullPath;
                // A valid type missing from the list or without a FullPath adds no path ids, but
                // the filter below still keeps the type itself.
                if (path == null)
                {
                    continue;
                }
                validFolders.AddRange(path.Split(new char[] { ',' }));
            }

            // Keeps only valid types and path ids. The current type cannot reappear here even if a
            // path names it, because it was removed from objectTypes earlier.
            objectTypes = objectTypes.Where(x => validTypes.Contains(x.ObjectTypeID) || validFolders.Contains(x.ObjectTypeID)).ToList();
            List<TreeModel> trees = new List<Util.TreeModel>();
            foreach (var node in objectTypes)
            {
                // Each node is checkable, unchecked and collapsed. It links to its parent through
                // UpObjectTypeID and carries the whole entity in NodeExtData.
                TreeModel tree = new TreeModel();
                tree.id = node.ObjectTypeID;
                tree.text = node.ObjectTypeName;
                tree.value = node.ObjectTypeID;
                tree.showcheck = true;
                tree.checkstate = 0;
                tree.isexpand = false;
                tree.parentId = node.UpObjectTypeID;
                tree.NodeExtData = node;
                trees.Add(tree);
            }

            // Flat nodes are assembled by parentId, with an empty string passed as the root parent
            // value.
            var ret = Obmevex.Util.TreeDataMake.ToTree(trees, "");
            return Success(ret);
        }

        [HttpGet]
        [AjaxOnly()]
        public ActionResult GetAttrData(string PropertyID, string ProjectId, string lookuptableid)
        {
            // Reads the full attribute structure of the lookup table and returns the one attribute
            // with the given PropertyID, or null if none matches.
            var attrs = bll.GetLookupTableStructure(ProjectId, lookuptableid);
            var ret = attrs.FirstOrDefault(x => x.PropertyID == PropertyID);

            return Success(ret);
        }

        public ActionResult GetDataRecord(string ProjectId, string lookupTableId)
        {
            // Data rows are sorted by recordNumber before TransformData reshapes them against the
            // attribute structure, so they reach it in record order.
            var datas = bll.GetLookupDataRecord(ProjectId, lookupTableId).OrderBy(x=>x.recordNumber).ToList();
            var attrs = bll.GetLookupTableStructure(ProjectId, lookupTableId);
            var data = bll.TransformData(datas, attrs);
            return Success(data);
        }
        #endregion

        #region 提交数据
        /// <summary>
        /// 拷贝某个业务实体的lookup表到指定的业务实体。
        /// </summary>
        /// <param name="typeId">源头业务实体</param>
        /// <param name="ProjectId"></param>
        /// <param name="objectTypeIDs">复制到的目标业务实体数组。</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult Copy2( string typeId, string ProjectId, string objectTypeIDs)
        {
            // objectTypeIDs is a comma-separated id list, and each target is handled on its own.
            var objectTypeIDs2 = objectTypeIDs.Split(new char[] { ',' }).ToArray();
            string lookupTable = ProjectSugar.TableName<EC_REFLOOKUPTABLE>(ProjectId);
            string lookupTableAttr = ProjectSugar.TableName<ec_REFLOOKUPTABLEAttr>(ProjectId);
            string lookupTableData = ProjectSugar.TableName<ec_REFLOOKUPTABLEData>(ProjectId);
            // All lookup tables of the project are read once; this snapshot decides which targets
            // already have lookups.
            var allLk = SqlSugarHelper.Db.Queryable<EC_REFLOOKUPTABLE>()
                .AS(lookupTable)
                .ToList();
            var source = allLk.Where(x => x.ObjectTypeId == typeId).ToList();
            // The source's attribute rows, and then their data rows, are selected by Contains over
            // the parent ids, walking the same table, attribute and data chain that the copy
            // rebuilds.
            var sourceDef = SqlSugarHelper.Db.Queryable<ec_REFLOOKUPTABLEAttr>()
                .AS(lookupTableAttr)
                .Where(x => source.Select(y => y.SP_ID).Contains(x.lookupTableID))
                .ToList();
            var sourceData = SqlSugarHelper.Db.Queryable<ec_REFLOOKUPTABLEData>()
                .AS(lookupTableData)
                .Where(x => sourceDef.Select(y => y.SP_ID).Contains(x.lookupTableAttrId))
                .ToList();

            List<EC_REFLOOKUPTABLE> lks = new List<EC_REFLOOKUPTABLE>();
            List<ec_REFLOOKUPTABLEAttr> lksDef = new List<ec_REFLOOKUPTABLEAttr>();
            List<ec_REFLOOKUPTABLEData> lksData = new List<ec_REFLOOKUPTABLEData>();
            for (int j = 0; j < objectTypeIDs2.Length; j++)
            {
                string item = objectTypeIDs2[j];
                // A target that already owns any lookup table is skipped whole, so its existing
                // lookups are neither merged nor overwritten. The check uses the snapshot taken
                // before the loop, so a target id listed twice receives the copy twice.
                if (allLk.Any(x => x.ObjectTypeId == item))
                {
                    continue;
                }
                //现有的lk表的定义如下。
                foreach (var lookup in source)
                {
                    //循环现有的口的定义。
                    EC_REFLOOKUPTABLE node = new EC_REFLOOKUPTABLE()
                    {
                        SP_ID = Guid.NewGuid().ToString(),
                        DefaultFlag = lookup.DefaultFlag,
                        Name = lookup.Name,
                        ObjectTypeId = item
                    };
                    // Every copied row gets a fresh Guid SP_ID, and the new table id is what the
                    // copied attribute rows point to.
                    lks.Add(node);
                    //循环当前口的结构。
                    foreach (var def in sourceDef.Where(x => x.lookupTableID == lookup.SP_ID))
                    {
                        // The new attribute id is kept in newSPID so the copied data rows below
                        // point at this copy, not at the source attribute. Example: a source with
                        // 1 table of 2 attributes holding 3 values each gives a target 1 table, 2
                        // attribute rows and 6 data rows.
                        var newSPID = Guid.NewGuid().ToString();
                        ec_REFLOOKUPTABLEAttr df = new ec_REFLOOKUPTABLEAttr()
                        {
                            SP_ID = newSPID,
                            lookupTableID = node.SP_ID,
                            PropertyID = def.PropertyID,
                            PropertyName = def.PropertyName,
                            inOutFlag = def.inOutFlag,
                            orderId = def.orderId,
                            overwriteFlag = def.overwriteFlag
                        };
                        lksDef.Add(df);
                        //循环当前def中的数据。
                        foreach (var datum in sourceData.Where(x => x.lookupTableAttrId == def.SP_ID))
                        {
                            ec_REFLOOKUPTABLEData data = new ec_REFLOOKUPTABLEData()
                            {
                                SP_ID = Guid.NewGuid().ToString(),
                                lookupValue = datum.lookupValue,
                                recordNumber = datum.recordNumber,
                                lookupTableAttrId = newSPID
                            };
                            lksData.Add(data);
                        }
                    }
                }
            }
            // Nothing is written until every target is built. Rows are then inserted parent first,
            // tables, then attributes, then data, as three separate bulk commands.
            SqlSugarHelper.Db.Insertable<EC_REFLOOKUPTABLE>(lks).AS(lookupTable).ExecuteCommand();
            SqlSugarHelper.Db.Insertable<ec_REFLOOKUPTABLEAttr>(lksDef).AS(lookupTableAttr).ExecuteCommand();
            SqlSugarHelper.Db.Insertable<ec_REFLOOKUPTABLEData>(lksData).AS(lookupTableData).ExecuteCommand();
            return Success("lookup已复制。");
        }

        /// <summary>
        /// 保存属性的结构定义。
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="strEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveAttr(string ProjectId, string strEntity)
        {
            try
            {
                // An empty or missing SP_ID marks a new attribute to add; any other value updates
                // that row.
                var enity = strEntity.ToObject<ec_REFLOOKUPTABLEAttr>();

                if (string.IsNullOrEmpty(enity.SP_ID))
                {
                    bll.AddAttr(ProjectId, enity);
                }
                else
                {
                    bll.ModifyAttr(ProjectId, enity);
                }
                return Success("修改成功");
            }
            catch (Exception ex)
            {
                // Any exception, including one raised while parsing strEntity, comes back as a
                // failure carrying its message instead of propagating.
                return Fail(ex.Message);
            }
        }
        /// <summary>
        /// 保存lookup表的数据。只修改，值不添加和删除。
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="lookupTableId"></param>
        /// <param name="strEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveData(string ProjectId, string lookupTableId, string strEntity)
        {
            // strEntity must be a JSON array of objects with string values; the whole list goes to
            // ModifyData for this lookup table.
            var data = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(strEntity);
            //把数据存储到数据库。
            bll.ModifyData(ProjectId, lookupTableId, data);
            return Success("");
        }
        /// <summary>
        /// 保存lookup表的定义。
        /// </summary>
        /// <param name="objectTypeId"></param>
        /// <param name="ProjectId"></param>
        /// <param name="strEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string objectTypeId, string ProjectId, string strEntity)
        {
            var entity = strEntity.ToObject<EC_REFLOOKUPTABLE>();
            // The object type from the request parameter replaces whatever the posted entity
            // carried.
            entity.ObjectTypeId = objectTypeId;
            var luks = bll.GetList(ProjectId).FindAll(x => x.ObjectTypeId == objectTypeId);
            // Names are compared case-insensitively through ToUpper within the same object type,
            // and the entity itself is excluded by SP_ID, so renaming a table to another casing of
            // its own name is allowed. A clash returns before anything is saved.
            if (luks.Any(x => x.Name.ToUpper() == entity.Name.ToUpper() && x.SP_ID != entity.SP_ID))
            {
                return Success("不能有重名的！");
            }
            // Same rule as SaveAttr: no SP_ID means insert, otherwise update.
            if (string.IsNullOrEmpty(entity.SP_ID))
            {
                bll.AddLookupTable(ProjectId,entity);
                return Success("插入成功");
            }
            bll.ModifyLookupTable(ProjectId, entity);
            return Success("更新成功");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue, string ProjectId)
        {
            bll.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult DeleteAttr(string keyValue, string ProjectId)
        {
            bll.DeleteEntity(keyValue, ProjectId);
            return Success("删除成功！");
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult DeleteData(string ProjectId, string lookupTableId, string strEntity)
        {
            // Unlike SaveData, strEntity here is a single JSON object of string fields, not an
            // array.
            var data = JsonConvert.DeserializeObject<Dictionary<string, string>>(strEntity);
            bll.DeleteData(lookupTableId, data, ProjectId);
            return Success("删除成功！");
        }
        #endregion
    }
}
