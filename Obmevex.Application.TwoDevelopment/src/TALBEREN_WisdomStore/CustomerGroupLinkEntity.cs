/*
 * Holds one row that links a customer to a group through GroupId and CustomerId. Create and Modify
 * prepare the row for an insert or an update. Unlike the group entity, it records no user, only a
 * creation time.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：智慧门店群组会员关联表实体类
    /// </summary>
    public class CustomerGroupLinkEntity
    {
        #region 实体成员
        /// <summary>
        /// 群组关联主键
        /// </summary>
        [Column("GROUPLINKID")]
        public string GroupLinkId { get; set; }
        /// <summary>
        /// 群组主键
        /// </summary>
        [Column("GROUPID")]
        public string GroupId { get; set; }
        /// <summary>
        /// 客户Id
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        #endregion

        #region 扩展操作
        public void Create()
        {
            // New link rows get a GUID key, the local creation time and a sort code of 99,
            // overriding whatever the caller had set.
            this.GroupLinkId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.SortCode = 99;
        }
        /// <param name="keyValue"></param>
        public void Modify(string keyValue)
        {
            // Only the key is set. Link rows record no modification time or user.
            this.GroupLinkId = keyValue;
        }
        #endregion
    }
}
