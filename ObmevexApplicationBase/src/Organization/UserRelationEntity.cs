/*
 * Maps a row of lr_base_userrelation, which links a user to a role or a post (F_Category) within
 * one project. UserRelationBLL stamps the key and creation time on insert.
 */
using System;
using SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：用户关系（lr_base_userrelation）：用户属于某对象（角色、岗位），按项目
    /// </summary>
    [SugarTable("lr_base_userrelation")]
    public class UserRelationEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_UserRelationId { get; set; }
        public string F_UserId { get; set; }
        /// <summary>分类 1 角色 2 岗位</summary>
        public int? F_Category { get; set; }
        /// <summary>对象主键</summary>
        public string F_ObjectId { get; set; }
        /// <summary>项目Id</summary>
        public string ProjectId { get; set; }
        public DateTime? F_CreateDate { get; set; }
    }
}
