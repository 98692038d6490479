using System;
using System.ComponentModel.DataAnnotations.Schema;
using shortuser = Obmevex.Util.UserInfo;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：客户基础信息表
    /// </summary>
    [Table("Client_CustomerMain")]
    public class ClientCustomerMainEntity 
    {
        #region 实体成员
        /// <summary>
        /// 客户Id
        /// </summary>
        [Column("CUSTOMERID")]
        public string CustomerId { get; set; }
        /// <summary>
        /// 客户Id numeric 9
        /// </summary>
        [Column("CUSTOMERINTID")]
        public int? CustomerIntId { get; set; }

        /// <summary>
        /// 客户编码
        /// </summary>
        [Column("ENCODE")]
        public string EnCode { get; set; }
        /// <summary>
        /// 登录账号
        /// </summary>
        [Column("LOGINNAME")]
        public string LoginName { get; set; }
        /// <summary>
        /// 登录密码
        /// </summary>
        [Column("LOGINPASSWORD")]
        public string LoginPassword { get; set; }
        /// <summary>
        /// 密钥
        /// </summary>
        [Column("PASSKEY")]
        public string PassKey { get; set; }
        /// <summary>
        /// 姓名
        /// </summary>
        [Column("USERNAME")]
        public string UserName { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        [Column("NICKNAME")]
        public string Nickname { get; set; }

        /// <summary>
        /// 商户编号 nchar 14
        /// </summary>
        [Column("BRANDMANAGEID")]
        public string BrandManageId { get; set; }

        /// <summary>
        /// 商户名称 nvarchar 255
        /// </summary>
        [Column("BRANDNAME")]
        public string BrandName { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        [Column("AVATAR")]
        public string Avatar { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        [Column("SEX")]
        public int? Sex { get; set; }

        /// <summary>
        ///  生日
        /// </summary>
        [Column("BIRTHDAY")]
        public DateTime? Birthday { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        [Column("CUSTTYPEID")]
        public string CustTypeId { get; set; }
        /// <summary>
        /// 级别
        /// </summary>
        [Column("CUSTLEVELID")]
        public int? CustLevelId { get; set; }
        /// <summary>
        /// 省份
        /// </summary>
        [Column("PROVINCE")]
        public string Province { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        [Column("CITY")]
        public string City { get; set; }
        /// <summary>
        /// 区县
        /// </summary>
        [Column("COUNTY")]
        public string County { get; set; }

        /// <summary>
        /// 街道
        /// </summary>
        [Column("STREET")]
        public string Street { get; set; }

        /// <summary>
        /// 详细地址
        /// </summary>
        [Column("ADDRESS")]
        public string Address { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        [Column("CONTACT")]
        public string Contact { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        [Column("MOBILE")]
        public string Mobile { get; set; }
        /// <summary>
        /// 短信手机
        /// </summary>
        [Column("SMSMOBILE")]
        public string SMSMobile { get; set; }
        /// <summary>
        /// 电话
        /// </summary>
        [Column("TEL")]
        public string Tel { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        [Column("FAX")]
        public string Fax { get; set; }
        /// <summary>
        /// QQ
        /// </summary>
        [Column("QQ")]
        public string QQ { get; set; }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        [Column("EMAIL")]
        public string Email { get; set; }
        /// <summary>
        /// 微信ID
        /// </summary>
        [Column("WECHATID")]
        public string WechatId { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }

        /// <summary>
        /// 有效标志
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        [Column("CHECKMARK")]
        public int? CheckMark { get; set; }

        /// <summary>
        /// 虚拟客户 numeric 9
        /// </summary>
        [Column("VIRTUALMARK")]
        public int? VirtualMark { get; set; }

        /// <summary>
        /// 内容版
        /// </summary>
        [Column("PLUSMARK")]
        public int? PlusMark { get; set; }
        /// <summary>
        /// 系统商户
        /// </summary>
        [Column("SYSTEMMARK")]
        public int? SystemMark { get; set; }
        /// <summary>
        /// 是否接收短信 0接收 1 禁接收
        /// </summary>
        [Column("SMSMARK")]
        public int? SMSMark { get; set; }
        /// <summary>
        /// 实名注册
        /// </summary>
        [Column("REALUSERMARK")]
        public int? RealUserMark { get; set; }

        /// <summary>
        /// 是否接收咨询
        /// </summary>
        [Column("INFORMATIONMARK")]
        public int? InformationMark { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [Column("DESCRIPTION")]
        public string Description { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        [Column("NOTES")]
        public string Notes { get; set; }
        /// <summary>
        /// 标签
        /// </summary>
        [Column("TAGS")]
        public string Tags { get; set; }
        /// <summary>
        /// 推荐客户 nchar 14
        /// </summary>
        [Column("GRANDPARENTID")]
        public string GrandParentId { get; set; }
        /// <summary>
        /// 直接推荐客户 nchar 14
        /// </summary>
        [Column("PARENTID")]
        public string ParentId { get; set; }
        /// <summary>
        /// 上级列表
        /// </summary>
        [Column("CLASSLIST")]
        public string ClassList { get; set; }
        /// <summary>
        /// 是否显示员工
        /// </summary>
        [Column("NEWACCOUNTMARK")]
        public int? NewAccountMark { get; set; }
        /// <summary>
        /// 扩展字段
        /// </summary>
        [Column("ATTRIBUTES")]
        public string Attributes { get; set; }
        /// <summary>
        /// 跳转目的地 nchar 14
        /// </summary>
        [Column("THIRDPROMOTIONID")]
        public string ThirdPromotionId { get; set; }
        #endregion

        /// <summary>
        /// 创建时间
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        /// <summary>
        /// 创建人ID
        /// </summary>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人ID
        /// </summary>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #region 拓展字段
        //客户分类

        [Column("ClientCategory")]
        public string ClientCategory { get; set; }

        /// <summary>
        /// 业务员
        /// </summary>
        [Column("SalesmanUserId")]
        public string SalesmanUserId { get; set; }
        /// <summary>
        /// 签约金额
        /// </summary>
        [Column("PaymentType")]
        public int? PaymentType { get; set; }

        /// <summary>
        /// Stored as a whole number, so fractional amounts cannot be held in this column.
        /// </summary>
        [Column("PaymentAmount")]
        public int? PaymentAmount { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        [Column("StartDate")]
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        [Column("ExpirationDate")]
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        ///ContractMark
        /// </summary>
        [Column("ContractMark")]
        public int? ContractMark { get; set; }
        /// <summary>
        /// 签约时间
        /// </summary>
        [Column("ContractDate")]
        public DateTime? ContractDate { get; set; }


        /// <summary>
        ///是否切换V2  ShopGoldPriceV2SetMark
        /// </summary>
        [Column("SHOPGOLDPRICEV2SETMARK")]
        public int? ShopGoldPriceV2SetMark { get; set; }

        /// <summary>
        /// V2版本,切换选择了哪一个 ShopGoldPriceV2SetId
        /// </summary>
        [Column("SHOPGOLDPRICEV2SETID")]
        public string ShopGoldPriceV2SetId { get; set; }
        #endregion
      

       
        #region 扩展字段
        /// <summary>
        /// 推荐码绑定,直接通过电话号码绑定父级code
        /// </summary>
        [NotMapped]
        public string parentEnCode { get; set; }
        /// <summary>
        /// Not mapped to a column; the caller fills it, typically from the user named by
        /// SalesmanUserId, and it is empty after a plain load.
        /// </summary>
        [NotMapped]
        public string SalesmanUserName { get; set; }

        /// <summary>
        /// Not mapped; filled alongside parentEnCode for display and never persisted on insert or
        /// update.
        /// </summary>
        [NotMapped]
        public string ParentEnCodeName { get; set; }
        /// <summary>
        /// 训练站
        /// </summary>
        [NotMapped]
        public int? PlusTestMark { get; set; }
        /// <summary>
        /// 训练站到期时间
        /// </summary>
        [NotMapped]
        public DateTime? PlusExpirationDate { get; set; }

       



        #endregion
        #region 扩展操作
        /// <summary>
        /// 赋值
        /// </summary>
        public void Create()
        {
            // A fresh GUID string is assigned on every call, so calling Create on a loaded record
            // gives it a new identity and it would be inserted as a different customer.
            this.CustomerId = Guid.NewGuid().ToString();
            // Local server time, not UTC; ModifyDate uses the same clock so the two can be
            // compared directly.
            this.CreateDate = DateTime.Now;
            // Requires a logged-in user context; the stamp fields below come from whatever
            // LoginUserInfo.Get returns for the current request.
            shortuser userEntity = LoginUserInfo.Get();
            this.CreateUserId = userEntity.userId;
            this.CreateUserName = userEntity.realName;
            // New records start enabled, not deleted, with the default sort position 99; any
            // values set before Create are overwritten.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            // Records with an explicit lower SortCode sort ahead of the default 99 when ordered
            // ascending.
            this.SortCode = 99;
        }
        /// <summary>
        /// 赋值
        /// </summary>
        public void Modify(string keyValue)
        {
            // The key passed in replaces any CustomerId already on the object, so the update
            // targets keyValue regardless of what the instance held.
            this.CustomerId = keyValue;
            // Only the modify stamp is set here; CreateDate, CreateUserId and CreateUserName are
            // left untouched so the update must not overwrite them with nulls.
            this.ModifyDate = DateTime.Now;
            shortuser userEntity = LoginUserInfo.Get();
            this.ModifyUserId = userEntity.userId;
            this.ModifyUserName = userEntity.realName;
        }
        #endregion

       
    }
}
