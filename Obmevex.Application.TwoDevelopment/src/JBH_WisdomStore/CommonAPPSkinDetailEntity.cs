using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Row of Store_CommonAPPSkinDetail: one styled scene of a skin. SkinModel 1 means text and 2
    /// means image, and SkinValue holds the text or the image path accordingly. ParentAPPSkinName
    /// is not mapped and is filled only by the paged query's join.
    /// </summary>
    [Table("Store_CommonAPPSkinDetail")]
    public class CommonAPPSkinDetailEntity
    {
        #region 实体成员
        /// <summary>
        /// 设计明细主键
        /// </summary>
        /// <returns></returns>
        [Column("APPSKINDETAILID")]
        public string APPSkinDetailId { get; set; }
        /// <summary>
        /// 设计基类主键
        /// </summary>
        /// <returns></returns>
        [Column("APPSKINID")]
        public string APPSkinId { get; set; }
        /// <summary>
        /// 场景，独立唯一场景，按标准赋值
        /// </summary>
        /// <returns></returns>
        [Column("SCENESID")]
        public string ScenesId { get; set; }
        /// <summary>
        /// 设计模式1文字2图片
        /// </summary>
        /// <returns></returns>
        [Column("SKINMODEL")]
        public int? SkinModel { get; set; }
        /// <summary>
        /// 指定值，文字显示内容，图片存储路径
        /// </summary>
        /// <returns></returns>
        [Column("SKINVALUE")]
        public string SkinValue { get; set; }
        /// <summary>
        /// 文字字体
        /// </summary>
        /// <returns></returns>
        [Column("SKINFONT")]
        public string SkinFont { get; set; }
        /// <summary>
        /// 备用参数A
        /// </summary>
        /// <returns></returns>
        [Column("VALUEA")]
        public string ValueA { get; set; }
        /// <summary>
        /// 备用参数B
        /// </summary>
        /// <returns></returns>
        [Column("VALUEB")]
        public string ValueB { get; set; }
        /// <summary>
        /// 备用参数C
        /// </summary>
        /// <returns></returns>
        [Column("VALUEC")]
        public string ValueC { get; set; }
        /// <summary>
        /// 备用参数D
        /// </summary>
        /// <returns></returns>
        [Column("VALUED")]
        public string ValueD { get; set; }
        /// <summary>
        /// 是否有效
        /// </summary>
        /// <returns></returns>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标记
        /// </summary>
        /// <returns></returns>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        /// <returns></returns>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        /// <returns></returns>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建用户名
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改用户
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改用户名
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }

        /// <summary>
        /// 设计基类名称
        /// </summary>
        [NotMapped]
        public string ParentAPPSkinName { get; set; }
        #endregion

        #region 扩展操作

        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // A new GUID string is the key, so callers never supply one on insert.
            this.APPSkinDetailId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // New rows start enabled and not deleted; GetList only returns rows with EnabledMark
            // 1, so a row created without this would not be listed.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
        }

        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the caller, not from the entity body, so an edit always targets
            // the row named by keyValue. Only ModifyDate is stamped here; the modify user fields
            // stay as sent.
            this.APPSkinDetailId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
