/*
 * Defines the signal table and its companion tables: templates, per-property history, an action
 * log and notices, with the status and action enums they store as numbers. Create and Modify stamp
 * the id, user and time from ProjTable.UserId and Time.MySqlTime. ec_Wire_GroupBLL.SaveEntity
 * calls Create on add and Modify on change, then restores the create stamp from the stored row.
 * Properties marked IsIgnore are not table columns. Propertyhis and Logs are filled only when
 * GetList asks for history.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>Stage of a signal in the workflow between the departments (history records the number).</summary>
    public enum WireGroupStatusEnum { ToDelete = 1, New = 2, Linked = 3, Approved = 4, Reopen = 5 }

    /// <summary>What was done to a signal (checked before saving, told in notices and logs).</summary>
    public enum Action { Add = 1, Modify = 2, Delete = 3, Approve = 4, Reopen = 5 }

    /// <summary>信号 (wire group): one monitored signal, assigned to a panel / strip / channel.</summary>
    [SugarTable("ec_Wire_Group")]
    public class ec_Wire_GroupEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string Wire_Group_ID { get; set; }
        public string WireGroupTemplateID { get; set; }
        /// <summary>
        /// No member has the value 0, so a default 0 means unset; SaveEntity replaces it with New
        /// on add and with the stored status on change.
        /// </summary>
        public WireGroupStatusEnum Status { get; set; }
        /// <summary>
        /// The id of another signal; GetList follows it to leave out a subtree, and template
        /// copying remaps it to the new ids.
        /// </summary>
        public string LinkedID { get; set; }
        public string ParentID { get; set; }
        public string Group_Name { get; set; }
        public string Group_Desc { get; set; }
        public string Group_Desc_EN { get; set; }
        public string IO_Type { get; set; }
        public string Signal_Group { get; set; }
        public string Signal_SeqNo { get; set; }
        public string PanelID { get; set; }
        public string StripID { get; set; }
        /// <summary>
        /// Null or "" means unassigned. Such a signal is listed by GetList with Assigned false and
        /// is the only kind that can be deleted.
        /// </summary>
        public string ChannelID { get; set; }
        public string Code { get; set; }
        public string Range_Min { get; set; }
        public string Range_Max { get; set; }
        public string Unit { get; set; }
        public string Alarm_LL { get; set; }
        public string Alarm_L { get; set; }
        public string Alarm_H { get; set; }
        public string Alarm_HH { get; set; }
        public string AL_GRP { get; set; }
        public string BL_GRP { get; set; }
        public string Time_Delay { get; set; }
        public string Supplier { get; set; }
        public string EquipName { get; set; }
        public string SENSOR_CODE { get; set; }
        public string VDR_Record { get; set; }
        public string SLD { get; set; }
        public string SHD { get; set; }
        public string Remarks { get; set; }
        public string ElecOnly { get; set; }
        public string CommunicationPoint { get; set; }
        public string ECC { get; set; }
        public string WCC { get; set; }
        public string BCC { get; set; }
        public string InOrOut { get; set; }
        public string WHConsole { get; set; }
        public string WHCPU { get; set; }
        public string ECRConsole { get; set; }
        public string ECRCPU { get; set; }
        public string ShipOfficeConsole { get; set; }
        public string ShipOfficeCPU { get; set; }
        public string SafetyProt { get; set; }
        public string CableName { get; set; }
        public string CableId { get; set; }
        /// <summary>
        /// Set on delete, except for approved signals, which go to ToDelete instead. Deleted rows
        /// drop out of lists and no longer take up their name.
        /// </summary>
        public bool DeleteFlg { get; set; }
        /// <summary>
        /// First sort key of GetList, before Group_Name.
        /// </summary>
        public int? OrderID { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// Not stored. GetList fills these when WithHis is set, newest first.
        /// </summary>
        [SugarColumn(IsIgnore = true)] public List<ec_wire_group_propertyhisEntity> Propertyhis { get; set; }
        [SugarColumn(IsIgnore = true)] public List<ec_wire_group_logEntity> Logs { get; set; }

        /// <summary>
        /// Gives a new id on every call, so it is meant only for a new row.
        /// </summary>
        public void Create()
        {
            Wire_Group_ID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        /// <summary>
        /// Sets the id and update stamp but leaves the create stamp alone.
        /// </summary>
        public void Modify(string keyValue)
        {
            Wire_Group_ID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    /// <summary>信号模板: a set of signals (WireGroupTemplateID) a project starts from; the base table holds the general ones.</summary>
    [SugarTable("ec_Wire_Group_Template")]
    public class ec_Wire_Group_TemplateEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string WireGroupTemplateID { get; set; }
        public string TemplateName { get; set; }
        public string TemplateCode { get; set; }
        public string Remark { get; set; }
        public int? OrderID { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// Same stamping as for signals, under the template id.
        /// </summary>
        public void Create()
        {
            WireGroupTemplateID = Guid.NewGuid().ToString();
            CreateUserID = ProjTable.UserId;
            CreateTime = Time.MySqlTime;
        }
        public void Modify(string keyValue)
        {
            WireGroupTemplateID = keyValue;
            UpdateUserID = ProjTable.UserId;
            UpdateTime = Time.MySqlTime;
        }
    }

    /// <summary>One changed property of a signal.</summary>
    [SugarTable("ec_wire_group_propertyhis")]
    public class ec_wire_group_propertyhisEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string WireGroupPropertyhisID { get; set; }
        public string WireGroupID { get; set; }
        /// <summary>
        /// A Labels key, which the update export turns back into its column title.
        /// </summary>
        public string PropertyName { get; set; }
        /// <summary>
        /// Values are in ec_Wire_GroupBLL.Text form: enums as numbers, bools as "1" or "0", null as
        /// "".
        /// </summary>
        public string OldPropertyValue { get; set; }
        public string NewPropertyValue { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        [SugarColumn(IsIgnore = true)] public string PropertyNameDec { get; set; }
        [SugarColumn(IsIgnore = true)] public string CreateUserName { get; set; }
    }

    /// <summary>What was done to a signal, by whom.</summary>
    [SugarTable("ec_wire_group_log")]
    public class ec_wire_group_logEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string WireGroupLogID { get; set; }
        public string WireGroupID { get; set; }
        /// <summary>
        /// Stored as the Action number; Record writes Add, Modify, Delete, Approve or Reopen here.
        /// </summary>
        public Action ActionID { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        [SugarColumn(IsIgnore = true)] public string CreateUserName { get; set; }
    }

    /// <summary>A change to a signal told to the other department (CompanyID) until it is read (CheckFLG).</summary>
    [SugarTable("ec_wire_group_notice")]
    public class ec_wire_group_noticeEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string WireGroupNoticeID { get; set; }
        public string WireGroupID { get; set; }
        public Action ActionID { get; set; }
        /// <summary>
        /// The department the notice is for.
        /// </summary>
        public IO_WorkFlowService.Department CompanyID { get; set; }
        /// <summary>
        /// Marks whether the notice has been read.
        /// </summary>
        public bool CheckFLG { get; set; }
        public string Remark { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string UpdateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        [SugarColumn(IsIgnore = true)] public string Action { get; set; }
        [SugarColumn(IsIgnore = true)] public string Group_Name { get; set; }
        [SugarColumn(IsIgnore = true)] public string Group_Desc { get; set; }
        [SugarColumn(IsIgnore = true)] public string Group_Desc_EN { get; set; }
        [SugarColumn(IsIgnore = true)] public string IO_Type { get; set; }
        [SugarColumn(IsIgnore = true)] public string CreateUserName { get; set; }
        [SugarColumn(IsIgnore = true)] public string UpdateUserName { get; set; }
    }
}
