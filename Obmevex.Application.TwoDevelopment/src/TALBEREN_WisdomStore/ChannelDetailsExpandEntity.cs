using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能：门店端多条数据扩展接口实体层
    /// 日期：2023/2/24
    /// </summary>
    [Table("Store_ChannelDetailsExpand")]
    public class ChannelDetailsExpandEntity
    {
        #region // 用户自定义 开始区 //

        #endregion

        #region // 删除以下代码修改来源 开始区 //

        /// <summary>
        ///  ChannelDetailsExpandId Get 和 Set 
        /// </summary>
        [Column("CHANNELDETAILSEXPANDID")]
        public string ChannelDetailsExpandId { get; set; }

        /// <summary>
        ///  ActiveDataId Get 和 Set 
        /// </summary>
        [Column("ACTIVEDATAID")]
        public string ActiveDataId { get; set; }

        /// <summary>
        ///  ChannelDetailId Get 和 Set 
        /// </summary>
        [Column("CHANNELDETAILID")]
        public string ChannelDetailId { get; set; }

        /// <summary>
        ///  ParamId Get 和 Set 
        /// </summary>
        [Column("PARAMID")]
        public string ParamId { get; set; }

        /// <summary>
        ///  ParamKey Get 和 Set 
        /// </summary>
        [Column("PARAMKEY")]
        public string ParamKey { get; set; }

        /// <summary>
        ///  ParamValue Get 和 Set 
        /// </summary>
        [Column("PARAMVALUE")]
        public string ParamValue { get; set; }

        /// <summary>
        ///  CreateDate Get 和 Set 
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // CreateDate is the only timestamp this entity has, set on creation.
            this.ChannelDetailsExpandId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // No modify date exists on this entity, so updating only sets the key.
            this.ChannelDetailsExpandId = keyValue;
        }

        #endregion
    }
}
