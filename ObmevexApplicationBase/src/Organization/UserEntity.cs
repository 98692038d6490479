using System;
using SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：用户（lr_base_user）。F_Password holds the lower-case MD5 hex of the password (UTF-8).
    /// </summary>
    [SugarTable("lr_base_user")]
    public class UserEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_UserId { get; set; }
        /// <summary>账户</summary>
        public string F_Account { get; set; }
        /// <summary>密码（MD5）</summary>
        public string F_Password { get; set; }
        /// <summary>真实姓名</summary>
        public string F_RealName { get; set; }
        /// <summary>公司主键</summary>
        public string F_CompanyId { get; set; }
        /// <summary>部门主键</summary>
        public string F_DepartmentId { get; set; }
        /// <summary>微信 OpenId</summary>
        public string F_OpenId { get; set; }
        /// <summary>1 有效，0 锁定</summary>
        public int? F_EnabledMark { get; set; }
        /// <summary>1 已删除</summary>
        public int? F_DeleteMark { get; set; }
        public DateTime? F_CreateDate { get; set; }
        /// <summary>上次改密码的时间；为空表示还没改过（首次登录）</summary>
        public DateTime? PasswordUpdateTime { get; set; }

        /// <summary>登录是否成功（CheckLogin 填写）</summary>
        [SugarColumn(IsIgnore = true)]
        public bool LoginOk { get; set; }
        /// <summary>登录失败的原因（CheckLogin 填写）</summary>
        [SugarColumn(IsIgnore = true)]
        public string LoginMsg { get; set; }
    }
}
