/*
 * Flat result row for the service's paged link query. Each property matches one column alias in
 * that SELECT, and the prefix shows the source: Link_ comes from the link row, Cus_ from the
 * customer joined on CustomerId, Con_ from the consumer joined on ConsumerId, and OrgCus_ from the
 * customer joined on OriginalId. Every property is a string or a nullable DateTime, so the null
 * columns produced by the left joins have somewhere to land. Adding a column to that query needs a
 * property with the same alias here, or the value is dropped.
 */
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CustomerClerkConsumerModel
    {
        #region link
        public string Link_CustomerClerkConsumerLinkId { get; set; }
        public string Link_CustomerId { get; set; }
        public string Link_CustomerClerkId { get; set; }
        public string Link_ConsumerId { get; set; }
        public string Link_OriginalId { get; set; }
        public DateTime? Link_CreateDate { get; set; }
        public string Link_CreateUserId { get; set; }
        public string Link_CreateUserName { get; set; }
        public DateTime? Link_ModifyDate { get; set; }
        public string Link_ModifyUserId { get; set; }
        public string Link_ModifyUserName { get; set; }
        #endregion


        #region 导购代理顾客表
        /// <summary>
        /// These Cus_ fields mirror the OrgCus_ block field for field, because both come from
        /// Client_CustomerMain through different join keys.
        /// </summary>
        public string Cus_CustomerIntId { get; set; }
        public string Cus_EnCode { get; set; }
        public string Cus_LoginName { get; set; }
        public string Cus_UserName { get; set; }
        public string Cus_Nickname { get; set; }
        public string Cus_BrandName { get; set; }
        public string Cus_Province { get; set; }
        public string Cus_City { get; set; }
        public string Cus_County { get; set; }
        public string Cus_Street { get; set; }
        public string Cus_Address { get; set; }
        public string Cus_Contact { get; set; }
        public string Cus_Mobile { get; set; }
        public string Cus_SMSMobile { get; set; }
        public string Cus_Tel { get; set; }
        public string Cus_Fax { get; set; }
        public string Cus_QQ { get; set; }
        public string Cus_Email { get; set; }
        #endregion

        #region 顾客
        /// <summary>
        /// Con_ fields are read from Client_ConsumerMain through the link's ConsumerId.
        /// </summary>
        public string Con_UniteId { get; set; }
        public string Con_OpenId { get; set; }
        public string Con_NickName { get; set; }
        public string Con_City { get; set; }//  所在城市
        public string Con_Province { get; set; }//   所在省份
        public string Con_EnabledMark { get; set; }//  有效标志
        /// <summary>
        /// Unlike the Link_ dates, the consumer's dates and EnabledMark are typed as string, so
        /// callers receive them without DateTime or numeric typing.
        /// </summary>
        public string Con_CreateDate { get; set; }//  创建日期
        public string Con_ModifyDate { get; set; }//  修改日期
        public string Con_Mobile { get; set; }//  手机号码
        public string Con_RealName { get; set; }//  真实姓名

        #endregion

        #region 顾客隶属代理
        /// <summary>
        /// The OrgCus_ fields are filled only when the link's OriginalId matches a customer row;
        /// otherwise they stay null.
        /// </summary>
        public string OrgCus_CustomerIntId { get; set; }
        public string OrgCus_EnCode { get; set; }
        public string OrgCus_LoginName { get; set; }
        public string OrgCus_UserName { get; set; }
        public string OrgCus_Nickname { get; set; }
        public string OrgCus_BrandName { get; set; }
        public string OrgCus_Province { get; set; }
        public string OrgCus_City { get; set; }
        public string OrgCus_County { get; set; }
        public string OrgCus_Street { get; set; }
        public string OrgCus_Address { get; set; }
        public string OrgCus_Contact { get; set; }
        public string OrgCus_Mobile { get; set; }
        public string OrgCus_SMSMobile { get; set; }
        public string OrgCus_Tel { get; set; }
        public string OrgCus_Fax { get; set; }
        public string OrgCus_QQ { get; set; }
        public string OrgCus_Email { get; set; }
        #endregion
    }
}
