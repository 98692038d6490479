/*
 * Maps a row of lr_base_role. Each role belongs to one project through ProjectId, where the value
 * DefaultRole.RoleId marks template roles; RoleBLL lists only roles whose F_DeleteMark is 0.
 */
using System;
using SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：角色（lr_base_role）。Roles are kept per project (ProjectId).
    /// </summary>
    [SugarTable("lr_base_role")]
    public class RoleEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_RoleId { get; set; }
        public string F_EnCode { get; set; }
        public string F_FullName { get; set; }
        public string F_Description { get; set; }
        /// <summary>项目Id</summary>
        public string ProjectId { get; set; }
        public int? F_DeleteMark { get; set; }
        public int? F_EnabledMark { get; set; }
        public DateTime? F_CreateDate { get; set; }
    }
}
