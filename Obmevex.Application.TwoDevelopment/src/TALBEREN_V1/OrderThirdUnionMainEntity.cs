/*
 * Describes one order header row of Client_OrderThirdUnionMain and gives a new order its starting
 * values. Column attributes map each property to an upper-case column. Create sets the key, the
 * creation time and a fixed set of status, flag, counter and total defaults, while Modify sets
 * only the key and ModifyDate. OrderNo, ClientId, the receiver details and the notes are not set
 * by either method and are left to the caller.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using Dapper;
using Obmevex.Cache.Factory;
using Obmevex.Cache.Base;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    /// <summary>
    /// Table and Column attributes bind the class to Client_OrderThirdUnionMain. Every value-type
    /// property is nullable, so NULL columns read back as null. ArrivalDate is held as a string,
    /// while every other date-like property is a DateTime?.
    /// </summary>
    [Table("Client_OrderThirdUnionMain")]
    public class OrderThirdUnionMainEntity
    {
        /// <summary>
        /// 订单ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ORDERTHIRDUNIONMAINID")]
        public string OrderThirdUnionMainId { get; set; }
        /// <summary>
        /// 所属应用ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("APPID")]
        public int? AppId { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ORDERNO")]
        public string OrderNo { get; set; }
        /// <summary>
        /// 应用订单ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("APPORDERID")]
        public string AppOrderId { get; set; }
        /// <summary>
        /// 应用订单编号
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("APPORDERNO")]
        public string AppOrderNo { get; set; }
        /// <summary>
        /// 下单会员ID
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CLIENTID")]
        public string ClientId { get; set; }
        /// <summary>
        /// 下单会员名称(冗余)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CLIENTNAME")]
        public string ClientName { get; set; }
        /// <summary>
        /// 订单状态(冗余)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("STATUSMARK")]
        public int? StatusMark { get; set; }
        /// <summary>
        /// 拣货状态(冗余)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PICKINGMARK")]
        public int? PickingMark { get; set; }
        /// <summary>
        /// 配货类型
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("EXPRESSCATEGORY")]
        public int? ExpressCategory { get; set; }
        /// <summary>
        /// 是否发货
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("EXPRESSMARK")]
        public int? ExpressMark { get; set; }
        /// <summary>
        /// 快递单号
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("EXPRESSNO")]
        public string ExpressNo { get; set; }
        /// <summary>
        /// 快递费用
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("EXPRESSFEE")]
        public decimal? ExpressFee { get; set; }
        /// <summary>
        ///     收货人
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ACCEPTNAME")]
        public string AcceptName { get; set; }
        /// <summary>
        ///     移动电话
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ACCEPTMOBILE")]
        public string AcceptMobile { get; set; }
        /// <summary>
        ///     区域
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ACCEPTAREA")]
        public string AcceptArea { get; set; }
        /// <summary>
        /// 收发地址
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ACCEPTADDRESS")]
        public string AcceptAddress { get; set; }
        /// <summary>
        /// 备忘录
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("MESSAGE")]
        public string Message { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ORDERNOTE")]
        public string OrderNote { get; set; }
        /// <summary>
        /// 商品总数量
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TOTALQUANTITY")]
        public int? TotalQuantity { get; set; }
        /// <summary>
        /// 商品总价
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TOTALGOODSPRICE")]
        public decimal? TotalGoodsPrice { get; set; }
        /// <summary>
        /// 优惠券总价
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TOTALCOUPONPRICE")]
        public decimal? TotalCouponPrice { get; set; }
        /// <summary>
        /// 商品批发总价
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TOTALGOODSSUPPLIERPRICE")]
        public decimal? TotalGoodsSupplierPrice { get; set; }
        /// <summary>
        /// 商户销售总价
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TOTALGOODSSALEPRICE")]
        public decimal? TotalGoodsSalePrice { get; set; }
        /// <summary>
        /// 标签
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("TAGS")]
        public string Tags { get; set; }
        /// <summary>
        /// 送达时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ARRIVALDATE")]
        public string ArrivalDate { get; set; }
        /// <summary>
        /// 锁定标识
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ENABLESMARK")]
        public int? EnablesMark { get; set; }
        /// <summary>
        /// 0-正常，1-已删除
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 销货单打印次数
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PRINTNUMS")]
        public int? PrintNums { get; set; }
        /// <summary>
        /// 打印日期
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PRINTDATE")]
        public DateTime? PrintDate { get; set; }
        /// <summary>
        /// ERP订单同步标识(0-未同步，2-已上传同步)
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ERPSYNCMARK")]
        public int? ErpSyncMark { get; set; }
        /// <summary>
        /// ERP同步订单编号
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ERPSYNCNO")]
        public string ErpSyncNo { get; set; }
        /// <summary>
        /// ERP同步订单日期
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ERPSYNCDATE")]
        public DateTime? ErpSyncDate { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 确认时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CONFIRMDATE")]
        public DateTime? ConfirmDate { get; set; }
        /// <summary>
        /// 拣货时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("PICKINGDATE")]
        public DateTime? PickingDate { get; set; }
        /// <summary>
        /// 出货时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("DELIVERYDATE")]
        public DateTime? DeliveryDate { get; set; }
        /// <summary>
        /// 收货时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("COMPLETEDATE")]
        public DateTime? CompleteDate { get; set; }
        /// <summary>
        /// 删除时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("DELETEDATE")]
        public DateTime? DeleteDate { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 数据迁移备用
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("COMEFROM")]
        public string ComeFrom { get; set; }
        /// <summary>
        /// 经办人
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("ORDERPERSON")]
        public string OrderPerson { get; set; }
        #region 30.1.0.0(存储过程拼生成报表额外添加字段)
        /// <summary>
        /// 供应商确认订单标识
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("KFCONFIRMMARK")]
        public int? KFConfirmMark { get; set; }
        /// <summary>
        /// 供应商确认订单
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("KFCONFIRMDATE")]
        public DateTime? KFConfirmDate { get; set; }
        /// <summary>
        /// 供应商操作拣货时间
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("KFPICKINGDATE")]
        public DateTime? KFPickingDate { get; set; }
        #endregion
        /// <summary>
        /// Prepares a new order before insert. Each flag, counter and total it sets gets a concrete
        /// value, so the inserted row holds 0 or another start value in those columns instead of
        /// NULL. ConfirmDate, PickingDate, DeliveryDate, CompleteDate, DeleteDate, ModifyDate,
        /// PrintDate, ErpSyncDate and the two KF dates stay null.
        /// </summary>
        public void Create()
        {
            // The key is a new GUID string created in code, so no value from the database is
            // needed before insert.
            this.OrderThirdUnionMainId = Guid.NewGuid().ToString();
            // Uses local time, not UTC, as Modify does for ModifyDate.
            CreateDate = DateTime.Now;
            // A new order starts at StatusMark 1.
            StatusMark = 1;
            // ComeFrom is set to an empty string instead of being left null.
            ComeFrom = "";
            // KFConfirmMark and PickingMark start at 0, while KFConfirmDate and KFPickingDate
            // remain null.
            KFConfirmMark = 0;
            PickingMark = 0;
            // ExpressCategory starts at 1, while ExpressMark and ExpressFee start at 0.
            ExpressCategory = 1;
            ExpressMark = 0;
            ExpressFee = 0;
            // All five totals start at zero; nothing in this class computes them from order lines.
            TotalQuantity = 0;
            TotalGoodsPrice = 0;
            TotalCouponPrice = 0;
            TotalGoodsSupplierPrice = 0;
            TotalGoodsSalePrice = 0;
            // EnablesMark starts at 1, and DeleteMark starts at 0, which the DeleteMark comment
            // lists as normal.
            EnablesMark = 1;
            DeleteMark = 0;
            // Every new order gets the same SortCode of 99.
            SortCode = 99;
            // PrintNums and ErpSyncMark start at 0, and 0 is the not-synced value listed on
            // ErpSyncMark.
            PrintNums = 0;
            ErpSyncMark = 0;
        }
        /// <summary>
        /// Leaves CreateDate and every status, flag and total unchanged, so they keep whatever the
        /// entity already held when it is updated.
        /// </summary>
        public void Modify(string keyValue)
        {
            // Replaces any OrderThirdUnionMainId already on the entity, so the key passed in
            // decides which order the entity stands for.
            this.OrderThirdUnionMainId = keyValue;
            ModifyDate = DateTime.Now;
        }
    }
}
