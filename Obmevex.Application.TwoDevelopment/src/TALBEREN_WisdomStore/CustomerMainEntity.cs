using Obmevex.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    [Table("Store_CustomerMain")]
    public class CustomerMainEntity
    {
        #region 实体成员
        /// <summary>
        /// 门店客户ID
        /// </summary>
        /// <returns></returns>
        [Column("STORECUSTOMERID")]
        public string StoreCustomerId { get; set; }
        /// <summary>
        /// 客户ID
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 编码
        /// </summary>
        /// <returns></returns>
        [Column("ENCODE")]
        public string EnCode { get; set; }
        /// <summary>
        /// 登录账户
        /// </summary>
        /// <returns></returns>
        [Column("LOGINNAME")]
        public string LoginName { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        /// <returns></returns>
        [Column("LOGINPASSWORD")]
        public string LoginPassword { get; set; }
        /// <summary>
        /// 密钥
        /// </summary>
        /// <returns></returns>
        [Column("PASSKEY")]
        public string PassKey { get; set; }
        /// <summary>
        /// 微信ID
        /// </summary>
        /// <returns></returns>
        [Column("WECHATID")]
        public string WechatId { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        /// <returns></returns>
        [Column("USERNAME")]
        public string UserName { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        /// <returns></returns>
        [Column("NICKNAME")]
        public string Nickname { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        /// <returns></returns>
        [Column("AVATAR")]
        public string Avatar { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        /// <returns></returns>
        [Column("SEX")]
        public int? Sex { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        /// <returns></returns>
        [Column("BIRTHDAY")]
        public DateTime? Birthday { get; set; }
        /// <summary>
        /// 客户类型
        /// </summary>
        /// <returns></returns>
        [Column("CUSTTYPEID")]
        public string CustTypeId { get; set; }
        /// <summary>
        /// 客户等级
        /// </summary>
        /// <returns></returns>
        [Column("CUSTLEVELID")]
        public int? CustLevelId { get; set; }
        /// <summary>
        /// 省
        /// </summary>
        /// <returns></returns>
        [Column("PROVINCE")]
        public string Province { get; set; }
        /// <summary>
        /// 市
        /// </summary>
        /// <returns></returns>
        [Column("CITY")]
        public string City { get; set; }
        /// <summary>
        /// 县
        /// </summary>
        /// <returns></returns>
        [Column("COUNTY")]
        public string County { get; set; }
        /// <summary>
        /// 街道
        /// </summary>
        /// <returns></returns>
        [Column("STREET")]
        public string Street { get; set; }
        /// <summary>
        /// 街道地址
        /// </summary>
        /// <returns></returns>
        [Column("ADDRESS")]
        public string Address { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        /// <returns></returns>
        [Column("CONTACT")]
        public string Contact { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        /// <returns></returns>
        [Column("MOBILE")]
        public string Mobile { get; set; }
        /// <summary>
        /// 短信手机
        /// </summary>
        /// <returns></returns>
        [Column("SMSMOBILE")]
        public string SMSMobile { get; set; }
        /// <summary>
        /// 固定电话
        /// </summary>
        /// <returns></returns>
        [Column("TEL")]
        public string Tel { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        /// <returns></returns>
        [Column("FAX")]
        public string Fax { get; set; }
        /// <summary>
        /// Q Q
        /// </summary>
        /// <returns></returns>
        [Column("QQ")]
        public string QQ { get; set; }
        /// <summary>
        /// 邮箱
        /// </summary>
        /// <returns></returns>
        [Column("EMAIL")]
        public string Email { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        /// <returns></returns>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 删除标签
        /// </summary>
        /// <returns></returns>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 有效
        /// </summary>
        /// <returns></returns>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        [Column("CHECKMARK")]
        public int? CheckMark { get; set; }
        /// <summary>
        /// 内置
        /// </summary>
        /// <returns></returns>
        [Column("SYSTEMMARK")]
        public int? SystemMark { get; set; }
        /// <summary>
        /// 短信标签
        /// </summary>
        /// <returns></returns>
        [Column("SMSMARK")]
        public int? SMSMark { get; set; }
        /// <summary>
        /// 认证标签
        /// </summary>
        /// <returns></returns>
        [Column("REALUSERMARK")]
        public int? RealUserMark { get; set; }
        /// <summary>
        /// 资讯标签
        /// </summary>
        /// <returns></returns>
        [Column("INFORMATIONMARK")]
        public int? InformationMark { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        /// <returns></returns>
        [Column("DESCRIPTION")]
        public string Description { get; set; }
        /// <summary>
        /// 辈份父ID
        /// </summary>
        /// <returns></returns>
        [Column("GRANDPARENTID")]
        public string GrandParentId { get; set; }
        /// <summary>
        /// 父ID
        /// </summary>
        /// <returns></returns>
        [Column("PARENTID")]
        public string ParentId { get; set; }
        /// <summary>
        /// 树结构
        /// </summary>
        /// <returns></returns>
        [Column("CLASSLIST")]
        public string ClassList { get; set; }
        /// <summary>
        /// 属性
        /// </summary>
        /// <returns></returns>
        [Column("ATTRIBUTES")]
        public string Attributes { get; set; }
        /// <summary>
        /// 创建日期
        /// </summary>
        /// <returns></returns>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建用户主键
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建者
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
        /// 修改用户主键
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改者
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        /// <returns></returns>
        [Column("BRANDNAME")]
        public string BrandName { get; set; }
        /// <summary>
        /// 公司描述
        /// </summary>
        /// <returns></returns>
        [Column("BRANDADNOTE")]
        public string BrandADNote { get; set; }
        /// <summary>
        /// 管理密码
        /// </summary>
        /// <returns></returns>
        [Column("MANAPASSWORD")]
        public string ManaPassword { get; set; }
        /// <summary>
        /// 收款图
        /// </summary>
        /// <returns></returns>
        [Column("QRCodePay")]
        public string QRCodePay { get; set; }
        /// <summary>
        /// 顾客图
        /// </summary>
        /// <returns></returns>
        [Column("QRCodeKF")]
        public string QRCodeKF { get; set; }

        #region 扩展属性
        /// <summary>
        /// 客户名称
        /// </summary>
        /// <returns></returns>
        [NotMapped]
        public string CustomerName { get; set; }
        /// <summary>
        /// 省名称
        /// </summary>
        /// <returns></returns>
        [NotMapped]
        public string ProvinceName { get; set; }
        /// <summary>
        /// 市名称
        /// </summary>
        /// <returns></returns>
        [NotMapped]
        public string CityName { get; set; }
        /// <summary>
        /// 区镇名称
        /// </summary>
        /// <returns></returns>
        [NotMapped]
        public string CountyName { get; set; }
        #endregion
        #endregion

        #region 扩展操作
        /// <summary>
        /// 新建调用
        /// </summary>
        public void Create()
        {
            this.StoreCustomerId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 编辑调用
        /// </summary>
        /// <param name="keyValue"></param> 
        public void Modify(string keyValue)
        {
            this.StoreCustomerId = keyValue;
            this.ModifyDate = DateTime.Now;
            UserInfo userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }
}
