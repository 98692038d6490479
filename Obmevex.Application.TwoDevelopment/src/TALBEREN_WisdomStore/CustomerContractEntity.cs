using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Customer contract row. It holds both parties' details, the fee breakdown, payment
    /// confirmation and the usual audit fields. LoginName and ClientCategory are query-only and are
    /// never written to the table.
    /// </summary>
    [Table("Client_CustomerContract")]
    public class CustomerContractEntity
    {
        #region 属性 
        /// <summary>
        /// 合同ID
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACTID")]
        public string ContractId { get; set; }
        /// <summary>
        /// 品牌授权 1,启用 2,不启用
        /// </summary>
        /// <returns></returns>
        [Column("BRANDMARK")]
        public int? BrandMark { get; set; }
        /// <summary>
        /// 客户Id
        /// </summary>
        /// <returns></returns>
        [Column("CLIENTID")]
        public string ClientId { get; set; }
        /// <summary>
        /// 合同编号
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACTNO")]
        public string ContractNo { get; set; }
        /// <summary>
        /// 合同名称一
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACTNAMEA")]
        public string ContractNameA { get; set; }
        /// <summary>
        /// 合同名称二
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACTNAMEB")]
        public string ContractNameB { get; set; }
        /// <summary>
        /// 合同名称三
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACTNAMEC")]
        public string ContractNameC { get; set; }
        /// <summary>
        /// 起始时间
        /// </summary>
        /// <returns></returns>
        [Column("STARTDATE")]
        public DateTime? StartDate { get; set; }
        /// <summary>
        /// 到期时间
        /// </summary>
        /// <returns></returns>
        [Column("EXPIRATIONDATE")]
        public DateTime? ExpirationDate { get; set; }
        /// <summary>
        /// 平台使用费
        /// </summary>
        /// <returns></returns>
        [Column("PLATFORMUSEFEE")]
        public decimal? PlatformUseFee { get; set; }
        /// <summary>
        /// 保证金
        /// </summary>
        /// <returns></returns>
        [Column("MARGINFEE")]
        public decimal? MarginFee { get; set; }
        /// <summary>
        /// 设计费
        /// </summary>
        /// <returns></returns>
        [Column("DESIGNFEE")]
        public decimal? DesignFee { get; set; }
        /// <summary>
        /// 其他费用
        /// </summary>
        /// <returns></returns>
        [Column("OTHERFEE")]
        public decimal? OtherFee { get; set; }
        /// <summary>
        /// 合同总金额
        /// </summary>
        /// <returns></returns>
        [Column("TOTALAMOUNT")]
        public decimal? TotalAmount { get; set; }
        /// <summary>
        /// 附加条款
        /// </summary>
        /// <returns></returns>
        [Column("ADDNOTE")]
        public string AddNote { get; set; }
        /// <summary>
        /// 客户名称
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERNAME")]
        public string CustomerName { get; set; }
        /// <summary>
        /// 客户职位
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERJOB")]
        public string CustomerJob { get; set; }
        /// <summary>
        /// 客户身份证号
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERCODENO")]
        public string CustomerCodeNo { get; set; }
        /// <summary>
        /// 客户联系电话
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERPHONE")]
        public string CustomerPhone { get; set; }
        /// <summary>
        /// 客户联系人
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERCONTACT")]
        public string CustomerContact { get; set; }
        /// <summary>
        /// 客户联系人地址
        /// </summary>
        /// <returns></returns>
        [Column("CUSTOMERADDRESS")]
        public string CustomerAddress { get; set; }
        /// <summary>
        /// 开展人ID
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSID")]
        public string BusinessId { get; set; }
        /// <summary>
        /// 开展人名称
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSNAME")]
        public string BusinessName { get; set; }
        /// <summary>
        /// 开展人职位
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSJOB")]
        public string BusinessJob { get; set; }
        /// <summary>
        /// 开展人身份证号
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSCODENO")]
        public string BusinessCodeNo { get; set; }
        /// <summary>
        /// 开展人联系电话
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSPHONE")]
        public string BusinessPhone { get; set; }
        /// <summary>
        /// 开展人联系人
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSCONTACT")]
        public string BusinessContact { get; set; }
        /// <summary>
        /// 开展人地址
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSADDRESS")]
        public string BusinessAddress { get; set; }
        /// <summary>
        /// 合同自动生成pdf文件
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACTFILEURL")]
        public string ContractFileUrl { get; set; }
        /// <summary>
        /// 合同客户上传生成pdf文件地址
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACTFILEADDURL")]
        public string ContractFileAddUrl { get; set; }
        /// <summary>
        /// 收取已经金额
        /// </summary>
        /// <returns></returns>
        [Column("RealAmount")]
        public decimal? RealAmount { get; set; }
        /// <summary>
        /// 收费时间
        /// </summary>
        /// <returns></returns>
        [Column("PayDate")]
        public DateTime? PayDate { get; set; }
        /// <summary>
        /// 付款备注信息
        /// </summary>
        /// <returns></returns>
        [Column("PayMsg")]
        public string PayMsg { get; set; }
        /// <summary>
        /// 已签字 1,已签字   2,为签字
        /// </summary>
        /// <returns></returns>
        [Column("CHECKMARK")]
        public int? CheckMark { get; set; }
        /// <summary>
        /// 提交备注信息
        /// </summary>
        /// <returns></returns>
        [Column("CHECKNOTE")]
        public string CheckNote { get; set; }
        /// <summary>
        /// 确认人Id
        /// </summary>
        /// <returns></returns>
        [Column("CHECKUSERID")]
        public string CheckUserId { get; set; }
        /// <summary>
        /// 确认人
        /// </summary>
        /// <returns></returns>
        [Column("CHECKUSERNAME")]
        public string CheckUserName { get; set; }
        /// <summary>
        /// 启用标记
        /// </summary>
        /// <returns></returns>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        /// <summary>
        /// DeleteMark is a soft-delete flag. Create sets it to 0.
        /// </summary>
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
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
        /// 创建人Id
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        /// <returns></returns>
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// 修改时间
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        /// <summary>
        /// 修改人Id
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        /// <summary>
        /// 修改人
        /// </summary>
        /// <returns></returns>
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        /// <returns></returns>
        [Column("PaymentType")]
        public int? PaymentType { get; set; }

        /// <summary>
        /// 手机号获取Client_CustomerMain-LoginName查询列表用
        /// </summary>
        [NotMapped]
        public string LoginName { get; set; }

        /// <summary>
        /// 机主类型 
        /// </summary>
        [NotMapped]
        public int? ClientCategory { get; set; }
        #endregion
        #region 扩展操作
        /// <summary>
        /// 新增调用
        /// </summary>
        public void Create()
        {
            // The contract id is a client-generated GUID, so the caller knows it before the insert
            // runs.
            this.ContractId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // Requires a logged-in user. The creator id and name are copied from the current
            // session user.
            UserInfo user = LoginUserInfo.Get();
            this.CreateUserId = user.userId;
            this.CreateUserName = user.realName;
            // A new contract starts enabled and not deleted, with sort code 99. Check and payment
            // fields are left null until confirmation.
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// 修改调用
        /// </summary>
        public void Modify(string keyValue)
        {
            // The given keyValue overrides any ContractId on the entity, so the update always
            // targets the caller's row.
            this.ContractId = keyValue;
            this.ModifyDate = DateTime.Now;
            // The modifier is taken from the current session user. A contract can only be modified
            // inside a logged-in request.
            UserInfo user = LoginUserInfo.Get();
            this.ModifyUserId = user.userId;
            this.ModifyUserName = user.realName;
        }
        #endregion
    }
}
