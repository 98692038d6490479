/*
 * Maps one row of Store_ConsumerShippingAddress through the Table and Column attributes, one
 * property per column. Create and Modify fill the key and dates before a save. The service's
 * SaveEntity calls Create before an insert and Modify before an update.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_ConsumerShippingAddress")]
    public class ConsumerShippingAddressEntity
    {
        #region 实体成员
        /// <summary>
        /// 主键
        /// </summary>
        [Column("CONSUMERSHIPPINGADDRESSID")]
        public string ConsumerShippingAddressId { get; set; }
        /// <summary>
        /// 客户ID
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// uniqueID
        /// </summary>
        [Column("UNIQUEID")]
        public string UniqueId { get; set; }
        /// <summary>
        /// 收货地址分类
        /// </summary>
        [Column("ADDRESSCATEGORY")]
        public int? AddressCategory { get; set; }
        /// <summary>
        /// 收货地址标签
        /// </summary>
        [Column("TAGS")]
        public string Tags { get; set; }
        /// <summary>
        /// 收货人名称
        /// </summary>
        [Column("ACCEPTNAME")]
        public string AcceptName { get; set; }
        /// <summary>
        /// 收货人省份
        /// </summary>
        [Column("ACCEPTPROVINCE")]
        public string AcceptProvince { get; set; }
        /// <summary>
        /// 收货人所在城市
        /// </summary>
        [Column("ACCEPTCITY")]
        public string AcceptCity { get; set; }
        /// <summary>
        /// 收货人所在区县
        /// </summary>
        [Column("ACCEPTCOUNTY")]
        public string AcceptCounty { get; set; }
        /// <summary>
        /// 收货人所在街道
        /// </summary>
        [Column("ACCEPTSTREET")]
        public string AcceptStreet { get; set; }
        /// <summary>
        /// 收货人地址
        /// </summary>
        [Column("ACCEPTADDRESS")]
        public string AcceptAddress { get; set; }
        /// <summary>
        /// 收货人手机号
        /// </summary>
        [Column("ACCEPTMOBILE")]
        public string AcceptMobile { get; set; }
        /// <summary>
        /// A value of 1 marks the default address. GetShippingAddressList can filter on
        /// DefaultMark=1, and it orders by this column descending so the default comes first. The
        /// service's add and edit methods reset other 1s to 0 within the same customer, UniqueId
        /// and category.
        /// </summary>
        [Column("DEFAULTMARK")]
        public int? DefaultMark { get; set; }
        /// <summary>
        /// 自动排序码
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 录入日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 录入用户ID
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 录入用户
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户ID
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }


        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new GUID string becomes the key, overwriting any id already on the entity;
            // CreateDate uses local server time.
            this.ConsumerShippingAddressId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // Each call sets sort code 99, whatever was set before.
            this.SortCode = 99;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key passed to SaveEntity replaces any id in the entity, so the Update targets
            // the row named by keyValue. ModifyDate is stamped, but the modify-user fields stay as
            // the caller set them.
            this.ConsumerShippingAddressId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
