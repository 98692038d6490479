using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能：买料总承接分类实体
    /// 日期：2023/2/24
    /// </summary>
    public class ProductBuyCategorysEntity
    {
        #region // 用户自定义 开始区 //
        #endregion

        #region // 删除以下代码修改来源 开始区 //
        /// <summary>
        ///  BuyCategoryId Get 和 Set 
        /// </summary>
        [Column("BUYCATEGORYID")]
        public string BuyCategoryId { get; set; }

        /// <summary>
        ///  CategoryId Get 和 Set 
        /// </summary>
        [Column("CATEGORYID")]
        public int? CategoryId { get; set; }

        /// <summary>
        ///  BuyCategoryName Get 和 Set 
        /// </summary>
        [Column("BUYCATEGORYNAME")]
        public string BuyCategoryName { get; set; }

        /// <summary>
        ///  CoverImage Get 和 Set 
        /// </summary>
        [Column("COVERIMAGE")]
        public string CoverImage { get; set; }

        /// <summary>
        ///  HomeMark Get 和 Set 
        /// </summary>
        [Column("HOMEMARK")]
        public int? HomeMark { get; set; }

        /// <summary>
        ///  TocHomeMark Get 和 Set 
        /// </summary>
        [Column("TOCHOMEMARK")]
        public int? TocHomeMark { get; set; }

        /// <summary>
        ///  Note Get 和 Set 
        /// </summary>
        [Column("NOTE")]
        public string Note { get; set; }

        /// <summary>
        ///  DeleteMark Get 和 Set 
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }

        /// <summary>
        ///  SortCode Get 和 Set 
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }

        /// <summary>
        ///  CreateDate Get 和 Set 
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }

        /// <summary>
        ///  ModifyDate Get 和 Set 
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new category gets a GUID key, delete mark 0 and sort code 99; a caller wanting a
            // different order must set SortCode after Create().
            this.BuyCategoryId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // Only the key and ModifyDate are set; CreateDate is left as the caller supplied it.
            this.BuyCategoryId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
