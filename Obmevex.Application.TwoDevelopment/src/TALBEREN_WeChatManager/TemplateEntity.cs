using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WeChatManager
{
    /// <summary>
    /// 有关小程序模板库的接口
    /// </summary>
    public class TemplateEntity
    {
        #region 实体成员
        /// <summary>
        /// 模板Id
        /// </summary>
        [Column("TEMPLATEID")]
        public string TemplateId { get; set; }
        /// <summary>
        /// 草稿ID
        /// </summary>
        [Column("DRAFTID")]
        public string DraftId { get; set; }
        /// <summary>
        /// 模板版本号，开发者自定义字段
        /// </summary>
        [Column("USERVERSION")]
        public string UserVersion { get; set; }
        /// <summary>
        /// 模板描述，开发者自定义字段
        /// </summary>
        [Column("USERDESC")]
        public string UserDesc { get; set; }
        /// <summary>
        /// 1:企业 2: 个人 3:非微信认证
        /// </summary>
        [Column("TEMPLATETYPE")]
        public int? TemplateType { get; set; }
        /// <summary>
        /// 来源小程序 appid
        /// </summary>
        [Column("SOURCEMINIPROGRAMAPPID")]
        public string SourceMiniprogramAppid { get; set; }
        /// <summary>
        /// 发布模板的小程序版本
        /// </summary>
        [Column("AOURCEMINIPROGRAM")]
        public string AourceMiniprogram { get; set; }
        /// <summary>
        /// 从草稿添加模板时小来指定的类目信息
        /// </summary>
        [Column("CATEGORYLISTJSON")]
        public string CategoryListJson { get; set; }
        /// <summary>
        /// 1通过搜索场景值 2不通过
        /// </summary>
        [Column("AUDITSCENE")]
        public int? AuditScene { get; set; }
        /// <summary>
        /// (0 审核失败，1 审核成功)
        /// </summary>
        [Column("AUDITSTATUS")]
        public int? AuditStatus { get; set; }
        /// <summary>
        /// 审核未通过的原因说明
        /// </summary>
        [Column("REASON")]
        public string Reason { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改日期
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }

        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建调用
        /// </summary>
        public void Create()
        {
            // Create always generates a new TemplateId, overwriting any set value. DeleteMark 0
            // marks the row as not deleted.
            this.TemplateId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            this.DeleteMark = 0;

        }
        /// <summary>
        /// 编辑修改
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void Modify(string keyValue)
        {
            // Modify keeps the caller's key and stamps only ModifyDate. CreateDate and DeleteMark
            // are left as they are.
            this.TemplateId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
        #endregion
    }
}
