/*
 * Maps a row of lr_base_post: a post or department of a company that may also belong to a project,
 * with a soft-delete mark and creator and modifier stamps. Create gives a new GUID key, clears the
 * delete mark and stamps the creator from LoginUserInfo. Modify sets the given key and stamps the
 * modifier. PostBLL.SaveEntity calls one of them before writing.
 */
using System;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：岗位/部门（lr_base_post）。A post may belong to a project (ProjectId).
    /// </summary>
    [SugarTable("lr_base_post")]
    public class PostEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_PostId { get; set; }
        /// <summary>上级，顶级为 "0"</summary>
        public string F_ParentId { get; set; }
        public string F_Name { get; set; }
        /// <summary>编号</summary>
        public string F_EnCode { get; set; }
        public string F_CompanyId { get; set; }
        public string F_DepartmentId { get; set; }
        /// <summary>项目Id</summary>
        public string ProjectId { get; set; }
        public string F_Description { get; set; }
        /// <summary>
        /// 0 means live and 1 means deleted by VirtualDelete; PostBLL lists only rows at 0.
        /// </summary>
        public int? F_DeleteMark { get; set; }
        public DateTime? F_CreateDate { get; set; }
        public string F_CreateUserId { get; set; }
        public string F_CreateUserName { get; set; }
        public DateTime? F_ModifyDate { get; set; }
        public string F_ModifyUserId { get; set; }
        public string F_ModifyUserName { get; set; }

        /// <summary>新增调用</summary>
        public void Create()
        {
            // A new row always gets a fresh key, whatever the caller set.
            this.F_PostId = Guid.NewGuid().ToString();
            this.F_DeleteMark = 0;
            this.F_CreateDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.F_CreateUserId = userInfo?.userId;
            this.F_CreateUserName = userInfo?.realName;
        }
        /// <summary>编辑调用</summary>
        public void Modify(string keyValue)
        {
            // Creator fields are left untouched here; PostBLL.SaveEntity copies them from the
            // stored row.
            this.F_PostId = keyValue;
            this.F_ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.F_ModifyUserId = userInfo?.userId;
            this.F_ModifyUserName = userInfo?.realName;
        }
    }
}
