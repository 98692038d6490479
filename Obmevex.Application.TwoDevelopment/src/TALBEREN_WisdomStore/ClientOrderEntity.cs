using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Row of the client order table; every property maps to the column named in its Column
    /// attribute, except the ones marked NotMapped near the end, which only carry query results.
    /// </summary>
    [Table("Store_ClientOrder")]
    public class ClientOrderEntity 
    {
        /// <summary>
        /// 订单id
        /// </summary>
        [Column("ORDERID")]
        public string OrderId { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        [Column("ORDERNO")]
        public string OrderNo { get; set; }
        /// <summary>
        /// 商城订单编号
        /// </summary>
        [Column("SHOPORDERNO")]
        public string ShopOrderNo { get; set; }
        /// <summary>
        /// 客户id
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 父客户Id
        /// </summary>
        [Column("PARENTCUSTOMERID")]
        public string ParentCustomerId { get; set; }
        /// <summary>
        /// 客户店员Id
        /// </summary>
        [Column("CUSTOMERCLERKID")]
        public string CustomerClerkId { get; set; }
        /// <summary>
        /// 客户店员昵称
        /// </summary>
        [Column("CUSTOMERCLERKNAME")]
        public string CustomerClerkName { get; set; }
        /// <summary>
        /// 消费者主表Id
        /// </summary>
        [Column("CONSUMERMAINID")]
        public string ConsumerMainId { get; set; }
        /// <summary>
        /// 消费者表名称
        /// </summary>
        [Column("CONSUMERMAINNAME")]
        public string ConsumerMainName { get; set; }
        /// <summary>
        /// 订单类型（0 表示普通客户订单，1 表示手百订单，2 表示小助手订单，3 表示小程序订单）
        /// </summary>
        [Column("ORDERTYPE")]
        public int? OrderType { get; set; }
        /// <summary>
        /// 订单来源(A/B/C/D)
        /// </summary>
        [Column("ORDERFROM")]
        public string OrderFrom { get; set; }
        /// <summary>
        /// 商城订单标志（0 表示非商城订单，1 表示商城订单）
        /// </summary>
        [Column("SHOPMARK")]
        public int? ShopMark { get; set; }
        /// <summary>
        /// 商城订单id, @ 字段 ShopMark = 1 时有效
        /// </summary>
        [Column("SHOPORDERID")]
        public string ShopOrderId { get; set; }
        /// <summary>
        /// 关联业务id,如（混合支付订单关联的原已支付通过线上支付的订单，小助手订单关联原始小助手领取单，等）
        /// </summary>
        [Column("BUSINESSID")]
        public string BusinessId { get; set; }
        /// <summary>
        /// 接收类型(1是配送,2自提, 3门店销售)
        /// </summary>
        [Column("ACCEPTTYPE")]
        public int? AcceptType { get; set; }
        /// <summary>
        /// 自提门店主表Id,@ 字段 AcceptType = 2 或 AcceptType = 3 时有效
        /// </summary>
        [Column("PICKUPMAINID")]
        public string PickupMainId { get; set; }
        /// <summary>
        /// 收货人姓名,当订单筹划或加工单时,此字段用于加工单领取人姓名
        /// </summary>
        [Column("ACCEPTNAME")]
        public string AcceptName { get; set; }
        /// <summary>
        /// 收货地址省份
        /// </summary>
        [Column("ACCEPTPROVINCE")]
        public string AcceptProvince { get; set; }
        /// <summary>
        /// 收货地址城市
        /// </summary>
        [Column("ACCEPTCITY")]
        public string AcceptCity { get; set; }
        /// <summary>
        /// 收货地址区县
        /// </summary>
        [Column("ACCEPTCOUNTY")]
        public string AcceptCounty { get; set; }
        /// <summary>
        /// 收货地址街道
        /// </summary>
        [Column("ACCEPTSTREET")]
        public string AcceptStreet { get; set; }
        /// <summary>
        /// 收货地址详细
        /// </summary>
        [Column("ACCEPTADDRESS")]
        public string AcceptAddress { get; set; }
        /// <summary>
        /// 收货人联系电话,当订单筹划或加工单时,此字段用于加工单领取人联系电话
        /// </summary>
        [Column("ACCEPTMOBILE")]
        public string AcceptMobile { get; set; }
        /// <summary>
        /// 订单备注说明
        /// </summary>
        [Column("DESCRIPTION")]
        public string Description { get; set; }
        /// <summary>
        /// 刻字
        /// </summary>
        [Column("LETTERING")]
        public string Lettering { get; set; }
        /// <summary>
        /// 刻字供应商编号
        /// </summary>
        [Column("LETTERSUPPLIERCODE")]
        public string LetterSupplierCode { get; set; }
        /// <summary>
        /// 证书服务项目Id
        /// </summary>
        [Column("CERTIFICATEID")]
        public string CertificateId { get; set; }
        /// <summary>
        /// 证书服务费，用于记录下单当时状态的证书费
        /// </summary>
        [Column("CERTIFICATE")]
        public string Certificate { get; set; }
        /// <summary>
        /// 金箔标签id(非黄金产品标签)
        /// </summary>
        [Column("GOLDTAG")]
        public string GoldTag { get; set; }
        /// <summary>
        /// 		合并标志:0表示未合并,1表示已合并,2表示合并关联为主单,3表示合并关联为子单
        /// </summary>
        [Column("JOINMARK")]
        public int? JoinMark { get; set; }
        /// <summary>
        /// 合并主单Id,合并关联为子单时该子单关联合并主单
        /// </summary>
        [Column("JOINMAINORDERID")]
        public string JoinMainOrderId { get; set; }
        /// <summary>
        /// 热点产品标签,多个用“,”分隔
        /// </summary>
        [Column("HOTMARK")]
        public string HotMark { get; set; }
        /// <summary>
        /// 订单状态:1未发货,2已发货,3已确认收货,4已完成
        /// </summary>
        [Column("ORDERSTATE")]
        public int? OrderState { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 有效标志:0表示无效,1表示有效
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 评论状态:0表示未评论,1表示已评论
        /// </summary>
        [Column("COMMENTSTATE")]
        public int? CommentState { get; set; }
        /// <summary>
        /// 评论星级
        /// </summary>
        [Column("COMMENTSTAR")]
        public int? CommentStar { get; set; }
        /// <summary>
        /// 订单评论日期
        /// </summary>
        [Column("COMMENTDATE")]
        public DateTime? CommentDate { get; set; }
        /// <summary>
        /// 支付状态:0表示未支付,1表示已支付
        /// </summary>
        [Column("PAYMENTSTATE")]
        public int? PaymentState { get; set; }
        /// <summary>
        /// 订单支付方式
        /// </summary>
        [Column("PAYMENTMODE")]
        public string PaymentMode { get; set; }
        /// <summary>
        /// 支付交易单号
        /// </summary>
        [Column("PAYMENTNO")]
        public string PaymentNo { get; set; }
        /// <summary>
        /// 支付时间
        /// </summary>
        [Column("PAYMENTDATE")]
        public DateTime? PaymentDate { get; set; }
        /// <summary>
        /// 支付类别 1表示其他, 2表示创建销售单支付金额, 3表示选项式金品购买金品订单,4表示回购订单关联支付退回金额订单, 5表示保养维护订单, 6表示混合支付线上支付部分订单金额订单, 7表示混合组合购买订单, 8表客户续费或续次, 9小助手销售领取单,10续费转测试商城
        /// </summary>
        [Column("PAYMENTCATEGORYID")]
        public int? PaymentCategoryId { get; set; }
        /// <summary>
        /// 出货状态:0表示买货未出货;1表示已出货
        /// </summary>
        [Column("PURCHASESTATE")]
        public int? PurchaseState { get; set; }
        /// <summary>
        /// 出货时间,当PurchaseState=1时不为空字段
        /// </summary>
        [Column("PURCHASEDATE")]
        public DateTime? PurchaseDate { get; set; }
        /// <summary>
        /// 商品更换状态:0表示未更换,1表示已更换
        /// </summary>
        [Column("EXCHANGESTATE")]
        public int? ExchangeState { get; set; }
        /// <summary>
        /// 商品更换时间
        /// </summary>
        [Column("EXCHANGEDATE")]
        public DateTime? ExchangeDate { get; set; }
        /// <summary>
        /// 配货状态:1已配货,2已导出配货单,8已导出发货单,9已发货
        /// </summary>
        [Column("DISTRIBUTIONSTATE")]
        public int? DistributionState { get; set; }
        /// <summary>
        /// 配货时间
        /// </summary>
        [Column("DISTRIBUTIONDATE")]
        public DateTime? DistributionDate { get; set; }
        /// <summary>
        /// 配货导出次数
        /// </summary>
        [Column("DISTRIBUTIONEXPORTNUMS")]
        public int? DistributionExportNums { get; set; }
        /// <summary>
        /// 配货导出最新时间
        /// </summary>
        [Column("DISTRIBUTIONEXPORTLASTDATE")]
        public DateTime? DistributionExportLastDate { get; set; }
        /// <summary>
        /// 配货单号
        /// </summary>
        [Column("MAKENO")]
        public string MakeNo { get; set; }
        /// <summary>
        /// 订单配货状态:0表示未配货,1表示已配货
        /// </summary>
        [Column("MAKESTATE")]
        public int? MakeState { get; set; }
        /// <summary>
        /// 订单配货时间
        /// </summary>
        [Column("MAKEDATE")]
        public DateTime? MakeDate { get; set; }
        /// <summary>
        /// 面单打印代码
        /// </summary>
        [Column("PRINTCODE")]
        public int? PrintCode { get; set; }
        /// <summary>
        /// 面单打印时间
        /// </summary>
        [Column("PRINTDATE")]
        public DateTime? PrintDate { get; set; }
        /// <summary>
        /// 发货状态:0表示未发货,1表示已发货
        /// </summary>
        [Column("EXPRESSSTATE")]
        public int? ExpressState { get; set; }
        /// <summary>
        /// 快递支付方式:0表示到付,1表示现付,2表示月结
        /// </summary>
        [Column("EXPRESSPAYMODE")]
        public int? ExpressPayMode { get; set; }
        /// <summary>
        /// 物流公司代码
        /// </summary>
        [Column("EXPRESSCODE")]
        public string ExpressCode { get; set; }
        /// <summary>
        /// 物流公司名称
        /// </summary>
        [Column("EXPRESSNAME")]
        public string ExpressName { get; set; }
        /// <summary>
        /// 物流编号
        /// </summary>
        [Column("EXPRESSNO")]
        public string ExpressNo { get; set; }
        /// <summary>
        /// 发货时间
        /// </summary>
        [Column("EXPRESSDATE")]
        public DateTime? ExpressDate { get; set; }
        /// <summary>
        /// 完成发货标记 进行完成发货操作
        /// </summary>
        [Column("EXPRESSCOMPLETEMARK")]
        public int? ExpressCompleteMark { get; set; }
        /// <summary>
        /// 完成发货时间
        /// </summary>
        [Column("EXPRESSCOMPLETEDATE")]
        public DateTime? ExpressCompleteDate { get; set; }
        /// <summary>
        /// 订单是否已退货（此值表示当前订单是否已全部退货 0：未退货 1：已全部退货)
        /// </summary>
        [Column("ORDERRETURNMARK")]
        public int? OrderReturnMark { get; set; }
        /// <summary>
        /// 保险类型:0:表示无保险,1:表示返回金额按比例返回保险费,2:表示返还保险费
        /// </summary>
        [Column("INSUREDMARK")]
        public int? InsuredMark { get; set; }
        /// <summary>
        /// 金价(下单时金价)
        /// </summary>
        [Column("GOLDPRICE")]
        public decimal? GoldPrice { get; set; }
        /// <summary>
        /// 加价金价
        /// </summary>
        [Column("PLUSGOLDPRICE")]
        public decimal? PLUSGoldPrice { get; set; }
        /// <summary>
        /// 店庆金价
        /// </summary>
        [Column("SHOPGOLDPRICE")]
        public decimal? ShopGoldPrice { get; set; }
        /// <summary>
        /// 店庆加价
        /// </summary>
        [Column("SHOPADDFEE")]
        public decimal? ShopAddFee { get; set; }
        /// <summary>
        ///  税率
        /// </summary>
        [Column("TAXRATE")]
        public decimal? TaxRate { get; set; }
        /// <summary>
        /// 合计黄金 金(克)
        /// </summary>
        [Column("TOTALGOLDAU")]
        public decimal? TotalGoldAu { get; set; }
        /// <summary>
        /// 合计黄金 银(克)
        /// </summary>
        [Column("TOTALGOLDAG")]
        public decimal? TotalGoldAg { get; set; }
        /// <summary>
        /// 合计黄金 铂(克)
        /// </summary>
        [Column("TOTALGOLDPT")]
        public decimal? TotalGoldPt { get; set; }
        /// <summary>
        /// 合计黄金 钯(克)
        /// </summary>
        [Column("TOTALGOLDPD")]
        public decimal? TotalGoldPd { get; set; }
        /// <summary>
        /// 合计黄金 
        /// </summary>
        [Column("TOTALGOLDWEIGHT")]
        public decimal? TotalGoldWeight { get; set; }
        /// <summary>
        /// 商品总数量
        /// </summary>
        [Column("TOTALQUANTITY")]
        public int? TotalQuantity { get; set; }
        /// <summary>
        /// 商品合计原价
        /// </summary>
        [Column("TOTALGOODSPRICE")]
        public decimal? TotalGoodsPrice { get; set; }
        /// <summary>
        /// 商品合计工费（加价金额）
        /// </summary>
        [Column("TOTALWORKFEE")]
        public decimal? TotalWorkFee { get; set; }
        /// <summary>
        /// 商品合计减免金额
        /// </summary>
        [Column("TOTALDISCOUNTEDPRICE")]
        public decimal? TotalDiscountedPrice { get; set; }
        /// <summary>
        /// 合计抵现券额度（相当钱）
        /// </summary>
        [Column("TOTALCOUPONPRICE")]
        public decimal? TotalCouponPrice { get; set; }
        /// <summary>
        /// 合计黄金豆
        /// </summary>
        [Column("TOTALGOLDBEANPRICE")]
        public decimal? TotalGoldBeanPrice { get; set; }
        /// <summary>
        /// 合计证书服务费
        /// </summary>
        [Column("TOTALCERTIFICATEPRICE")]
        public decimal? TotalCertificatePrice { get; set; }
        /// <summary>
        /// 子商品合计成本金额
        /// </summary>
        [Column("TOTALCOSTPRICE")]
        public decimal? TotalCostPrice { get; set; }
        /// <summary>
        /// 服务项目费用  (合计)
        /// </summary>
        [Column("TOTALSERVICEADDPRCE")]
        public decimal? TotalServiceAddPrce { get; set; }
        /// <summary>
        /// 子商品合计金额(母子商品金额)
        /// </summary>
        [Column("TOTALSUBGOODSPRICE")]
        public decimal? TotalSubGoodsPrice { get; set; }
        /// <summary>
        /// 运费
        /// </summary>
        [Column("TOTALEXPRESSPRICE")]
        public decimal? TotalExpressPrice { get; set; }
        /// <summary>
        /// 保险费
        /// </summary>
        [Column("TOTALINSUREDPRICE")]
        public decimal? TotalInsuredPrice { get; set; }
        /// <summary>
        /// 销售额
        /// </summary>
        [Column("TOTALSELLPRICE")]
        public decimal? TotalSellPrice { get; set; }
        /// <summary>
        /// 消费黄金金额
        /// </summary>
        [Column("TOTALUSEGOLDPRICE")]
        public decimal? TotalUseGoldPrice { get; set; }
        /// <summary>
        /// 合计订单应付款(对应应付金额仅是整数,如:123.56,应付金额123.00元,余额0.56元记录)
        /// </summary>
        [Column("AMOUNTSORDERPRICE")]
        public decimal? AmountsOrderPrice { get; set; }
        /// <summary>
        /// 订单实付款
        /// </summary>
        [Column("REALORDERPRICE")]
        public decimal? RealOrderPrice { get; set; }
        /// <summary>
        /// 总交易金额
        /// </summary>
        [Column("TOTALTRADEPRICE")]
        public decimal? TotalTradePrice { get; set; }
        /// <summary>
        /// 交易金额
        /// </summary>
        [Column("AMOUNTSORDERTRADEPRICE")]
        public decimal? AmountsOrderTradePrice { get; set; }
        /// <summary>
        /// 客户预约配货日期
        /// </summary>
        [Column("PREORDERDELIVERYDATE")]
        public DateTime? PreOrderDeliveryDate { get; set; }
        /// <summary>
        /// 预约配货时的订单金额
        /// </summary>
        [Column("PREORDERTOTALPRICE")]
        public decimal? PreOrderTotalPrice { get; set; }
        /// <summary>
        /// 预约订单配送标记:(1表示已配货,0表示未配货)
        /// </summary>
        [Column("PREORDERDELIVERYMARK")]
        public int? PreOrderDeliveryMark { get; set; }
        /// <summary>
        /// 预约订单需金价调整重新处理订单标记:(0表示不需调整金价,1表示需更新金价重新查价并刷新订单)
        /// </summary>
        [Column("PREORDERRECALCULATEMARK")]
        public int? PreOrderRecalculateMark { get; set; }
        /// <summary>
        /// 购买回收单编号
        /// </summary>
        [Column("PREORDERBUYGOLDNO")]
        public string PreOrderBuyGoldNo { get; set; }
        /// <summary>
        /// 购买回收单克重
        /// </summary>
        [Column("PREORDERBUYGOLDWEIGHT")]
        public decimal? PreOrderBuyGoldWeight { get; set; }
        /// <summary>
        /// 标签,用逗号隔开
        /// </summary>
        [Column("TAGS")]
        public string Tags { get; set; }
        /// <summary>
        /// 扩展字段A
        /// </summary>
        [Column("EXTENDEDPARAMETERSA")]
        public string ExtendedParametersA { get; set; }
        /// <summary>
        /// 扩展字段B
        /// </summary>
        [Column("EXTENDEDPARAMETERSB")]
        public string ExtendedParametersB { get; set; }
        /// <summary>
        /// 扩展字段C
        /// </summary>
        [Column("EXTENDEDPARAMETERSC")]
        public string ExtendedParametersC { get; set; }
        /// <summary>
        /// 是否锁定当前处理状态(用于暂时不可处理订单),用于不可处理订单场景,与processcontrol类型相同,
        /// </summary>
        [Column("LOCKMARK")]
        public int? LockMark { get; set; }
        /// <summary>
        /// 锁定时长(以分钟为单位),如果不设置该参数或当前参数设置为0时则不限时长锁定订单处理不可变动范围
        /// </summary>
        [Column("LOCKMINUTE")]
        public int? LockMinute { get; set; }
        /// <summary>
        /// 锁定时间
        /// </summary>
        [Column("LOCKDATE")]
        public DateTime? LockDate { get; set; }
        /// <summary>
        /// 解锁操作人员(操作账户名)
        /// </summary>
        [Column("LOCKUSERNAME")]
        public string LockUserName { get; set; }
        /// <summary>
        /// 锁定原因
        /// </summary>
        [Column("LOCKNOTE")]
        public string LockNote { get; set; }
        /// <summary>
        /// 有效时间
        /// </summary>
        [Column("ENABLEDDATE")]
        public DateTime? EnabledDate { get; set; }
        /// <summary>
        /// 删除时间
        /// </summary>
        [Column("DELETEDATE")]
        public DateTime? DeleteDate { get; set; }
        /// <summary>
        /// 订单确认时间
        /// </summary>
        [Column("CONFIRMDATE")]
        public DateTime? ConfirmDate { get; set; }
        /// <summary>
        /// 订单完成时间
        /// </summary>
        [Column("COMPLETEDATE")]
        public DateTime? CompleteDate { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人员名
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人员
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        /// <summary>
        /// 订单状态标记
        /// </summary>
        [Column("ORDERSTATEMARK")]
        [NotMapped]
        public string OrderStateMark { get; set; }
        /// <summary>
        /// 查客户账号
        /// </summary>
        [Column("ENCODE")]
        [NotMapped]
        public string EnCode { get; set; }
        /// <summary>
        /// 查客户姓名
        /// </summary>
        [Column("USERNAME")]
        [NotMapped]
        public string UserName { get; set; }

        /// <summary>
        /// NotMapped wins over Column here: LoginName, like EnCode, UserName and OrderStateMark, is
        /// never read from or written to the order table by the mapper, so filling it before a save
        /// persists nothing.
        /// </summary>
        [Column("LOGINNAME")]
        [NotMapped]
        public string LoginName { get; set; }

        #region  扩展操作

        /// <summary>
        /// Call once, before the first insert. Calling it again on a row that already exists
        /// replaces OrderId with a new value, so a later save no longer targets the stored row.
        /// </summary>
        public void Create()
        {
            // The key is a new Guid as a string, so every created order gets a distinct id without
            // a database round trip.
            OrderId = Guid.NewGuid().ToString();
            // Local server time, not UTC, and the same clock Modify uses, so the create and modify
            // times stay comparable with each other.
            CreateDate = DateTime.Now;
            // The current login supplies the creator. This depends on the user context that
            // LoginUserInfo.Get reads, so code that runs without a logged-in user has to be
            // checked against it before calling Create.
            var userinfo = Obmevex.Util.LoginUserInfo.Get();
            CreateUserId = userinfo.userId;
            CreateUserName = userinfo.realName;
            // New orders start valid and not deleted. Queries that filter on EnabledMark = 1 and
            // DeleteMark = 0 see the row only because of these defaults; leaving them null would
            // hide it from such filters.
            EnabledMark = 1;
            DeleteMark = 0;
        }
        /// <summary>
        /// Stamps an update on an existing row. keyValue becomes OrderId, so it must be the id of
        /// the stored order; a null or wrong key points the update at no row or at another order.
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the modify fields are set here. CreateDate, CreateUserId, CreateUserName,
            // EnabledMark and DeleteMark are left as they are, so an update that writes every
            // column should not send them as null.
            OrderId = keyValue;
            // Same local clock as CreateDate, so on an edited row ModifyDate is not earlier than
            // CreateDate unless the server clock was set back.
            ModifyDate = DateTime.Now;
            var userinfo = Obmevex.Util.LoginUserInfo.Get();
            ModifyUserId = userinfo.userId;
            ModifyUserName = userinfo.realName;
        }

        #endregion

    }
}
