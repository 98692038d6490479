/*
 * Maps one row of the Client_AccountReg table onto properties, each tied to its column by a Column
 * attribute. It adds two helpers that fill bookkeeping fields before a save.
 * ClientAccountRegService calls Create before an insert and Modify before an update, and it
 * selects these same columns by name when reading rows back.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Table and Column come from System.ComponentModel.DataAnnotations.Schema. The table and
    /// column names given in these attributes are recorded separately from the C# property names.
    /// </summary>
    [Table("Client_AccountReg")]
    public class AccountRegEntity
    {
        /// <summary>
        /// Key used by GetEntity, DeleteEntity and Modify. Create leaves it untouched, so an insert
        /// keeps whatever value the caller put here.
        /// </summary>
        [Column("ACCOUNTREGID")]
        public string AccountRegId { get; set; }
        [Column("APPID")]
        public string AppId { get; set; }
        [Column("USERLOGINNAME")]
        public string UserLoginName { get; set; }
        [Column("USERLOGINPASSWORD")]
        public string UserLoginPassword { get; set; }
        [Column("USERNAME")]
        public string UserName { get; set; }
        [Column("USERREALNAME")]
        public string UserRealName { get; set; }
        [Column("MOBILE")]
        public string Mobile { get; set; }
        [Column("MOBILEVERIFYMARK")]
        public int? MobileVerifyMark { get; set; }
        [Column("FROMCHANNELID")]
        public string FromChannelId { get; set; }
        [Column("FROMCATEGORY")]
        public string FromCategory { get; set; }
        [Column("SHOPNAME")]
        public string ShopName { get; set; }
        [Column("SHOPBRANDNAME")]
        public string ShopBrandName { get; set; }
        [Column("COMPANYNAME")]
        public string CompanyName { get; set; }
        [Column("PROVINCE")]
        public string Province { get; set; }
        [Column("CITY")]
        public string City { get; set; }
        [Column("COUNTY")]
        public string County { get; set; }
        [Column("ADDRESS")]
        public string Address { get; set; }
        [Column("PARAMETERA")]
        public string ParameterA { get; set; }
        [Column("PARAMETERB")]
        public string ParameterB { get; set; }
        [Column("PARAMETERC")]
        public string ParameterC { get; set; }
        [Column("PARAMETERD")]
        public string ParameterD { get; set; }
        [Column("PARAMETERE")]
        public string ParameterE { get; set; }
        [Column("PARAMETERF")]
        public string ParameterF { get; set; }
        [Column("PARAMETERG")]
        public string ParameterG { get; set; }
        [Column("PARAMETERH")]
        public string ParameterH { get; set; }
        [Column("PARAMETERI")]
        public string ParameterI { get; set; }
        [Column("PARAMETERJ")]
        public string ParameterJ { get; set; }
        [Column("PARAMETERK")]
        public string ParameterK { get; set; }
        [Column("PARAMETERL")]
        public string ParameterL { get; set; }
        [Column("CHECKMARK")]
        public int? CheckMark { get; set; }
        [Column("REMARK")]
        public string Remark { get; set; }
        /// <summary>
        /// Create sets this to 1. GetList filters on it, but the JSON query key it reads is spelled
        /// EnabledMark.
        /// </summary>
        [Column("ENABLEMARK")]
        public int? EnableMark { get; set; }
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        /// <summary>
        /// Prepares a new row. CreateDate gets the local time from DateTime.Now, EnableMark becomes
        /// 1 and DeleteMark 0, replacing any values the caller set. The other audit fields are left
        /// as they are.
        /// </summary>
        public void Create()
        {
            this.CreateDate = DateTime.Now;
            this.EnableMark = 1;
            this.DeleteMark = 0;
        }
        /// <summary>
        /// Prepares an update. keyValue overwrites AccountRegId, so the entity carries the key of
        /// the row being saved. ModifyDate gets the local time, and the modifier id and name are
        /// copied from the user returned by LoginUserInfo.Get().
        /// </summary>
        public void Modify(string keyValue)
        {
            this.AccountRegId = keyValue;
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
    }
}
