using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Consumer profile row captured from a kiosk or mini-program. Create and Modify only stamp the
    /// key, the dates and the default flags; every other field is set by the caller before saving.
    /// </summary>
    [Table("Client_ConsumerMain")]
    public class ClientConsumerMainEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        /// <returns></returns>
        [Column("CONSUMERMAINID")]
        public string ConsumerMainId { get; set; }

        /// <summary>
        /// 自助机|小程序扩展Id
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERAPPEXPANDID")]
        public string CustomerAPPExpandId { get; set; }
        /// <summary>
        /// 联合Id
        /// </summary>
        /// <returns></returns>
        [Column("UNITEID")]
        public string UniteId { get; set; }
        /// <summary>
        /// 微信OPENID
        /// </summary>
        /// <returns></returns>
        [Column("OPENID")]
        public string OpenId { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        /// <returns></returns>
        [Column("NICKNAME")]
        public string NickName { get; set; }
        /// <summary>
        /// 真实姓名
        /// </summary>
        /// <returns></returns>
        [Column("REALNAME")]
        public string RealName { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        /// <returns></returns>
        [Column("SEX")]
        public string Sex { get; set; }
        /// <summary>
        /// 语言
        /// </summary>
        /// <returns></returns>
        [Column("LANGUAGE")]
        public string Language { get; set; }
        /// <summary>
        /// 市
        /// </summary>
        /// <returns></returns>
        [Column("CITY")]
        public string City { get; set; }
        /// <summary>
        /// 省份
        /// </summary>
        /// <returns></returns>
        [Column("PROVINCE")]
        public string Province { get; set; }
        /// <summary>
        /// 国家
        /// </summary>
        /// <returns></returns>
        [Column("COUNTRY")]
        public string Country { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        /// <returns></returns>
        [Column("HEADIMGURL")]
        public string HeadImgUrl { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        /// <returns></returns>
        [Column("REMARK")]
        public string Remark { get; set; }
        /// <summary>
        /// 启用标记
        /// </summary>
        /// <returns></returns>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        /// <returns></returns>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>
        /// <returns></returns>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        /// <returns></returns>
        [Column("MOBILE")]
        public string Mobile { get; set; }
        /// <summary>
        /// 消费者席位Id
        /// </summary>
        /// <returns></returns>
        [Column("CONSUMERINTID")]
        public long? ConsumerIntId { get; set; }
        /// <summary>
        /// 消费者编号
        /// </summary>
        [Column("CONSUMERCODE")]
        public string ConsumerCode { get; set; }

        /// <summary>
        /// Prepares a new row before insert. Call it exactly once per new record, because each call
        /// replaces the key with a fresh GUID.
        /// </summary>
        public void Create()
        {
            // The key is generated here rather than by the database, so the caller knows the id
            // before the insert runs.
            this.ConsumerMainId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // New profiles start enabled (1) with sort code 99, the same defaults the other
            // entities in this module use.
            this.EnabledMark = 1;
            this.SortCode = 99;
        }
        /// <summary>
        /// Prepares an existing row for update. keyValue overwrites whatever key the entity already
        /// carried, so the update always targets the row named by the caller.
        /// </summary>
        public void Modify(string keyValue)
        {
            // CreateDate is left untouched here. Whether an update keeps the stored creation time
            // depends on how the repository writes null properties.
            this.ConsumerMainId = keyValue;
            this.ModifyDate = DateTime.Now;
        }
    }
}
