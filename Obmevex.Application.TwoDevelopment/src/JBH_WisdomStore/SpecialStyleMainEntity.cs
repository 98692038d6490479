/*
 * Maps one row of Store_SpecialStyleMain: a display style with a cover, doorway and interior style
 * codes, colours, font settings and several flags. StoreSpecialStyleMainService.SaveEntity calls
 * Create for a new row and Modify for an existing one, just before handing the entity to the
 * repository. Create gives a fresh GUID key, the creation time and user, enabled and not-deleted
 * flags, and a sort code of 99 when none is set. Modify fixes the key to the given value and
 * stamps the modification time and user. The same columns are listed in the service's fieldSql, so
 * a new property must be added there too for its queries to read it.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Obmevex.Util;
using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Binds the class to Store_SpecialStyleMain. Every property's Column attribute names its
    /// column explicitly, and those names must match the ones spelled out in the service's column
    /// list.
    /// </summary>
    [Table("Store_SpecialStyleMain")]
    public class SpecialStyleMainEntity
    {
        /// <summary>
        /// 主键
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("STYLEMAINID")]
        public string StyleMainId { get; set; }
        /// <summary>
        /// 样式名称
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("STYLENAME")]
        public string StyleName { get; set; }
        /// <summary>
        /// nickname
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("NICKNAME")]
        public string NickName { get; set; }
        /// <summary>
        /// 风格封面图
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("COVERPICTURE")]
        public string CoverPicture { get; set; }
        /// <summary>
        /// 门头风格编码
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DOORWAYSTYLECODE")]
        public string DoorwayStyleCode { get; set; }
        /// <summary>
        /// 门头风格名称
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DOORWAYSTYLENAME")]
        public string DoorwayStyleName { get; set; }
        /// <summary>
        /// 门内风格编码
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("INTERNALSTYLECODE")]
        public string InternalStyleCode { get; set; }
        /// <summary>
        /// 门内风格名称
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("INTERNALSTYLENAME")]
        public string InternalStyleName { get; set; }
        /// <summary>
        /// 标题背景图
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("BACKGROUNDIMAGE")]
        public string BackgroundImage { get; set; }
        /// <summary>
        /// 文字背景色
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("FOREGROUNDCOLOR")]
        public string ForegroundColor { get; set; }
        /// <summary>
        /// 容器背景色
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("BACKGROUNDCOLOR")]
        public string BackgroundColor { get; set; }
        /// <summary>
        /// 文字大小
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("FONTSIZE")]
        public int? FontSize { get; set; }
        /// <summary>
        /// 文字颜色
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("FONTCOLOR")]
        public string FontColor { get; set; }
        /// <summary>
        /// 存在广告数据标志
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("BANNERMARK")]
        public int? BannerMark { get; set; }
        /// <summary>
        /// 连动标志
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DOORWAYDATAMARK")]
        public int? DoorwayDataMark { get; set; }
        /// <summary>
        /// 连动数据数量
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DOORWAYDATANUMS")]
        public int? DoorwayDataNums { get; set; }
        /// <summary>
        /// 启用标志
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 删除标志
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人名
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人名
        /// </summary>		
        [System.ComponentModel.DataAnnotations.Schema.Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }

        /// <summary>
        /// 预处理添加
        /// </summary>
        public void Create()
        {
            // Any key already on the entity is discarded in favour of a new GUID string, so Create
            // must not be used on an existing row.
            this.StyleMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // LoginUserInfo.Get supplies the current user, and the creator id and name are both
            // copied from that same object.
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            // New styles start enabled (1), which GetStyleList in the service requires before it
            // will return them, and not deleted (0).
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // The sort code is set to 99 only when the IsEmpty extension reports it empty. An
            // explicit value such as 5 survives the insert.
            if (this.SortCode.IsEmpty())
            {
                this.SortCode = 99;
            }
        }
        /// <summary>
        /// 预处理修改
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key comes from the argument, so a key inside the posted entity cannot redirect
            // the update to another row.
            this.StyleMainId = keyValue;
            // Create fields are left as the caller sent them; only the modification fields are
            // stamped here.
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
    }
}
