/*
 * Maps a row of lr_im_msg: a message from one user to another, optionally tied to a project.
 * IMMsgBLL treats only an F_IsRead of 0 as unread.
 */
using System;
using SqlSugar;

namespace Obmevex.Application.IM
{
    /// <summary>
    /// 描 述：即时消息（lr_im_msg）
    /// </summary>
    [SugarTable("lr_im_msg")]
    public class IMMsgEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_MsgId { get; set; }
        public string F_SendUserId { get; set; }
        public string F_RecvUserId { get; set; }
        public string F_Content { get; set; }
        /// <summary>项目Id，空为不属于项目</summary>
        public string ProjectId { get; set; }
        /// <summary>1 已读</summary>
        public int? F_IsRead { get; set; }
        public DateTime? F_CreateDate { get; set; }
    }
}
