/*
 * Maps one row of the Client_CustomerPlus table to a plain object with one nullable property per
 * column, each named in its Column attribute, and adds two helpers that prepare the object before
 * it is written. Create gives a new row its string key. Modify, called before an update, copies in
 * the existing key and stamps the modification time and the logged-in user. Neither helper touches
 * the database, so the matching one must run before the object is handed to an insert or update.
 */
using Obmevex.Util;
using SqlSugar;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2023-09-27 16:40
    /// 描 述：实体类
    /// </summary>
    [Table("Client_CustomerPlus")]
    public class CustomerPlusEntity 
    {
        #region 属性成员

        /// <summary>
        /// Primary key column. It is a string rather than a database-generated number, so it stays
        /// null until Create or Modify fills it.
        /// </summary>
        [Column("CUSTOMERPLUSID")]
        public string CustomerPlusId { get; set; }
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// The int? columns accept null, so code reading them must handle a missing value as well
        /// as any stored number.
        /// </summary>
        [Column("PLUSMARK")]
        public int? PlusMark { get; set; }
        [Column("PLUSTESTMARK")]
        public int? PlusTestMark { get; set; }
        [Column("PLUSPRIVILEGEMARK")]
        public int? PlusPrivilegeMark { get; set; }
        [Column("PLUSPRIVILEGEMSG")]
        public string PlusPrivilegeMsg { get; set; }
        [Column("VIPPLUSMARK")]
        public int? VipPlusMark { get; set; }
        [Column("ASSOCIATEMARK")]
        public int? AssociateMark { get; set; }
        [Column("PLUSMALLMARK")]
        public int? PlusMallMark { get; set; }
        [Column("PLUSMALLURL")]
        public string PlusMallUrl { get; set; }
        /// <summary>
        /// ExpirationDate and TransactionDate are nullable, so rows without a stored date load as
        /// null.
        /// </summary>
        [Column("EXPIRATIONDATE")]
        public DateTime? ExpirationDate { get; set; }
        [Column("TRADENO")]
        public string TradeNo { get; set; }
        [Column("TRANSACTIONID")]
        public string TransactionId { get; set; }
        [Column("TRANSACTIONDATE")]
        public DateTime? TransactionDate { get; set; }
        /// <summary>
        /// ShopGoldPrice, ShopAddFee and ShopGoodsBL are decimal?, which keeps exact decimal
        /// fractions. DistributionFee below is an int? and holds whole numbers only.
        /// </summary>
        [Column("SHOPGOLDPRICE")]
        public decimal? ShopGoldPrice { get; set; }
        [Column("SHOPADDFEE")]
        public decimal? ShopAddFee { get; set; }
        [Column("SHOPGOODSBL")]
        public decimal? ShopGoodsBL { get; set; }
        [Column("SHOPBASEPRICETOBMARK")]
        public int? ShopBasePriceToBMark { get; set; }
        [Column("SHOPBASEPRICEMARK")]
        public int? ShopBasePriceMark { get; set; }
        [Column("ORDERDEPOSITMARK")]
        public int? OrderDepositMark { get; set; }
        [Column("DISTRIBUTIONSHOPMARK")]
        public int? DistributionShopMark { get; set; }
        [Column("DISTRIBUTIONDEVEUSERMARK")]
        public int? DistributionDeveUserMark { get; set; }
        [Column("DISTRIBUTIONFEEMARK")]
        public int? DistributionFeeMark { get; set; }
        [Column("DISTRIBUTIONFEE")]
        public int? DistributionFee { get; set; }
        [Column("DISTRIBUTIONDECORATIONMARK")]
        public int? DistributionDecorationMark { get; set; }
        [Column("DISTRIBUTIONFREEEXPRESS")]
        public int? DistributionFreeExpress { get; set; }
        [Column("DISTRIBUTIONAUTOAUDITMARK")]
        public int? DistributionAutoAuditMark { get; set; }
        [Column("DISTRIBUTIONEXPRESSFEE")]
        public decimal? DistributionExpressFee { get; set; }
        [Column("PLUSMALLLOGO")]
        public string PlusMallLogo { get; set; }
        [Column("PLUSMALLSHARELOGO")]
        public string PlusMallShareLogo { get; set; }
        [Column("PLUSMALLTITLE")]
        public string PlusMallTitle { get; set; }
        [Column("PLUSMALLINTRODUCTION")]
        public string PlusMallIntroduction { get; set; }
        [Column("PLUSMALLBACKGROUND")]
        public string PlusMallBackground { get; set; }
        [Column("PLUSMALLCONTACT")]
        public string PlusMallContact { get; set; }
        [Column("PLUSMALLMOBILE")]
        public string PlusMallMobile { get; set; }
        [Column("PLUSMALLADDRESS")]
        public string PlusMallAddress { get; set; }
        [Column("PLUSMALLQRCODE")]
        public string PlusMallQRCode { get; set; }
        [Column("PLUSMOBILEMARK")]
        public int? PlusMobileMark { get; set; }
        [Column("PLUSADDRESSMARK")]
        public int? PlusAddressMark { get; set; }
        [Column("PLUSQRCODEMARK")]
        public int? PlusQRCodeMark { get; set; }
        [Column("PLUSSHOWGOLDWEIGHTMARK")]
        public int? PlusShowGoldWeightMark { get; set; }
        [Column("PLUSCERTIFICATEID")]
        public string PlusCertificateId { get; set; }
        [Column("PLUSSKIN")]
        public int? PlusSkin { get; set; }
        [Column("PLUSAPPMINIMARK")]
        public int? PlusAppMiniMark { get; set; }
        [Column("BACKMARK")]
        public int? BackMark { get; set; }
        /// <summary>
        /// The three Modify columns are filled only by Modify. Create leaves them as they were,
        /// which is null on a fresh object.
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建前调用的方法
        /// </summary>
        public void Create()
        {
            // Guid.NewGuid().ToString() uses the default D format, a 36-character hyphenated
            // string, so each new row gets a key without asking the database.
            this.CustomerPlusId = Guid.NewGuid().ToString();
        }
        /// <summary>
        /// 修改前的赋值方法
        /// </summary>
        public void Modify(string keyValue)
        {
            // The caller's key is reused so the update targets the existing row instead of
            // creating a new one.
            this.CustomerPlusId = keyValue;
            // DateTime.Now is the server's local time, not UTC.
            this.ModifyDate = DateTime.Now;
            // Modify depends on a logged-in user being available from LoginUserInfo.Get. Its
            // userId and realName are copied so the row records who changed it.
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
