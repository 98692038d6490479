/*
 * Bundles the records saved together as one coupon activity: a coupon header, an activity-center
 * record, a coupon-role record and a list of coupon-config rows, handed whole to
 * SaveActiveMainModel.
 */
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ActiveMainModel
    {
        /// <summary>
        /// 券主信息表
        /// </summary>
        public CouponMainEntity CouponMainEntity { get; set; }

        /// <summary>
        /// 活动中心表
        /// </summary>
        public ActivityCenterEntity ActivityCenterEntity { get; set; }

        /// <summary>
        /// 优惠券角色表
        /// </summary>
        public CouponRoleEntity CouponRoleEntity { get; set; }

        /// <summary>
        /// 折扣券优惠券明细（商品明细中会配置有对应的优惠券业务关联键）
        /// </summary>
        public List<CouponConfigEntity> CouponConfigs { get; set; }
    }
}
