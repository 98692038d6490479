/*
 * Maps one row of the Store_SpecialStyleDetails table onto properties through Table and Column
 * attributes, and fills its key and audit fields before it is written. Create prepares a new row:
 * it sets a fresh key, the creation time, the current login user, the enabled and delete marks,
 * and a default sort code. Modify prepares an update: it sets the key to the caller's value and
 * stamps the modify time and user. The services in this folder call Create just before Insert and
 * Modify just before Update, so these columns are set in code rather than by the caller.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Every column is a string, a nullable int or a nullable DateTime, so a row read back may
    /// leave any property null.
    /// </summary>
    [Table("Store_SpecialStyleDetails")]
    public class SpecialStyleDetailsEntity
    {
        #region 实体成员

        /// <summary>
		/// STYLEDETAILSID
		/// </summary>		
		[Column("STYLEDETAILSID")]
        public string StyleDetailsId { get; set; }
        /// <summary>
        /// STYLEMAINID
        /// </summary>		
        [Column("STYLEMAINID")]
        public string StyleMainId { get; set; }
        /// <summary>
        /// DATACATEGORY
        /// </summary>		
        [Column("DATACATEGORY")]
        public int? DataCategory { get; set; }
        /// <summary>
        /// DATANAME
        /// </summary>		
        [Column("DATANAME")]
        public string DataName { get; set; }
        /// <summary>
        /// DATAVALUE
        /// </summary>		
        [Column("DATAVALUE")]
        public string DataValue { get; set; }
        /// <summary>
        /// FOREGROUNDIMAGE
        /// </summary>		
        [Column("FOREGROUNDIMAGE")]
        public string ForegroundImage { get; set; }
        /// <summary>
        /// BACKGROUNDIMAGE
        /// </summary>		
        [Column("BACKGROUNDIMAGE")]
        public string BackgroundImage { get; set; }
        /// <summary>
        /// FOREGROUNDCOLOR
        /// </summary>		
        [Column("FOREGROUNDCOLOR")]
        public string ForegroundColor { get; set; }
        /// <summary>
        /// BACKGROUNDCOLOR
        /// </summary>		
        [Column("BACKGROUNDCOLOR")]
        public string BackgroundColor { get; set; }
        /// <summary>
        /// FONTSIZE
        /// </summary>		
        [Column("FONTSIZE")]
        public int? FontSize { get; set; }
        /// <summary>
        /// FONTCOLOR
        /// </summary>		
        [Column("FONTCOLOR")]
        public string FontColor { get; set; }
        /// <summary>
        /// NOTE
        /// </summary>		
        [Column("NOTE")]
        public string Note { get; set; }
        /// <summary>
        /// ENABLEDMARK
        /// </summary>		
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// DELETEMARK
        /// </summary>		
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// SORTCODE
        /// </summary>		
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// CREATEDATE
        /// </summary>		
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// CREATEUSERID
        /// </summary>		
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// CREATEUSERNAME
        /// </summary>		
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// MODIFYDATE
        /// </summary>		
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// MODIFYUSERID
        /// </summary>		
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// MODIFYUSERNAME
        /// </summary>		
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion
        #region 扩展操作
        /// <summary>
        /// 新建、插入调用
        /// </summary>
        public void Create()
        {
            // A new Guid string becomes the key, so any StyleDetailsId the caller set is
            // overwritten on insert.
            this.StyleDetailsId = Guid.NewGuid().ToString();
            // DateTime.Now is the local time of the server running this code.
            this.CreateDate = DateTime.Now;
            // The creator's id and display name both come from the LoginUserInfo.Get result, so
            // Create depends on a current login user.
            UserInfo userInfo = LoginUserInfo.Get();            
            this.CreateUserId = userInfo.userId;            
            this.CreateUserName = userInfo.realName;
            // New rows always start enabled (1) and not deleted (0), whatever the caller put in
            // these two fields.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // A caller-supplied SortCode is kept, and only one that IsEmpty reports as empty is
            // replaced; for example an unset SortCode becomes 99.
            if (this.SortCode.IsEmpty())
            {
                this.SortCode = 99;
            }
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The row updated is the one named by keyValue, not by any StyleDetailsId already on
            // the entity. The Create* fields are left as the caller supplied them.
            this.StyleDetailsId = keyValue;
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();            
            this.ModifyUserId = userInfo.userId;            
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
