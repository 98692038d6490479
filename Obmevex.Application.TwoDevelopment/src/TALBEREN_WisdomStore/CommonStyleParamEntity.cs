/*
 * Maps one row of the Store_CommonStyleParam table, with one property per column through the
 * Column attributes. Create prepares a new row before it is inserted: it sets a fresh GUID key,
 * the current local time, the creator taken from the logged-in user, and the enabled and deleted
 * marks. Modify only sets the key, so that an update targets an existing row.
 * StoreCommonStyleParamService.SaveEntity calls one or the other, depending on whether a key was
 * supplied.
 */
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_CommonStyleParam")]
    public class CommonStyleParamEntity
    {
        [Column("PARAMID")]
        public string ParamId { get; set; }
        [Column("PARAMNAME")]
        public string ParamName { get; set; }
        [Column("DATACATEGORY")]
        public int? DataCategory { get; set; }
        [Column("PARAMKEY")]
        public string ParamKey { get; set; }
        [Column("PARAMTYPE")]
        public string ParamType { get; set; }
        [Column("PARAMVALUES")]
        public string ParamValues { get; set; }
        [Column("PARAMDEFAULT")]
        public string ParamDefault { get; set; }
        [Column("NOTE")]
        public string Note { get; set; }
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        [Column("PARAMICON")]
        public string ParamIcon { get; set; }

        /// <summary>
        /// Must run before Insert, because it fills the key and audit fields. Calling it on an
        /// entity meant for update would replace the key with a new GUID.
        /// </summary>
        public void Create()
        {
            this.ParamId = Guid.NewGuid().ToString();
            this.CreateDate = System.DateTime.Now;

            // Needs a logged-in user. Its userId and realName are copied onto the entity as the
            // creator.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New rows start enabled (1) and not deleted (0). ParamIcon and the other fields keep
            // whatever the caller set.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
        }

        /// <summary>
        /// Sets only the key. CreateDate, the creator fields and the marks stay as the caller
        /// supplied them.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ParamId = keyValue;

        }
    }
}
