/*
 * Maps one row of the Store_ActivityCenter table. Each row links an activity to a coupon main id
 * and a customer, with start and end dates, status flags and creator details. Before
 * StoreActivityCenterService.SaveEntity writes an entity, it calls either Create or Modify on it.
 * Create prepares a new row with a fresh GUID key, the local creation time, DeleteMark 0 and
 * SortCode 99. Modify only stamps the given key, so the update targets that existing row.
 */
using System;
using Obmevex.DataBase.Repository;
using System.ComponentModel.DataAnnotations.Schema;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{ 
    [Table("Store_ActivityCenter")]
    public class ActivityCenterEntity 
    { 
        #region 实体成员

        [Column("ACTIVITYCENTERID")] 
        public string ActivityCenterId { get; set; }


        [Column("COUPONMAINID")] 
        public string CouponMainId { get; set; }


        [Column("ACTIVENAME")] 
        public string ActiveName { get; set; }


        [Column("CUSTOMERID")] 
        public string CustomerId { get; set; }


        [Column("ACTIVITYSTARTDATE")] 
        public DateTime? ActivityStartDate { get; set; }


        [Column("ACTIVITYENDDATE")] 
        public DateTime? ActivityEndDate { get; set; }


        [Column("LASTSTATE")] 
        public int? LastState { get; set; }


        [Column("ACTIVESTATUS")] 
        public int? ActiveStatus { get; set; }


        [Column("REMARK")] 
        public string Remark { get; set; }


        [Column("DELETEMARK")] 
        public int? DeleteMark { get; set; }


        [Column("ENABLEDMARK")] 
        public int? EnabledMark { get; set; }


        [Column("SORTCODE")] 
        public int? SortCode { get; set; }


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
            // The key is a GUID string, so a new record never needs a database-generated id; any
            // id the caller set beforehand is overwritten here.
            this.ActivityCenterId = Guid.NewGuid().ToString(); 
            this.CreateDate = DateTime.Now;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        ///  修改
        /// </summary>
        public void Modify(string keyValue)
        { 
            // Only the key is set; every other property keeps whatever the caller put in it before
            // the update.
            this.ActivityCenterId = keyValue;
        }
        #endregion
    }
}
