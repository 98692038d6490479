/*
 * Exposes HTTP endpoints for panel, strip, channel, terminal and cable data in a project. Each
 * action forwards its project id and payload to business-layer objects and wraps the result or
 * exception message with Success or Fail. The class-level attribute skips the login check, and the
 * write and delete actions turn it back on with FilterMode.Enforce. GetPanelTree loads the whole
 * project once, then builds a flat location → panel → strip node list in memory, counting channel
 * usage on each strip. GetLocList supplies the location layer for both the tree and
 * GetLocationList, and both treat a null result as a configuration error.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Web.Http;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using Obmevex.Util.SqlSugar;
using System.Linq.Expressions;

namespace Obmevex.Application.Web.AppApi
{
    /// <summary>
    /// 设计模块API接口
    /// </summary>
    [HandlerApiLogin(FilterMode.Ignore)]
    public class IOModuleApiController : WebApiControllerBase
    {

        #region 属性

        /// <summary>
        /// Business objects are created once per controller instance and shared by the actions
        /// below. Each call passes the project id explicitly, so no project state is kept here.
        /// </summary>
        private ec_CableBLL ec_CableBLL = new ec_CableBLL();

        private ec_PanelBLL ec_PanelBLL = new ec_PanelBLL();

        private ec_PanelStripBLL ec_PanelStripBLL = new ec_PanelStripBLL();

        private ec_PanelStripTermBLL ec_PanelStripTermBLL = new ec_PanelStripTermBLL();

        private ec_PanelChannelBLL ec_PanelChannelBLL = new ec_PanelChannelBLL();
        #endregion

        #region 工位树
        /// <summary>
        /// Runs six project-wide queries first and then only filters the in-memory lists. Because
        /// of this, the number of database round trips stays fixed whatever the number of
        /// locations, panels or strips.
        /// </summary>
        public IHttpActionResult GetPanelTree(string projectId)
        {
            // The stopwatch is started and stopped repeatedly but never reset. Each logged figure
            // is therefore the running total since the first Start, not the time of that step
            // alone.
            Stopwatch sw = new Stopwatch();
            List<ec_dataitemdetailEntity> locs = GetLocList(projectId);
            // GetLocList returns null when the location setting or its dictionary is missing, so
            // the tree cannot be built.
            if (locs == null)
            {
                return Fail("系统设置中找不到“系统柜位置”这一项内容。联系管理员");
            }

            // This local hides the field of the same name, so this method uses its own term
            // business object.
            ec_PanelStripTermBLL ec_PanelStripTermBLL = new ec_PanelStripTermBLL();
            ec_WireTerminalService ec_WireTerminalService = new ec_WireTerminalService();
            ec_Wire_GroupBLL ec_Wire_GroupBLL = new ec_Wire_GroupBLL();
            
            sw.Start();
            var Panels = ec_PanelBLL.GetList("{ProjectId:\"" + projectId + "\"}").OrderBy(x => x.TagNumber).ToList();
            sw.Stop();
            Logger.Info($"Panel查询 {sw.ElapsedMilliseconds}\r\n");
            sw.Start();
            // LINQ OrderBy is stable and the second OrderBy replaces the first as the primary key.
            // Strips end up sorted by StripName, and Panel_Strip_Seq only breaks ties between
            // equal names.
            var Strips = ec_PanelStripBLL.GetList("{ProjectId:\"" + projectId + "\"}", null, true).OrderBy(x => x.Panel_Strip_Seq).OrderBy(x => x.StripName);
            sw.Stop();
            Logger.Info($"Strip查询 {sw.ElapsedMilliseconds}\r\n");
            sw.Start();
            var Channels = ec_PanelChannelBLL.GetList("{ProjectId:\"" + projectId + "\"}");
            sw.Stop();
            Logger.Info($"Channel查询 {sw.ElapsedMilliseconds}\r\n");
            sw.Start();
            var AllTerms = ec_PanelStripTermBLL.GetList("{ProjectId:\"" + projectId + "\"}");
            sw.Stop();
            Logger.Info($"Term查询 {sw.ElapsedMilliseconds}\r\n");
            sw.Start();
            var WTs = ec_WireTerminalService.GetList("{ProjectId:\"" + projectId + "\"}", true);
            sw.Stop();
            Logger.Info($"WireTerminal查询 {sw.ElapsedMilliseconds}\r\n");
            sw.Start();
            var WGs = ec_Wire_GroupBLL.GetList("{ProjectId:\"" + projectId + "\"}", true, false, true);
            sw.Stop();
            Logger.Info($"Signals查询 {sw.ElapsedMilliseconds}\r\n");
            sw.Start();
            List<TreeModel> ChildNodeList = new List<TreeModel>();
            // Location nodes get nodeType "0". Their parentId comes from the dictionary's parent
            // detail id, so the built-in default location with an empty parent sits at the root.
            foreach (var Loc in locs)
            {
                TreeModel LocNode = new TreeModel();
                LocNode.id = Loc.DataItemDetailID;
                LocNode.text = Loc.DataItemName;
                LocNode.value = Loc.DataItemName;
                LocNode.nodeType = "0";
                LocNode.showcheck = false;
                LocNode.checkstate = 0;
                LocNode.isexpand = false;
                LocNode.parentId = Loc.UpDataItemDetailID;
                LocNode.NodeExtData = Loc;
                ChildNodeList.Add(LocNode);

                // 加载对应位置的Panel
                var PanelList = Panels.Where(x => x.Panel_Loc_ID == Loc.DataItemDetailID && x.systempanel == specialType.Panel.ToString()).ToList();

                // ToList never returns null, so in practice this check only skips locations that
                // have no panels.
                if (PanelList == null || PanelList.Count <= 0)
                {
                    continue;
                }

                foreach (var Panel in PanelList)
                {
                    TreeModel PanelNode = new TreeModel();
                    PanelNode.id = Panel.PanelID;
                    PanelNode.text = Panel.TagNumber;
                    PanelNode.value = Panel.EngineerDataID;
                    PanelNode.nodeType = "1";
                    PanelNode.showcheck = false;
                    PanelNode.checkstate = 0;
                    PanelNode.isexpand = false;
                    PanelNode.parentId = Panel.Panel_Loc_ID;
                    PanelNode.NodeExtData = Panel;
                    ChildNodeList.Add(PanelNode);

                    // 加载对应Panel的Strip
                    var StripList = Strips.Where(x => x.PanelID == Panel.PanelID).ToList();
                    if (StripList != null && StripList.Count > 0)
                    {
                        foreach (var Strip in StripList)
                        {
                            // Each channel lands in exactly one counter. It is spared if none of
                            // its terminals has a wire terminal record, used if it is wired and a
                            // wire group names the channel, and used-without-signal if it is wired
                            // with no group. Example: channels A (wired, grouped), B (no wire
                            // terminal) and C (wired, no group) add 1 to each of ChannelsUsed,
                            // ChannelsSpared and ChannelsUsedNoSignal.
                            var ChannelList = Channels.Where(x => x.StripID == Strip.StripID).ToList();
                            foreach (var Channel in ChannelList)
                            {// 判断这个Channel是否被Used/Spared
                                // Terms are matched on both strip and channel id. A channel with
                                // no terms therefore yields an empty WT list and counts as spared.
                                List<ec_PanelStripTermEntity> Terms = AllTerms.Where(x => x.StripID == Strip.StripID && x.ChannelID == Channel.ChannelID).ToList();

                                List<ec_WireTerminalEntity> WT = WTs.Where(x => Terms.Select(y => y.TermID).ToList().Contains(x.TermID)).ToList();

                                bool isSpared = true;
                                if (WT != null && WT.Count() > 0)
                                {
                                    // 有连接，证明Used
                                    isSpared = false;
                                }
                                if (isSpared)
                                {
                                    // The counters are added to whatever values the strip entity
                                    // already carries from GetList, and the entity is sent back to
                                    // the client as NodeExtData.
                                    Strip.ChannelsSpared += 1;
                                }
                                else
                                {
                                    // 是否有信号
                                    var wireGroup = WGs.FirstOrDefault(x => x.ChannelID == Channel.ChannelID);
                                    if (wireGroup != null)
                                    {
                                        Strip.ChannelsUsed += 1;
                                    }
                                    else
                                    {
                                        Strip.ChannelsUsedNoSignal += 1;
                                    }
                                }
                            }
                            // Strip nodes reuse nodeType "1", the same type as panel nodes. They
                            // carry the strip sequence as value and the strip entity, with its
                            // counters, as NodeExtData.
                            TreeModel StripNode = new TreeModel();
                            StripNode.id = Strip.StripID;
                            StripNode.text = Strip.StripName;
                            StripNode.value = Strip.Panel_Strip_Seq;
                            StripNode.nodeType = "1";
                            StripNode.showcheck = false;
                            StripNode.checkstate = 0;
                            StripNode.isexpand = false;
                            StripNode.parentId = Strip.PanelID;
                            StripNode.NodeExtData = Strip;
                            ChildNodeList.Add(StripNode);
                        }
                    }
                }
            }
            sw.Stop();
            Logger.Info($"循环位置耗时 {sw.ElapsedMilliseconds}\r\n");
            // ToTree receives the flat list in which every panel and strip was added right after
            // its parent, and the id/parentId pairs are the only link between nodes.
            return Success(TreeDataMake.ToTree(ChildNodeList));


        }
        #endregion
        #region 领域对象接口

        [HttpGet]
        /// <summary>
        /// 获取指定panel所有信息
        /// 包含所有layout数据，包括Strip，Channel...
        /// </summary>
        /// <param name="PanelID"></param>
        /// <returns></returns>
        public IHttpActionResult GetPanel(string PanelID, string projId)
        {
            var data = ec_PanelBLL.GetEntity(projId, PanelID);
            return Success(data);
        }

        /// <summary>
        /// With PreAssign set, the cables pre-assigned to this engineering object are returned
        /// instead and OnlySelf is not used.
        /// </summary>
        [HttpGet]
        public IHttpActionResult GetCableByEngID(string EngineerDataID, string projId, bool OnlySelf = false, bool PreAssign = false)
        {
            // OnlySelf ： TO端只要自己的数据，不要继承上一级的值
            if (PreAssign)
            {
                // 预分配工位的cable
                var data = ec_CableBLL.GetCablePreAssign(projId, EngineerDataID);
                return Success(data);
            }
            else
            {
                var data = ec_CableBLL.GetCableByEngID(projId, EngineerDataID, OnlySelf);
                return Success(data);
            }
        }

        [HttpPost]
        public IHttpActionResult AssignCable2Channel(string projId, bool execute = false)
        {
            var json = Request.Content.ReadAsStringAsync().Result;
            List<string> ids = json.ToObject<List<string>>();
            return Success("res");
        }

        /// <summary>
        /// 查询预分配面板
        /// </summary>
        /// <param name="projId"></param>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetCablePreAssignPreview(string projId)
        {
            // Each entity type is stored in a per-project table, so every query below is pointed
            // at the project's table name through AS.
            string cableTable = ProjectSugar.TableName <ec_CableEntity> (projId);
            string engineerTable = ProjectSugar.TableName<ec_enginedataEntity>(projId);
            string panelTable = ProjectSugar.TableName <ec_PanelEntity> (projId);
            ec_CableSetService cableSetService = new ec_CableSetService();
            ec_CableSetWireService cablesetWireService = new ec_CableSetWireService();

            // A cable counts as pre-assigned when its PanelID is non-empty. All later lookups are
            // limited to the ids these cables reference.
            var preAssignedCables = SqlSugarHelper.Db.Queryable<ec_CableEntity>().
                AS(cableTable).
                // 查询所有预分配的
                Where(x => !string.IsNullOrEmpty(x.PanelID)).
                ToList();

            // Loads the engineering records of the cables' own ids so each cable can be given its
            // tag number.
            var engineerTages = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().
                 AS(engineerTable).
                 // 找对面的工段名
                 Where(x => preAssignedCables.Select(xx => xx.EngineerDataID).Contains(x.EngineDataID)).
                 ToList();

            // Loads the panels the cables point to. Their tag numbers live on separate engineering
            // records, which the next query fetches through the panel's EngineerDataID.
            var panels = SqlSugarHelper.Db.Queryable<ec_PanelEntity>().
                AS(panelTable). //查panels的数据
                Where(x => preAssignedCables.Select(xx => xx.PanelID).Contains(x.PanelID)).
                ToList();

            var panelTages = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().
                  AS(engineerTable).
                  Where(x => panels.Select(xx => xx.EngineerDataID).Contains(x.EngineDataID)).
                  ToList();
            // Cable sets and wires are fetched with one pair of service calls per cable. Wires are
            // then grouped under their set by CableSetID, and a wire whose set is not in the list
            // is dropped.
            foreach (var cable in preAssignedCables)
            {
                List<ec_CableSetEntity> cablesetList = cableSetService.GetList(projId, cable.CableID);
                var cableWires = cablesetWireService.GetList(projId, cable.CableID);

                foreach (var set in cablesetList)
                {
                    var wires = cableWires.Where(x => x.CableSetID == set.CableSetID);
                    set.Wires = wires.ToList();
                }

                cable.Sets = cablesetList;
                // The null-conditional leaves TagNumber null when no engineering record matches.
                cable.TagNumber = engineerTages.FirstOrDefault(x => x.EngineDataID == cable.EngineerDataID)?.TagNumber;

                var panelObj = panels.FirstOrDefault(x => x.PanelID == cable.PanelID);

                if(panelObj != null)
                {
                    // Several cables can share one panel object. Setting its tag number again
                    // gives the same value, and each of these cables points to the same instance.
                    panelObj.TagNumber = panelTages.FirstOrDefault(x => x.EngineDataID == panelObj.EngineerDataID)?.TagNumber;
                }

                cable.ToPanel = panelObj;
            }

            // The final order is by PreAssignIOType only. Cables with equal types keep the order
            // the cable query returned.
            preAssignedCables = preAssignedCables.OrderBy(x => x.PreAssignIOType).ToList();

            return Success(preAssignedCables);
        }

        [HttpGet]
        public IHttpActionResult GetCables(string projId,bool homerun = true)
        {
            var data = ec_CableBLL.GetCables(projId,homerun);
            return Success(data);
        }

        [HttpGet]
        public IHttpActionResult GetPanelStrips(string projId, bool OnlySelf = false)
        {
            // The filter is a JSON string. OnlySelf is written as bool.ToString output, so the
            // value is "True" or "False".
            var data = ec_PanelStripBLL.GetList("{ProjectId:\"" + projId + "\",OnlySelf:\"" + OnlySelf.ToString() + "\"}", null, true);
            return Success(data);
        }

        [HttpGet]
        public IHttpActionResult GetPanelStrip(string StripID, string projId, bool OnlySelf = false, bool HaveChannel = true)
        {
            // HaveChannel is passed through as the last argument of GetEntity. The save actions
            // below use it to decide whether channels are included in the returned strip.
            var data = ec_PanelStripBLL.GetEntity(projId, StripID, OnlySelf, HaveChannel);
            return Success(data);
        }

        #endregion

        #region 领域对象保存
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SavePanel(ec_PanelEntity entity, string projId)
        {
            try
            {
                // The PanelID carried in the body decides which record is saved.
                ec_PanelBLL.SaveEntity(projId, entity.PanelID, entity);
                return Success("OK");
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }


        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SaveConnections(string projId)
        {
            try
            {
                // The request body is read as raw JSON in the shape of the nested Connections
                // class. Only its Conns list is used.
                var json = Request.Content.ReadAsStringAsync().Result;
                Connections entity = json.ToObject<Connections>();
                var conns = entity.Conns;
                // conns is passed by ref, so the list returned to the client is whatever
                // SaveConnections left in the variable after saving.
                new ec_WireTerminalBLL().SaveConnections(projId, ref conns);
                return Success(conns);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetConnections(string projId, string ID)
        {
            try
            {
                var entity = new ec_WireTerminalService().GetEntity(projId, ID);
                return Success(entity);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SaveCable(ec_CableEntity entity, string projId)
        {
            try
            {
                // A cable without a CableID is not saved, yet the action still answers "OK".
                if (!string.IsNullOrEmpty(entity.CableID))
                {
                    ec_CableBLL.SaveEntity(projId, entity.CableID, entity);
                }

                return Success("OK");
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
        #region （新）建立模型专用
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        /// <summary>
        /// 建立模组的过程中，根据壳体参数生成对应的模件
        /// </summary>
        /// <param name="projId"></param>
        /// <returns></returns>
        public IHttpActionResult CreatePanelStripByProfile(string projId)
        {
            try
            {
                // The strip arrives as raw JSON. An empty id is passed so that SaveEntity reports
                // the new id through newStripID, and that id is then used to re-read the strip
                // with its channels.
                var json = Request.Content.ReadAsStringAsync().Result;
                ec_PanelStripEntity entity = json.ToObject<ec_PanelStripEntity>();
                string newStripID;
                ec_PanelStripBLL.SaveEntity(projId, "", entity, out newStripID, true);
                var ret = ec_PanelStripBLL.GetEntity(projId, newStripID, false, true);
                return Success(ret);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        /// <summary>
        /// 跟上一个方法一样，生成电缆entity
        /// </summary>
        /// <param name="projId"></param>
        /// <returns></returns>
        public IHttpActionResult CreateCableByProfile(string projId)
        {
            try
            {
                var json = Request.Content.ReadAsStringAsync().Result;
                ec_CableEntity data = json.ToObject<ec_CableEntity>();
                // After saving, the cables of the same engineering object are returned rather than
                // only the saved cable.
                ec_CableBLL.SaveEntity(projId, data.CableID, data);
                var ret = ec_CableBLL.GetCableByEngID(projId, data.EngineerDataID);
                return Success(ret);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
        #endregion
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SaveCables(string projId)
        {
            try
            {
                var json = Request.Content.ReadAsStringAsync().Result;
                List<ec_CableEntity> entitys = json.ToObject<List<ec_CableEntity>>();
                // Cables are saved one by one with no surrounding transaction here. If one fails,
                // the cables before it stay saved and the client gets only the exception message.
                foreach (var entity in entitys)
                {
                    // 如果新建数据为空，就插入
                    ec_CableBLL.SaveEntity(projId, entity.CableID, entity);
                }
                return Success(entitys);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SavePanelStripNoChannel(string projId, ec_PanelStripEntity entity)
        {
            try
            {
                // 如果新建数据为空，就插入
                string newStripID;
                // The strip is re-read through newStripID with HaveChannel false, so the response
                // omits channels. SavePanelStrip below passes true and includes them.
                ec_PanelStripBLL.SaveEntity(projId, entity.StripID, entity, out newStripID, false);
                var data = ec_PanelStripBLL.GetEntity(projId, newStripID, false, false);

                return Success(data);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SavePanelStrip(string projId, ec_PanelStripEntity entity)
        {
            // log4net is configured on every call, and exceptions are written to the "Debug"
            // logger with the current time before the message is returned.
            log4net.Config.XmlConfigurator.Configure();
            var log = log4net.LogManager.GetLogger("Debug");

            try
            {
                // 如果新建数据为空，就插入
                string newStripID;
                ec_PanelStripBLL.SaveEntity(projId, entity.StripID, entity, out newStripID, true);
                var data = ec_PanelStripBLL.GetEntity(projId, newStripID, false, true);

                return Success(data);
            }
            catch (Exception e)
            {
                log.Debug($"★★★{System.DateTime.Now.ToString()}★★★{e}★★★");
                return Fail(e.Message);
            }
        }

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SavePanelStripTerm(ec_PanelStripTermEntity entity, string projId)
        {
            try
            {
                // The terminal is saved under the TermID taken from the body.
                ec_PanelStripTermBLL.SaveEntity(projId, entity.TermID, entity);
                return Success("OK");
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SavePanelChannel(ec_PanelChannelEntity entity, string projId)
        {
            try
            {
                // The channel is saved first so its id, possibly newly assigned, can be used to
                // re-read it after its terminals are saved. A null Terms list throws and is
                // reported through Fail.
                string channelID = ec_PanelChannelBLL.SaveEntity(projId, entity.ChannelID, entity);
                foreach (var term in entity.Terms)
                {
                    ec_PanelStripTermBLL.SaveEntity(projId, term.TermID, term);
                }
                var data = ec_PanelChannelBLL.GetEntity(projId, channelID);
                return Success(data);
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SwitchPanelStrip(string StripID, string PanelID, string ProjectId)
        {
            try
            {
                // Arguments are passed unchanged. The project id comes last here, unlike most
                // other calls in this class.
                ec_PanelStripBLL.SwitchPanelStrip(StripID, PanelID, ProjectId);
                return Success("OK");
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }

        /// <summary>
        /// 切换From To端
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SwitchCableFromTo(string ProjectId)
        {
            try
            {
                var json = Request.Content.ReadAsStringAsync().Result;
                // The body is a JSON array of id strings. A false result from the service is
                // turned into a failure message.
                List<string> EngineerAspectIDs = json.ToObject<List<string>>();
                var ret = new ec_enginedata_relService().SwitchCableFromTo(EngineerAspectIDs, ProjectId);
                if (ret)
                {
                    return Success("OK");
                }
                return Fail("From/To 交换出现问题。");
            }
            catch (Exception e)
            {
                return Fail(e.Message);
            }
        }
        [Obsolete]
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult SavePanelChannels(List<ec_PanelChannelEntity> entitys, string projId)
        {
            try
            {
                // Each channel is saved before its terminals. The saved channel id is not used and
                // nothing is read back.
                foreach (ec_PanelChannelEntity entity in entitys)
                {
                    string channelId = ec_PanelChannelBLL.SaveEntity(projId, entity.ChannelID, entity);
                    foreach (var term in entity.Terms)
                    {
                        ec_PanelStripTermBLL.SaveEntity(projId, term.TermID, term);
                    }
                }
                return Success("OK");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        #endregion

        #region 内部接口
        /// <summary>
        /// Builds the location list used as the first tree layer. The project setting named by the
        /// Chinese key holds the keyword of a data dictionary, and that dictionary's details become
        /// the locations.
        /// </summary>
        private List<ec_dataitemdetailEntity> GetLocList(string ProjectId)
        {
            ec_dataitemBLL ec_dataitemBLL = new ec_dataitemBLL();
            ec_projectSettingsBLL ec_projectSettingsBLL = new ec_projectSettingsBLL();
            // 在工位的树中，第一层应该就是“系统柜位置”。位置应该是这个数据字典里面定的。
            ec_projectSettingsEntity projset = ec_projectSettingsBLL.GetEntity("系统柜位置", ProjectId);
            if (projset != null)
            {
                // 返回要是这三个数据字典中的xx明细列表。
                List<ec_dataitemdetailEntity> loc = new List<ec_dataitemdetailEntity>();
                // A built-in default location with detail id "1" and no parent is always placed
                // first. Panels whose location id is "1" attach to it.
                loc.Add(new ec_dataitemdetailEntity()
                {
                    DataItemName = "默认",
                    DataItemCode = "默认",
                    DataItemDetailID = "1",
                    UpDataItemDetailID = "",
                    DataItemID = ""
                });
                // The dictionary is looked up by keyword in the project, and the first match wins.
                // With no match the whole list is discarded and null is returned.
                var dataitem = ec_dataitemBLL.GetList("{ProjectId:\"" + ProjectId + "\",keyword:\"" + projset.SettingValue + "\"}", true).FirstOrDefault();
                if (dataitem == null)
                {
                    return null;
                }
                // The default entry takes its DataItemID from the dictionary found, so it looks
                // like one of that dictionary's details.
                loc[0].DataItemID = dataitem.DataItemID;
                // The details are appended after the default entry in the order GetDetailList
                // returns them.
                List<ec_dataitemdetailEntity> DataDetailList = ec_dataitemBLL.GetDetailList(projset.SettingValue, "", ProjectId);
                foreach (var item in DataDetailList)
                {
                    loc.Add(item);
                }
                return loc;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取位置列表
        /// 从数据字典中获取，需要在数据字典中配置
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public IHttpActionResult GetLocationList(string ProjectId)
        {
            // Null means the setting or its dictionary is missing. An existing dictionary with no
            // details still succeeds and returns only the default entry.
            List<ec_dataitemdetailEntity> loc = GetLocList(ProjectId);
            if (loc != null)
            {
                return Success(loc);
            }
            else
            {
                return Fail("未找到合适的数据字典，可以当做位置");
            }
        }

        #endregion

        #region 删除面板，柜子

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult DeletePanel(string PanelID, string ProjectId)
        {
            ec_enginedataBLL ec_enginedataBLL = new ec_enginedataBLL();
            // The panel is removed through the engineering-data layer with the panel id passed
            // first. Like the other delete actions, exceptions are not caught here.
            ec_enginedataBLL.DeleteEntity(PanelID, ProjectId);
            return Success("删除成功！");
        }

        /// <summary>
        /// 删除电缆
        /// </summary>
        /// <param name="CableID"></param>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult DeleteCableProfile(string CableID, string ProjectId)
        {
            // Deletes the cable record by id within the project's data.
            ec_CableBLL.DeleteEntity(ProjectId, CableID);
            return Success("OK");
        }

        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult DeletePanelStrip(string StripID, string ProjectId)
        {
            // Deletes the strip by id. Any cleanup of its channels or terminals happens inside the
            // business layer, not here.
            ec_PanelStripBLL.DeleteEntity(ProjectId, StripID);
            return Success("删除成功！");
        }

        /// <summary>
        /// 删除端子排的Channel
        /// </summary>
        /// <param name="ChannelID"></param>
        /// <param name="ProjectId"></param>
        /// <returns></returns>
        [HttpPost]
        [HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult DeletePanelChannel(string ChannelID, string ProjectId)
        {
            // Deletes a single channel of a strip by id.
            ec_PanelChannelBLL.DeleteEntity(ProjectId, ChannelID);
            return Success("OK");
        }

        #endregion
        /// <summary>
        /// Request body shape for SaveConnections. ID is deserialized but not read by that action.
        /// </summary>
        class Connections
        {
            public string ID { get; set; }

            public List<ec_WireTerminalEntity> Conns { get; set; }
        }
    }
}
