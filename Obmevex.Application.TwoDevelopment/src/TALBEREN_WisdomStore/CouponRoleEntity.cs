/*
 * Maps one row of the Store_CouponRole table. A row ties an activity center id and a coupon main
 * id to targeting values: price-add ids, product category ids, consumer tags, a distribution type
 * and condition values. Create sets only a GUID key and the local creation time, since this entity
 * has no delete, enabled or sort columns. StoreCouponRoleService.SaveEntity calls Modify to stamp
 * the key before an update.
 */
using System;
using Obmevex.DataBase.Repository;
using System.ComponentModel.DataAnnotations.Schema;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{ 
    [Table("Store_CouponRole")]
    public class CouponRoleEntity 
    { 
        #region 实体成员

        [Column("COUPONROLEID")] 
        public string CouponRoleId { get; set; }


        [Column("ACTIVITYCENTERID")] 
        public string ActivityCenterId { get; set; }


        [Column("COUPONMAINID")] 
        public string CouponMainId { get; set; }


        /// <summary>
        /// PriceAddIds, ProductCategoryIds and ConsumerTags are plain strings that the shown code
        /// never splits, so their inner format is whatever the writer stored.
        /// </summary>
        [Column("PRICEADDIDS")] 
        public string PriceAddIds { get; set; }


        [Column("PRODUCTCATEGORYIDS")] 
        public string ProductCategoryIds { get; set; }


        [Column("CONSUMERTAGS")] 
        public string ConsumerTags { get; set; }


        [Column("DISTRIBUTIONTYPE")] 
        public int? DistributionType { get; set; }


        /// <summary>
        /// StoreCouponRoleService.GetPageList searches this column by substring, wrapping the
        /// filter value in % on both sides.
        /// </summary>
        [Column("CONDITIONVALUE")] 
        public string ConditionValue { get; set; }


        [Column("CONDITIONSONVALUEA")] 
        public int? ConditionSonValueA { get; set; }


        [Column("CONDITIONSONVALUEB")] 
        public int? ConditionSonValueB { get; set; }


        [Column("CREATEDATE")] 
        public DateTime? CreateDate { get; set; }


        [Column("CREATEUSERID")] 
        public string CreateUserId { get; set; }


        [Column("CREATEUSERNAME")] 
        public string CreateUserName { get; set; }


        #endregion
        
        #region 扩展操作
        /// <summary>
        ///  创建
        /// </summary>
        public void Create()
        {
            // Any key already on the entity is replaced by a new GUID.
            this.CouponRoleId = Guid.NewGuid().ToString(); 
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        ///  修改
        /// </summary>
        public void Modify(string keyValue)
        { 
            this.CouponRoleId = keyValue;
        }
        #endregion
    }
}
