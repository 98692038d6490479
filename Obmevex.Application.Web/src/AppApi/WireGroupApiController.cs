/*
 * Exposes HTTP endpoints, for signed-in callers with a token, that read, validate, save, delete,
 * import and export wire-group (signal) records, their property history, their logs and their
 * notifications, all scoped to one project. Writes and checks go through ec_Wire_GroupBLL, which
 * is built per request from the project id. The read endpoints query project-specific tables
 * straight through the shared SqlSugar Db, resolving each table name with TableName<T>() on the
 * project id. Every endpoint but ExportSignals catches exceptions and returns Fail with the
 * message. Creator and updater ids are turned into real names by loading the whole user table and
 * matching in memory.
 */
using Obmevex.Application.Organization;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Application.WorkFlow;
using Obmevex.Loger;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Http;

namespace Obmevex.Application.Web.AppApi
{
    [HandlerApiLogin(FilterMode.Enforce)]
    [TokenAuthorize]
    public class WireGroupApiController : WebApiControllerBase
    {
        ec_Wire_GroupIBLL ec_Wire_GroupIBLL = new ec_Wire_GroupBLL();

        [HttpGet]
        public IHttpActionResult GetSignals(string projId, bool Assigned = true)
        {
            // The filter is a JSON-style text built by string concatenation, so a projId of P1
            // gives {ProjectId:"P1"}. Assigned is passed on unchanged to GetList.
            var list = new ec_Wire_GroupBLL(projId).GetList("{ProjectId:\"" + projId + "\"}", Assigned);
            return Success(list);
        }

        [HttpPost]
        public IHttpActionResult SaveSignals(string projId, string mode = "0")
        {
            try
            {
                var bll = new ec_Wire_GroupBLL(projId);

                // The raw request body is read synchronously through .Result, because the signal
                // list arrives as JSON in the body rather than as a bound parameter.
                string formContent = Request.Content.ReadAsStringAsync().Result;
                // The body must have the WireGroups shape, with the array under "Signals". A
                // missing or null Signals makes the foreach below throw, and the catch turns that
                // into Fail.
                var Signals = formContent.ToObject<WireGroups>();

                var res = new List<ec_Wire_GroupEntity>();

                string error = "";
                // The loop never stops early. Every signal is passed to SaveEntity even after an
                // earlier one reported an error, so messages from all failing signals are
                // collected, one per line.
                foreach (var signal in Signals.Signals)
                {
                    string wireGroupID = signal.Wire_Group_ID;
                    // SaveEntity takes the id by ref and may replace it. A non-empty return string
                    // is an error message for that signal.
                    var resStr = bll.SaveEntity(projId, ref wireGroupID, signal, mode);
                    if (!string.IsNullOrEmpty(resStr))
                    {
                        error += resStr + "\n";
                    }
                    // The id, possibly newly assigned, is written back onto the entity so the
                    // caller receives the ids the records were saved under.
                    signal.Wire_Group_ID = wireGroupID;
                    res.Add(signal);
                }

                if (!string.IsNullOrEmpty(error))
                {
                    // If any signal failed, only the joined messages are returned and the list is
                    // discarded, even though the other signals were already passed to SaveEntity.
                    return Fail(error);
                }

                return Success(res);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// Mirrors SaveSignals, but calls CanSaveEntity with the requested action instead of
        /// saving. No id is written back, so the signals come back exactly as they were posted.
        /// </summary>
        [HttpPost]
        public IHttpActionResult CanSaveSignals(string projId, Obmevex.Application.TwoDevelopment.DORVADOR.Action ActionType)
        {
            try
            {
                var bll = new ec_Wire_GroupBLL(projId);

                string formContent = Request.Content.ReadAsStringAsync().Result;
                var Signals = formContent.ToObject<WireGroups>();

                var res = new List<ec_Wire_GroupEntity>();

                string error = "";
                foreach (var signal in Signals.Signals)
                {
                    var resStr = bll.CanSaveEntity(projId, signal, ActionType);
                    if (!string.IsNullOrEmpty(resStr))
                    {
                        error += resStr + "\n";
                    }
                    res.Add(signal);
                }

                if (!string.IsNullOrEmpty(error))
                {
                    return Fail(error);
                }

                return Success(res);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult DeleteSignal(string projId, string WireGroupID)
        {
            try
            {
                var bll = new ec_Wire_GroupBLL(projId);
                // WireGroupID is a comma-separated list, so "a,b" deletes a then b. An empty
                // string yields one empty id.
                string[] ids = WireGroupID.Split(',');
                foreach (var id in ids)
                {
                    string result = "";
                    // The third argument false makes this an actual delete, unlike the true passed
                    // in CanDeleteSignals. Only an exact empty string counts as success.
                    result = bll.DeleteEntity(projId, id, false);
                    if (result != "")
                    {
                        // Processing stops at the first failing id. Ids before it have already
                        // been passed to DeleteEntity and are not rolled back here.
                        return Fail(result);
                    }
                }
                return Success("OK");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult CanDeleteSignals(string projId, string WireGroupID)
        {
            try
            {
                var bll = new ec_Wire_GroupBLL(projId);
                string[] ids = WireGroupID.Split(',');
                string error = "";
                foreach (var id in ids)
                {
                    string result = "";
                    // The same DeleteEntity call with true checks each id rather than committing.
                    // Unlike DeleteSignal, it goes through every id and gathers all messages
                    // before deciding.
                    result = bll.DeleteEntity(projId, id, true);
                    if (result != "")
                    {
                        error += result + "\n";
                    }
                }
                if (!string.IsNullOrEmpty(error))
                {
                    return Fail(error);
                }
                return Success("OK");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }


        [HttpPost]
        public IHttpActionResult ImportSignals(string projectId, string fileId,int version, ImportMode mode, string templateId = "", string singleColIndex = "")
        {
            try
            {
                // Uses the parameterless BLL constructor, because the project id goes into the
                // ImportSignals call itself. An empty templateId or singleColIndex is passed
                // through as-is.
                var bll = new ec_Wire_GroupBLL();

                string error = "";
                // The BLL reports problems as a non-empty string rather than throwing, so an empty
                // result means the import finished.
                error = bll.ImportSignals(projectId, templateId, fileId, mode, version, singleColIndex);
                if (!string.IsNullOrEmpty(error))
                {
                    return Fail(error);
                }
                return Success("导入完成");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// Returns nothing through Web API. The file is written straight to the response by
        /// FileDownHelper, and an empty projectId ends the request without writing anything.
        /// </summary>
        [HttpGet]
        public void ExportSignals(string projectId, int version, bool delete = false)
        {
            if (string.IsNullOrEmpty(projectId))
            {
                return;
            }

            var tableName = projectId.TableName<ec_report_fileEntity>();

            ec_report_fileEntity reportEntity = null;

            // The version picks which stored report definition to use, by its exact
            // ReportFileName: 1, 2 and 3 map to three fixed names. Any other version leaves
            // reportEntity null and falls into the message branch below.
            switch (version)
            {
                case 1:
                    reportEntity = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_report_fileEntity>()
                        .AS(tableName).First(x => x.ReportFileName == "信号清册（1642版）");
                    break;
                case 2:
                    reportEntity = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_report_fileEntity>()
                        .AS(tableName).First(x => x.ReportFileName == "信号清册（8600版）");
                    break;
                case 3:
                    reportEntity = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_report_fileEntity>()
                       .AS(tableName).First(x => x.ReportFileName == "信号清册（8600版单行）");
                    break;
            }

            byte[] resultBytes;

            // A report without a FolderId has no template to fill, so it is treated the same as a
            // missing report. The UTF-8 text of the message is sent in place of a workbook.
            if (reportEntity == null || string.IsNullOrEmpty(reportEntity.FolderId))
            {
                resultBytes = Encoding.UTF8.GetBytes("找不到名为【信号清册（1642版）】或【信号清册（8600版）】的报表文件，或者报表文件没有上传其背后的excel模板文件。");
            }
            else
            {
                var bll = new ec_Wire_GroupBLL();
                // The report's FolderId is handed to the BLL as the template source. The delete
                // flag and version are passed through, with the last two arguments empty.
                resultBytes = bll.ExportSignals(projectId, delete, version, reportEntity.FolderId, "", "");
            }

            var stream = new MemoryStream(resultBytes);
            // The download name is a fixed prefix followed by a 14-digit local timestamp and
            // .xlsx.
            FileDownHelper.DownLoad(stream, "报警点表" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx", "application/octet-stream");
        }

        [HttpGet]
        public IHttpActionResult GetSignalPropertyhisAndLogs(string projId, string wireGroupIds)
        {
            try
            {
                var tableName = projId.TableName<ec_Wire_GroupEntity>();
                var tableName1 = projId.TableName<ec_wire_group_propertyhisEntity>();
                var tableName2 = projId.TableName<ec_wire_group_logEntity>();
                var ids = wireGroupIds.Split(',');
                // Only groups not flagged as deleted are returned. History and logs for deleted
                // ids are still loaded below but are never attached to anything.
                var list = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_Wire_GroupEntity>().AS(tableName).Where(x => ids.Contains(x.Wire_Group_ID) && !x.DeleteFlg).ToList();
                // History rows where both the old and the new value are empty carry no change and
                // are excluded.
                var his = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_wire_group_propertyhisEntity>().AS(tableName1).Where(x => ids.Contains(x.WireGroupID) && !(string.IsNullOrEmpty(x.OldPropertyValue) && string.IsNullOrEmpty(x.NewPropertyValue))).ToList();
                var logs = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_wire_group_logEntity>().AS(tableName2).Where(x => ids.Contains(x.WireGroupID)).ToList();
                // The whole user table is loaded once, so names can be resolved in memory instead
                // of with one query per row. Ids with no matching user get a null name.
                var users = Util.SqlSugar.SqlSugarHelper.Db.Queryable<UserEntity>().ToList();

                his.ForEach(x =>
                {
                    x.CreateUserName = users.FirstOrDefault(y => y.F_UserId == x.CreateUserID)?.F_RealName;
                });

                logs.ForEach(x =>
                {
                    x.CreateUserName = users.FirstOrDefault(y => y.F_UserId == x.CreateUserID)?.F_RealName;
                });

                // Each group gets its own history and logs, newest first, filtered from the lists
                // loaded above by Wire_Group_ID.
                list.ForEach(x =>
                {
                    x.Propertyhis = his.Where(y => y.WireGroupID == x.Wire_Group_ID).OrderByDescending(y => y.CreateTime).ToList();
                    x.Logs = logs.Where(y => y.WireGroupID == x.Wire_Group_ID).OrderByDescending(y => y.CreateTime).ToList();
                });

                return Success(list);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetSignalPropertyhis(string projId, string wireGroupIds)
        {
            try
            {
                var tableName1 = projId.TableName<ec_wire_group_propertyhisEntity>();
                var ids = wireGroupIds.Split(',');

                // Same empty-change filter as GetSignalPropertyhisAndLogs, but sorted newest first
                // in the query, and the list is returned flat rather than grouped by signal.
                var his = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_wire_group_propertyhisEntity>().AS(tableName1).Where(x => ids.Contains(x.WireGroupID) && !(string.IsNullOrEmpty(x.OldPropertyValue) && string.IsNullOrEmpty(x.NewPropertyValue))).OrderByDescending(x => x.CreateTime).ToList();

                // Maps each tracked column name to the display label shown to users. Every
                // PropertyName in the history table must have an entry here, or the lookup below
                // throws and the whole request returns Fail.
                Dictionary<string, string> pairs = new Dictionary<string, string>() {
                    { "Status","状态"},
                    { "LinkedID","关联ID"},
                    { "Group_Name","信号名称"},
                    { "PanelID","箱柜ID"},
                    { "StripID","端子排ID"},
                    { "ChannelID","通道ID"},
                    { "Group_Desc_EN","英文描述"},
                    { "Group_Desc","中文描述"},
                    { "IO_Type","信号类型"},
                    { "Signal_Group","信号的分组"},
                    { "Signal_SeqNo","信号的序号"},
                    { "Code","代码"},
                    { "Range_Min","范围最小值"},
                    { "Range_Max","范围最大值"},
                    { "Unit","单位"},
                    { "Alarm_LL","报警下限1"},
                    { "Alarm_L","报警下限2"},
                    { "Alarm_H","报警上限2"},
                    { "Alarm_HH","报警上限1"},
                    { "AL_GRP","延申报警组"},
                    { "BL_GRP","抑制报警"},
                    { "Time_Delay","延时"},
                    { "Supplier","供应商"},
                    { "EquipName","设备名"},
                    { "SENSOR_CODE","传感器代码"},
                    { "VDR_Record","VDR_Record"},
                    { "SLD","slow down信号"},
                    { "SHD","shut down信号"},
                    { "Remarks","备注"},
                    { "ElecOnly","信号归属"},
                    { "CommunicationPoint","通讯点"},
                    { "ECC","ECC"},
                    { "WCC","WCC"},
                    { "BCC","BCC"},
                    { "InOrOut","IO类型"},
                    { "WHConsole","驾驶室（控制台）"},
                    { "WHCPU","驾驶室（计算机）"},
                    { "ECRConsole","集控室（控制台）"},
                    { "ECRCPU","集控室（计算机）"},
                    { "ShipOfficeConsole","船舶办公室（控制台）"},
                    { "ShipOfficeCPU","船舶办公室（计算机）"},
                    { "SafetyProt","安全保护"},
                    { "ParentID","父亲"},
                    { "DeleteFlg","删除标记"},
                    { "CableName","电缆位号"},
                    { "CableId","母线ID"},
                    { "CreateUserID","创建人"},
                    { "CreateTime","创建时间"},
                    { "UpdateUserID","更新人"},
                    { "UpdateTime","更新时间"},
                    { "WireGroupTemplateID","信号模板ID"},
                };

                var users = Util.SqlSugar.SqlSugarHelper.Db.Queryable<UserEntity>().ToList();

                his.ForEach(x =>
                {
                    // Status is stored as a numeric code. Codes "1" to "5" in both the old and new
                    // values are replaced with display labels, and any other value is left
                    // unchanged.
                    if (x.PropertyName == "Status")
                    {
                        switch (x.OldPropertyValue)
                        {
                            case "1":
                                x.OldPropertyValue = "待删除";
                                break;
                            case "2":
                                x.OldPropertyValue = "新增的";
                                break;
                            case "3":
                                x.OldPropertyValue = "已关联";
                                break;
                            case "4":
                                x.OldPropertyValue = "已审核";
                                break;
                            case "5":
                                x.OldPropertyValue = "重新打开";
                                break;
                        }
                        switch (x.NewPropertyValue)
                        {
                            case "1":
                                x.NewPropertyValue = "待删除";
                                break;
                            case "2":
                                x.NewPropertyValue = "新增的";
                                break;
                            case "3":
                                x.NewPropertyValue = "已关联";
                                break;
                            case "4":
                                x.NewPropertyValue = "已审核";
                                break;
                            case "5":
                                x.NewPropertyValue = "重新打开";
                                break;
                        }
                    }

                    // The indexer is used rather than TryGetValue, so an unknown property name
                    // throws KeyNotFoundException instead of producing a blank label.
                    x.PropertyNameDec = pairs[x.PropertyName];
                    x.CreateUserName = users.FirstOrDefault(y => y.F_UserId == x.CreateUserID)?.F_RealName;
                });

                return Success(his);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetNextAvailableSeq(string projId, string group)
        {
            try
            {
                var tableName = projId.TableName<ec_Wire_GroupEntity>();
                // Collects every existing name that begins with the group prefix, deleted rows
                // included, because the query does not filter on DeleteFlg.
                var list = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_Wire_GroupEntity>().AS(tableName)
                .Where(x => x.Group_Name.StartsWith(group))
                .Select(x => x.Group_Name)
                .ToList();

                // The seed value 0 keeps Max() from throwing when no names match, so an unused
                // prefix starts at 001.
                List<int> seqNos = new List<int>();
                seqNos.Add(0);
                list.ForEach(x =>
                {
                    string target;
                    // The prefix is stripped by length, three characters for SLD and SHD and two
                    // for every other group. The code therefore expects every other group to be a
                    // two-character prefix.
                    if (group == "SLD" || group == "SHD")
                    {
                        target = x.Substring(3);
                    }
                    else
                    {
                        target = x.Substring(2);
                    }
                    // Only the first run of digits after the prefix counts. For group AL, the
                    // names AL001 and AL017X give 1 and 17, and SLD005 under group SLD gives 5.
                    System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"[0-9]+");
                    System.Text.RegularExpressions.Match m = r.Match(target);
                    if (m.Success)
                    {
                        seqNos.Add(int.Parse(m.Value));
                    }
                });

                // The next number is one past the highest, padded to three digits: a maximum of 17
                // yields "018". Values of 999 and above yield four or more digits unpadded.
                return Success((seqNos.Max() + 1).ToString().PadLeft(3, '0') ?? "");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetSignalLogs(string projId, string wireGroupIds)
        {
            try
            {
                var tableName = projId.TableName<ec_wire_group_logEntity>();
                var ids = wireGroupIds.Split(',');

                // Returns the logs of all requested ids as one list, newest first, each tagged
                // with its creator's real name.
                var logs = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_wire_group_logEntity>().AS(tableName).Where(x => ids.Contains(x.WireGroupID)).OrderByDescending(x => x.CreateTime).ToList();
                var users = Util.SqlSugar.SqlSugarHelper.Db.Queryable<UserEntity>().ToList();
                logs.ForEach(x =>
                {
                    x.CreateUserName = users.FirstOrDefault(y => y.F_UserId == x.CreateUserID)?.F_RealName;
                });

                return Success(logs);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpGet]
        public IHttpActionResult GetNotification(string projId)
        {
            try
            {
                var tableName = projId.TableName<ec_wire_group_noticeEntity>();
                var tableName1 = projId.TableName<ec_Wire_GroupEntity>();

                var users = Util.SqlSugar.SqlSugarHelper.Db.Queryable<UserEntity>().ToList();
                // The current login's user must exist in the user table, otherwise the request
                // fails with the thrown message.
                var _User = users.FirstOrDefault(x => x.F_UserId == Util.LoginUserInfo.Get().userId);
                if (_User == null)
                {
                    throw new Exception("找不到UserEntity。");
                }
                CompanyEntity _Company = Util.SqlSugar.SqlSugarHelper.Db.Queryable<CompanyEntity>().First(x => x.F_CompanyId == _User.F_CompanyId);
                string _CompanyFullName = "";
                // The department defaults to SlowDown and stays that way when the user has no
                // company. Only a company full name containing the fixed substring in the literal
                // switches it to Machinery.
                IO_WorkFlowService.Department _Department = IO_WorkFlowService.Department.SlowDown;
                if (_Company != null)
                {
                    _CompanyFullName = _Company.F_FullName;
                    if (_CompanyFullName.Contains("轮机"))
                    {
                        _Department = IO_WorkFlowService.Department.Machinery;
                    }
                    else
                    {
                        _Department = IO_WorkFlowService.Department.SlowDown;
                    }
                }
                // Only notices with a WireGroupID that belong to the chosen department are loaded,
                // newest first.
                var noticeList = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_wire_group_noticeEntity>().AS(tableName).Where(x => !string.IsNullOrEmpty(x.WireGroupID)).OrderByDescending(x => x.CreateTime).Where(x => x.CompanyID == _Department).ToList();
                // The whole wire-group table is loaded, deleted rows included, so each notice can
                // be matched in memory.
                var list = Util.SqlSugar.SqlSugarHelper.Db.Queryable<ec_Wire_GroupEntity>().AS(tableName1).ToList();
                foreach(var noticeEntity in noticeList)
                {
                    var _createUser = users.FirstOrDefault(x => x.F_UserId == noticeEntity?.CreateUserID);
                    var _updateUser = users.FirstOrDefault(x => x.F_UserId == noticeEntity?.UpdateUserID);
                    var target = list.FirstOrDefault(x => x.Wire_Group_ID == noticeEntity.WireGroupID);
                    if (target != null)
                    {
                        noticeEntity.Group_Name = target.Group_Name;
                        noticeEntity.Group_Desc = target.Group_Desc;
                        noticeEntity.Group_Desc_EN = target.Group_Desc_EN;
                        noticeEntity.IO_Type = target.IO_Type;
                        noticeEntity.CreateUserName = _createUser?.F_RealName;
                        noticeEntity.UpdateUserName = _updateUser?.F_RealName;
                        // The numeric ActionID is also exposed as text in Action.
                        noticeEntity.Action = noticeEntity.ActionID.ToString();
                    }
                    else
                    {
                        // A notice whose wire group no longer exists is marked with the sentinel
                        // id "-1", so the filter below can drop it.
                        noticeEntity.WireGroupID = "-1";
                    }
                }
                // Drops the marked notices unless they already carried a Group_Name. Matched
                // notices always survive, even with an empty name, because their id is not "-1".
                noticeList = noticeList.Where(x => !string.IsNullOrEmpty(x.Group_Name) || x.WireGroupID != "-1").ToList();
                return Success(noticeList);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        [HttpPost]
        public IHttpActionResult ReadNotification(string projId, [FromBody] List<string> NoticeIds)
        {
            try
            {
                var bll = new ec_Wire_GroupBLL();
                // The notice ids come from the JSON body, and the BLL returns the affected
                // notices, which are passed back unchanged.
                List<ec_wire_group_noticeEntity> notices = bll.ReadNotification(projId, NoticeIds);
                return Success(notices);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// The expected shape of the JSON body for SaveSignals and CanSaveSignals. Only Signals is
        /// read, and ID is accepted but unused by this controller.
        /// </summary>
        private class WireGroups
        {
            public string ID { get; set; }
            public List<ec_Wire_GroupEntity> Signals { get; set; }
        }
    }
}
