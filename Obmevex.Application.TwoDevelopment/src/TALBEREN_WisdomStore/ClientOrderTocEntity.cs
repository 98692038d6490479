namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    using Obmevex.Util;
    using System;
    using System.ComponentModel.DataAnnotations.Schema;

    /// <summary>
    /// 描 述：客户订单实体
    /// </summary>
    [Table("Store_ClientOrderToc")]
    public class ClientOrderTocEntity
    {
        #region 实体成员
        /// <summary>
    	/// 订单ID
    	/// </summary>
		[Column("ORDERID")]
        public string OrderId { get; set; }
		/// <summary>
    	/// 订单编码
    	/// </summary>
		[Column("ORDERNO")]
        public string OrderNo { get; set; }
		/// <summary>
		/// 分拣单号
		/// </summary>
		[Column("PDRADEVIORDERNO")]
		public string PdradeViorderNo { get; set; }
		/// <summary>
		/// 会员ID（0：非会员）
		/// </summary>
		[Column("CUSTOMERID")]
        public string CustomerId { get; set; }
		/// <summary>
		/// 父会员ID
		/// </summary>
		[Column("PARENTCUSTOMERID")]
        public string ParentCustomerId { get; set; }
		/// <summary>
		/// 会员门店ID
		/// </summary>
		[Column("CUSTOMEREMPLOYEEID")]
        public string CustomerEmployeeId { get; set; }
		/// <summary>
		/// 父会员门店ID
		/// </summary>
		[Column("PARENTCUSTOMEREMPLOYEEID")]
        public string ParentCustomerEmployeeId { get; set; }
        /// <summary>
        /// 预约两开平台（平台ID）
        /// </summary>
        [Column("UNIQUEID")]
        public string UniqueId { get; set; }
        /// <summary>
        /// 订单种类（1-买黄金，2-卖黄金，3-购物商城，4-预选门店）
        /// </summary>
        [Column("ORDERCATEGORY")]
        public int? OrderCategory { get; set; }
        /// <summary>
        /// 订单来源(1 现场预约, 2微信小程序, 3微店 4 商城下单,5 有赞 6 微商城 7 会员卡服务 8 天猫 9 京东 10 微信小程序 11 员工解卡)
        /// </summary>
        [Column("ORDERFROM")]
        public string OrderFrom { get; set; }
        /// <summary>
        /// 直营门店编码
        /// </summary>
        [Column("BUSINESSID")]
        public string BusinessId { get; set; }
		/// <summary>
		/// 收货方式（1-上门自取，2-门店自取，3-物流中心邮寄，4-物流中心自提）
		/// </summary>
		[Column("ACCEPTTYPE")]
        public int? AcceptType { get; set; }
		/// <summary>
		/// 收货人姓名（预约不在此录入）
		/// </summary>
		[Column("ACCEPTNAME")]
        public string AcceptName { get; set; }
		/// <summary>
		/// 收货人地址省
		/// </summary>
		[Column("ACCEPTPROVINCE")]
        public string AcceptProvince { get; set; }
		/// <summary>
		/// 收货人地址市
		/// </summary>
		[Column("ACCEPTCITY")]
        public string AcceptCity { get; set; }
		/// <summary>
		/// 收货人地址县
		/// </summary>
		[Column("ACCEPTCOUNTY")]
        public string AcceptCounty { get; set; }
        /// <summary>
        /// 收货人地址镇
        /// </summary>
        [Column("ACCEPTSTREET")]
        public string AcceptStreet { get; set; }
		/// <summary>
		/// 收货人地址（预约不在此录入）
		/// </summary>
		[Column("ACCEPTADDRESS")]
        public string AcceptAddress { get; set; }
		/// <summary>
		/// 收货人电话（预约不在此录入，预约在预约备注中）
		/// </summary>
		[Column("ACCEPTMOBILE")]
        public string AcceptMobile { get; set; }
        /// <summary>
        /// 买家留言
        /// </summary>
        [Column("DESCRIPTION")]
        public string Description { get; set; }
        /// <summary>
        /// 订单备注(普通订单时默认门店备注，预约订单默认预约备注)
        /// </summary>
        [Column("ORDERMESSAGE")]
        public string OrderMessage { get; set; }
		/// <summary>
		/// 客户刻字
		/// </summary>
		[Column("LETTERING")]
        public string Lettering { get; set; }
		/// <summary>
		/// 证书附加语
		/// </summary>
		[Column("CERTIFICATE")]
        public string Certificate { get; set; }
		/// <summary>
		/// 金典标记
		/// </summary>
		[Column("GOLDTAG")]
        public string GoldTag { get; set; }
		/// <summary>
		/// 订单优选标识
		/// </summary>
		[Column("HOTMARK")]
        public string HotMark { get; set; }
		/// <summary>
		/// 订单状态为（预约时默认为同订单状态，编辑订单时默认为已完成 6 及以下的订单默认为暂无单 0 7 及以上默认订单实际状态）（1 预约中，2 预约成功，3 已退单，4 预约失败, 5 待付定金，6 待付尾款，7 待配货 8 待取货 9 待发货 10 已配货 11 已发货 12 已取货 13 已收货，14 已退货 15 已评价 16 已完成 20 有赎客延期 21 完成延期取货）
		/// </summary>
		[Column("ORDERSTATE")]
        public int? OrderState { get; set; }
		/// <summary>
		/// 删除标记
		/// </summary>
		[Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 启用状态
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
		/// <summary>
		/// 评论状态（0未评论 1已评论）
		/// </summary>
		[Column("COMMENTSTATE")]
        public int? CommentState { get; set; }
		/// <summary>
		/// 评论星级
		/// </summary>
		[Column("COMMENTSTAR")]
        public int? CommentStar { get; set; }
		/// <summary>
		/// 评论日期
		/// </summary>
		[Column("COMMENTDATE")]
        public DateTime? CommentDate { get; set; }
		/// <summary>
		/// 付款状态
		/// </summary>
		[Column("PAYMENTSTATE")]
        public int? PaymentState { get; set; }
		/// <summary>
		/// 付款方式
		/// </summary>
		[Column("PAYMENTMODE")]
        public string PaymentMode { get; set; }
		/// <summary>
		/// 支付单号
		/// </summary>
		[Column("PAYMENTNO")]
        public string PaymentNo { get; set; }
		/// <summary>
		/// 支付时间
		/// </summary>
		[Column("PAYMENTDATE")]
        public DateTime? PaymentDate { get; set; }
		/// <summary>
		/// 配货状态
		/// </summary>
		[Column("DISTRIBUTIONSTATE")]
        public int? DistributionState { get; set; }
		/// <summary>
		/// 配货时间
		/// </summary>
		[Column("DISTRIBUTIONDATE")]
        public DateTime? DistributionDate { get; set; }
		/// <summary>
		/// 发货状态
		/// </summary>
		[Column("EXPRESSSTATE")]
        public int? ExpressState { get; set; }
		/// <summary>
		/// 物流公司名称
		/// </summary>
		[Column("EXPRESSNAME")]
        public string ExpressName { get; set; }
		/// <summary>
		/// 物流单号
		/// </summary>
		[Column("EXPRESSNO")]
        public string ExpressNo { get; set; }
		/// <summary>
		/// 发货时间
		/// </summary>
		[Column("EXPRESSDATE")]
        public DateTime? ExpressDate { get; set; }
		/// <summary>
		/// 金价
		/// </summary>
		[Column("GOLDPRICE")]
        public decimal? GoldPrice { get; set; }
        /// <summary>
        /// PLUS金价
        /// </summary>
        [Column("PLUSGOLDPRICE")]
        public decimal? PLUSGoldPrice { get; set; }
        /// <summary>
        /// 门店工费附加
        /// </summary>
        [Column("SHOPGOLDPRICE")]
        public decimal? ShopGoldPrice { get; set; }
        /// <summary>
        /// 销售附加费
        /// </summary>
        [Column("SHOPADDFEE")]
        public decimal? ShopAddFee { get; set; }
		/// <summary>
		/// 总金条重量（含起版费重）
		/// </summary>
		[Column("TOTALGOLDWEIGHT")]
        public decimal? TotalGoldWeight { get; set; }
		/// <summary>
		/// 总数量
		/// </summary>
		[Column("TOTALQUANTITY")]
        public int? TotalQuantity { get; set; }
		/// <summary>
		/// 总成交价（总工费加积存金+产品价格）
		/// </summary>
		[Column("TOTALGOODSPRICE")]
        public decimal? TotalGoodsPrice { get; set; }
		/// <summary>
		/// 折扣后金额
		/// </summary>
		[Column("TOTALDISCOUNTEDPRICE")]
        public decimal? TotalDiscountedPrice { get; set; }
		/// <summary>
		/// 合计优惠金额(券优惠金额，支付方式优惠，不含满减)
		/// </summary>
		[Column("TOTALCOUPONPRICE")]
        public decimal? TotalCouponPrice { get; set; }
        /// <summary>
        /// 总成本价（订单中产品集合价格总和）
        /// </summary>
        [Column("TOTALCOSTPRICE")]
        public decimal? TotalCostPrice { get; set; }
        /// <summary>
        /// 总售价（订单中产品集合价格总和）
        /// </summary>
        [Column("TOTALSELLPRICE")]
        public decimal? TotalSellPrice { get; set; }
		/// <summary>
		/// 启用时间
		/// </summary>
		[Column("ENABLEDDATE")]
        public DateTime? EnabledDate { get; set; }
		/// <summary>
		/// 删除时间
		/// </summary>
		[Column("DELETEDATE")]
        public DateTime? DeleteDate { get; set; }
		/// <summary>
		/// 确认时间
		/// </summary>
		[Column("CONFIRMDATE")]
        public DateTime? ConfirmDate { get; set; }
		/// <summary>
		/// 完成时间
		/// </summary>
		[Column("COMPLETEDATE")]
        public DateTime? CompleteDate { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建调用
        /// </summary>
        public void Create()
        {
            // A new GUID string becomes the order key on every call, so calling Create on an
            // entity that already exists gives it a different OrderId.
            this.OrderId = Guid.NewGuid().ToString();
            // Local server time is used here, not UTC, and the same applies to ModifyDate, so both
            // audit timestamps share the server's clock and time zone.
            this.CreateDate = DateTime.Now;
            // Needs a logged-in user in the current context; the userId and realName read below
            // come from that session.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // A new order starts enabled (1) and not deleted (0); any values set on these two
            // fields before Create are overwritten.
            this.EnabledMark = 1;
            // Create never touches ModifyDate or the modify user fields, so a new record carries
            // only creation audit data.
            this.DeleteMark = 0;
        }
        /// <summary>
        /// 编辑调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the caller rather than being generated, so it must be the
            // existing OrderId of the record being edited.
            this.OrderId = keyValue;
            // Only the modify audit fields are set here; CreateDate and the create user fields are
            // left as they are, and so are EnabledMark and DeleteMark.
            this.ModifyDate = DateTime.Now;
            // The same logged-in user lookup as in Create; the record is stamped with whoever is
            // editing it now.
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion

        #region 创建修改信息
        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人姓名
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        /// <summary>
        /// 修改人
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人姓名
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion
    }
}
