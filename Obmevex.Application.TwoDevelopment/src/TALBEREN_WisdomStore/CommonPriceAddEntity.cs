using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：加价比例设置
    /// </summary>
    [Table("Store_CommonPriceAdd")]
    public class CommonPriceAddEntity
    {
        #region 实体成员
        /// <summary>
        /// 主键
        /// </summary>
        [Column("PRICEADDID")]
        public string PriceAddId { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        [Column("PRICEADDENCODE")]
        public string PriceAddEnCode { get; set; }
        /// <summary>
        /// 分类CATRGORYID
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }
        /// <summary>
        /// 条件匹配ID
        /// </summary>
        [Column("CONDITIONID")]
        public string ConditionId { get; set; }
        /// <summary>
        /// 加价比例设置名称
        /// </summary>
        [Column("PRICEADDNAME")]
        public string PriceAddName { get; set; }
        /// <summary>
        /// 简称
        /// </summary>
        [Column("NICKNAME")]
        public string NickName { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("NOTE")]
        public string Note { get; set; }
        /// <summary>
        /// 是否使用批次值(1使用Batch2避免与加工费产生冲突）
        /// </summary>
        [Column("BATCHMARK")]
        public int? BatchMark { get; set; }
        /// <summary>
        /// 是否应用于金价
        /// </summary>
        [Column("GOLDPRICEMARK")]
        public int? GoldPriceMark { get; set; }
        /// <summary>
        /// 是否基础工费加价
        /// </summary>
        [Column("BASEFEEMARK")]
        public int? BaseFeeMark { get; set; }
        /// <summary>
        /// 1 导购 2 批次号 3 金价
        /// </summary>
        [Column("DEFAULTMODEL")]
        public int? DefaultModel { get; set; }
        /// <summary>
        /// 分类 1 珠宝 2 老铺 3 金镶玉 4 配 5 摆件
        /// </summary>
        [Column("DEFAULTCATEOGRY")]
        public int? DefaultCateogry { get; set; }
        /// <summary>
        /// 加价比例值
        /// </summary>
        [Column("AddPriceValue")]
        public decimal? AddPriceValue { get; set; }
        /// <summary>
        /// 金价值应用于：最低值，最高值，平均值
        /// </summary>
        [Column("GoldPriceCategory")]
        public int? GoldPriceCategory { get; set; }
        /// <summary>
        /// 规则计算A,计算结果只会取区间数据A
        /// </summary>
        [Column("GoldPriceUnitA")]
        public decimal? GoldPriceUnitA { get; set; }
        /// <summary>
        /// 规则计算B,计算结果只会取区间数据B
        /// </summary>
        [Column("GoldPriceUnitB")]
        public decimal? GoldPriceUnitB { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        [Column("ENABLEMARK")]
        public int? EnableMark { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建日期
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
        /// 修改日期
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
        /// <summary>
        /// 工费统一模式：0不统一 1指定工费值，2工费比例值，3叠加
        /// </summary>
        [Column("WORKFEECATEGORY")]
        public int WorkFeeCategory { get; set; }
        /// <summary>
        /// 工费加价比例
        /// </summary>
        [Column("ADDWORKFEEVALUE")]
        public decimal? AddWorkFeeValue { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A fresh GUID each time, so calling Create twice on one instance gives the row a
            // different key.
            this.PriceAddId = System.Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            var userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New rows start enabled and not deleted, with SortCode 99.
            this.EnableMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }

        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            this.PriceAddId = keyValue;
            this.ModifyDate = DateTime.Now;
            var userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
