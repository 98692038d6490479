using Obmevex.Util;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_V1
{
    /// <summary>
    /// 描 述：供应商
    /// </summary>
    [Table("di_supplier")]
    public class supplierEntity 
    {
        #region 实体成员
        /// <summary>
        /// 供应商ID
        /// </summary>
        /// <returns></returns>
        [DatabaseGenerated(DatabaseGeneratedOption.Identity),Column("ID")]
        public int? id { get; set; }
        /// <summary>
        /// 供应商名称
        /// </summary>
        /// <returns></returns>
        [Column("TITLE")]
        public string title { get; set; }
        /// <summary>
        /// 供应商登录名(手机号)
        /// </summary>
        /// <returns></returns>
        [Column("USERNAME")]
        public string userName { get; set; }
        /// <summary>
        /// 企业全称
        /// </summary>
        /// <returns></returns>
        [Column("COMPANY")]
        public string company { get; set; }
        /// <summary>
        /// 固定电话
        /// </summary>
        /// <returns></returns>
        [Column("PHONE")]
        public string phone { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        /// <returns></returns>
        [Column("MOBILE")]
        public string mobile { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        /// <returns></returns>
        [Column("FAX")]
        public string fax { get; set; }
        /// <summary>
        /// 省份
        /// </summary>
        /// <returns></returns>
        [Column("PROVINCE")]
        public string province { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        /// <returns></returns>
        [Column("CITY")]
        public string city { get; set; }
        /// <summary>
        /// 区县
        /// </summary>
        /// <returns></returns>
        [Column("COUNTIES")]
        public string counties { get; set; }
        /// <summary>
        /// 详细地址
        /// </summary>
        /// <returns></returns>
        [Column("ADDRESS")]
        public string address { get; set; }
        /// <summary>
        /// 经营范围
        /// </summary>
        /// <returns></returns>
        [Column("BRAND")]
        public string brand { get; set; }
        /// <summary>
        /// 公司Logo
        /// </summary>
        /// <returns></returns>
        [Column("LOGO")]
        public string logo { get; set; }
        /// <summary>
        /// 公司简介
        /// </summary>
        /// <returns></returns>
        [Column("CONTENT")]
        public string content { get; set; }
        /// <summary>
        /// 供应商类型
        /// </summary>
        /// <returns></returns>
        [Column("SUPOPTIONS")]
        public string supOptions { get; set; }
        /// <summary>
        /// 加盟时间
        /// </summary>
        /// <returns></returns>
        [Column("ADDDATE")]
        public DateTime? adddate { get; set; }
        /// <summary>
        /// 登录密码(MD5加密)
        /// </summary>
        /// <returns></returns>
        [Column("PASSWORD")]
        public string password { get; set; }
        /// <summary>
        /// 32位随机加密字符串
        /// </summary>
        /// <returns></returns>
        [Column("SALT")]
        public string salt { get; set; }
        /// <summary>
        /// QQ
        /// </summary>
        /// <returns></returns>
        [Column("QQ")]
        public string qq { get; set; }
        /// <summary>
        /// 邮箱地址
        /// </summary>
        /// <returns></returns>
        [Column("EMAIL")]
        public string email { get; set; }
        /// <summary>
        /// 联系人
        /// </summary>
        /// <returns></returns>
        [Column("NICK_NAME")]
        public string nick_name { get; set; }
        /// <summary>
        /// 用户姓别
        /// </summary>
        /// <returns></returns>
        [Column("SEX")]
        public string sex { get; set; }
        /// <summary>
        /// 安全登录问题
        /// </summary>
        /// <returns></returns>
        [Column("SAFE_QUESTION")]
        public string safe_question { get; set; }
        /// <summary>
        /// 安全登录问题答案
        /// </summary>
        /// <returns></returns>
        [Column("SAFE_ANSWER")]
        public string safe_answer { get; set; }
        /// <summary>
        /// 供应商可用余额
        /// </summary>
        /// <returns></returns>
        [Column("AMOUNT")]
        public decimal? amount { get; set; }
        /// <summary>
        /// 用户积分
        /// </summary>
        /// <returns></returns>
        [Column("POINT")]
        public int? point { get; set; }
        /// <summary>
        /// 用户经验值
        /// </summary>
        /// <returns></returns>
        [Column("EXP")]
        public int? exp { get; set; }
        /// <summary>
        /// 账户状态
        /// </summary>
        /// <returns></returns>
        [Column("STATUS")]
        public int? status { get; set; }
        /// <summary>
        /// 注册IP
        /// </summary>
        /// <returns></returns>
        [Column("REG_IP")]
        public string reg_ip { get; set; }
        /// <summary>
        /// 用户组ID
        /// </summary>
        /// <returns></returns>
        [Column("GROUP_ID")]
        public int? group_id { get; set; }
        /// <summary>
        /// 父级经销商ID
        /// </summary>
        /// <returns></returns>
        [Column("PARENT_ID")]
        public int? parent_id { get; set; }
        /// <summary>
        /// 供应商接单类型,为0可以接受所有类型,其它用逗号替换
        /// </summary>
        /// <returns></returns>
        [Column("ACTION_TYPE")]
        public string action_type { get; set; }
        /// <summary>
        /// 供应商排序ID,0为置顶
        /// </summary>
        /// <returns></returns>
        [Column("SORT_ID")]
        public int? sort_id { get; set; }
        /// <summary>
        /// 最后登录时间
        /// </summary>
        /// <returns></returns>
        [Column("LAST_TIME")]
        public DateTime? last_time { get; set; }
        /// <summary>
        /// 最后登录终端机器码
        /// </summary>
        /// <returns></returns>
        [Column("LAST_MACHINE")]
        public string last_machine { get; set; }
        /// <summary>
        /// 折扣率
        /// </summary>
        /// <returns></returns>
        [Column("RING_RATE")]
        public decimal? ring_rate { get; set; }
        /// <summary>
        /// 裸钻折扣
        /// </summary>
        /// <returns></returns>
        [Column("DIAMOND_RATE")]
        public string diamond_rate { get; set; }
        /// <summary>
        /// 接收短信手机(以逗号隔开的多个手机号码字符串)
        /// </summary>
        /// <returns></returns>
        [Column("SMSMOBILE")]
        public string smsmobile { get; set; }
        /// <summary>
        /// 个性化网址
        /// </summary>
        /// <returns></returns>
        [Column("WEBFILE")]
        public string webfile { get; set; }
        /// <summary>
        /// 代购商会员ID
        /// </summary>
        /// <returns></returns>
        [Column("USER_ID")]
        public int? user_id { get; set; }
        /// <summary>
        /// 店铺唯一标识码
        /// </summary>
        /// <returns></returns>
        [Column("CODE")]
        public string code { get; set; }
        /// <summary>
        /// 发货地址
        /// </summary>
        /// <returns></returns>
        [Column("ADDRESS_SH")]
        public string address_sh { get; set; }
        /// <summary>
        /// 头像
        /// </summary>
        /// <returns></returns>
        [Column("AVATAR")]
        public string avatar { get; set; }
        /// <summary>
        /// 供应商启动图
        /// </summary>
        /// <returns></returns>
        [Column("STARTIMG")]
        public string startImg { get; set; }
        /// <summary>
        /// 第三方账户，存储openid或MD5码 以 |分开
        /// </summary>
        /// <returns></returns>
        [Column("OPEN_ID")]
        public string open_id { get; set; }
        /// <summary>
        /// 唯wen号
        /// </summary>
        /// <returns></returns>
        [Column("OPEN_ONLYID")]
        public string open_onlyid { get; set; }
        /// <summary>
        /// 角色ID
        /// </summary>
        /// <returns></returns>
        [Column("ROLE_ID")]
        public int? role_id { get; set; }
        /// <summary>
        /// 用户角色:1超级管理员;2销售管理员;3财务管理员;4销售员工;5财务员工;
        /// </summary>
        /// <returns></returns>
        [Column("ROLE_TYPE")]
        public int? role_type { get; set; }
        /// <summary>
        /// INTERNAL_ID
        /// </summary>
        /// <returns></returns>
        [Column("INTERNAL_ID")]
        public int? internal_id { get; set; }
        /// <summary>
        /// 手机背景图片
        /// </summary>
        /// <returns></returns>
        [Column("PHONE_BACKGROUND")]
        public string phone_background { get; set; }
        /// <summary>
        /// 微信名称
        /// </summary>
        /// <returns></returns>
        [Column("WECHAT_NAME")]
        public string wechat_name { get; set; }
        /// <summary>
        /// 微信二维码图片地址
        /// </summary>
        /// <returns></returns>
        [Column("WECHAT_CODE")]
        public string wechat_code { get; set; }
        /// <summary>
        /// 推荐人
        /// </summary>
        /// <returns></returns>
        [Column("REFERRER")]
        public string referrer { get; set; }
        /// <summary>
        /// 供应商现货折扣率
        /// </summary>
        /// <returns></returns>
        [Column("SPOT_RATE")]
        public decimal? spot_rate { get; set; }
        /// <summary>
        /// IPHONE终端号
        /// </summary>
        /// <returns></returns>
        [Column("IPHONE_MACHINE")]
        public string iphone_machine { get; set; }
        /// <summary>
        /// 安卓终端号
        /// </summary>
        /// <returns></returns>
        [Column("ANDROID_MACHINE")]
        public string android_machine { get; set; }
        /// <summary>
        /// 营业面积
        /// </summary>
        /// <returns></returns>
        [Column("YYMJ")]
        public int? yymj { get; set; }
        /// <summary>
        /// 起售时间
        /// </summary>
        /// <returns></returns>
        [Column("QSSJ")]
        public DateTime? qssj { get; set; }
        /// <summary>
        /// 员工人数
        /// </summary>
        /// <returns></returns>
        [Column("YGRS")]
        public int? ygrs { get; set; }
        /// <summary>
        /// 有无柜台及有无烤涂设备
        /// </summary>
        /// <returns></returns>
        [Column("JYYS")]
        public string jyys { get; set; }
        /// <summary>
        /// 现有柜台
        /// </summary>
        /// <returns></returns>
        [Column("JYLS")]
        public string jyls { get; set; }
        /// <summary>
        /// 销售品牌渠道
        /// </summary>
        /// <returns></returns>
        [Column("JYHPPL")]
        public string jyhppl { get; set; }
        /// <summary>
        /// 是否有烤涂设备
        /// </summary>
        /// <returns></returns>
        [Column("BHYQ")]
        public string bhyq { get; set; }
        /// <summary>
        /// 销售产品情况
        /// </summary>
        /// <returns></returns>
        [Column("CHYQ")]
        public string chyq { get; set; }
        /// <summary>
        /// 其他 - 说明
        /// </summary>
        /// <returns></returns>
        [Column("RYLXXX")]
        public string rylxxx { get; set; }
        /// <summary>
        /// 五级制;0--五级;1--批发市场摆摊;2--二批;3--经销商;4--分销商;5--总代理;
        /// </summary>
        /// <returns></returns>
        [Column("LEVEL")]
        public int? level { get; set; }
        /// <summary>
        /// 审核人
        /// </summary>
        /// <returns></returns>
        [Column("CHECK_ID")]
        public int? check_id { get; set; }
        /// <summary>
        /// 审核时间
        /// </summary>
        /// <returns></returns>
        [Column("REVIEW_TIME")]
        public DateTime? review_time { get; set; }
        /// <summary>
        /// ipad应用是否激活 0－未激活 1－已激活
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_IPAD")]
        public byte? activate_ipad { get; set; }
        /// <summary>
        /// ipad应用激活时间
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_IPAD_TIME")]
        public DateTime? activate_ipad_time { get; set; }
        /// <summary>
        /// 手机应用是否激活 0－未激活 1－已激活 允许反复更改
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_IPHONE")]
        public byte? activate_iphone { get; set; }
        /// <summary>
        /// 手机应用激活时间
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_IPHONE_TIME")]
        public DateTime? activate_iphone_time { get; set; }
        /// <summary>
        /// 微信应用是否激活 0－未激活 1－已激活 允许反复更改
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_WX")]
        public byte? activate_wx { get; set; }
        /// <summary>
        /// 微信应用激活时间
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_WX_TIME")]
        public DateTime? activate_wx_time { get; set; }
        /// <summary>
        /// 网站应用是否激活 0－未激活 1－已激活 允许反复更改
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_WEB")]
        public byte? activate_web { get; set; }
        /// <summary>
        /// 网站应用激活时间
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_WEB_TIME")]
        public DateTime? activate_web_time { get; set; }
        /// <summary>
        /// 客户端应用是否激活 0－未激活 1－已激活 允许反复更改
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_CLIENT")]
        public byte? activate_client { get; set; }
        /// <summary>
        /// 客户端应用激活时间
        /// </summary>
        /// <returns></returns>
        [Column("ACTIVATE_CLIENT_TIME")]
        public DateTime? activate_client_time { get; set; }
        /// <summary>
        /// 账期账户可用余额（用于卖个等级控制下单权限）
        /// </summary>
        /// <returns></returns>
        [Column("ACCOUNT_PAY")]
        public decimal? account_pay { get; set; }
        /// <summary>
        /// 供应商主营品牌
        /// </summary>
        /// <returns></returns>
        [Column("BRAND_ID")]
        public int? brand_id { get; set; }
        /// <summary>
        /// 名片照
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESS_CARD")]
        public string business_card { get; set; }
        /// <summary>
        /// 门架照
        /// </summary>
        /// <returns></returns>
        [Column("SKIN")]
        public byte? skin { get; set; }
        /// <summary>
        /// 分部门店数量
        /// </summary>
        /// <returns></returns>
        [Column("SHOP_NUMS")]
        public int? shop_nums { get; set; }
        /// <summary>
        /// 营业执照
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESS_LICENSE")]
        public string business_license { get; set; }
        /// <summary>
        /// 1商家  2其他  3厂家 
        /// </summary>
        /// <returns></returns>
        [Column("USER_TYPE")]
        public byte? user_type { get; set; }
        /// <summary>
        /// 合同开始时间
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACT_DATE")]
        public DateTime? contract_date { get; set; }
        /// <summary>
        /// 合同年限
        /// </summary>
        /// <returns></returns>
        [Column("CONTRACT_YEARS")]
        public int? contract_years { get; set; }
        /// <summary>
        /// 是否测试商家  0为正式   1测试
        /// </summary>
        /// <returns></returns>
        [Column("TESTMARK")]
        public byte? testMark { get; set; }
        /// <summary>
        /// 是否接受裸钻
        /// </summary>
        /// <returns></returns>
        [Column("DIAMONDWHERE")]
        public string diamondWhere { get; set; }
        /// <summary>
        /// 是否开通PLUS会员
        /// </summary>
        /// <returns></returns>
        [Column("PLUSMARK")]
        public int? plusMark { get; set; }
        /// <summary>
        /// 开通PLUS会员时间
        /// </summary>
        /// <returns></returns>
        [Column("PLUSDATE")]
        public DateTime? plusDate { get; set; }
        /// <summary>
        /// PLUS过期时间
        /// </summary>
        /// <returns></returns>
        [Column("PLUSEXPIRYDATE")]
        public DateTime? plusExpiryDate { get; set; }
        /// <summary>
        /// plus交易单号
        /// </summary>
        /// <returns></returns>
        [Column("PLUSTRADENO")]
        public string plusTradeNo { get; set; }
        /// <summary>
        /// Plus查看权限
        /// </summary>
        /// <returns></returns>
        [Column("PLUSOPENALLGOODSMARK")]
        public int? plusOpenAllGoodsMark { get; set; }
        /// <summary>
        /// 裸钻支持包含加点
        /// </summary>
        /// <returns></returns>
        [Column("DIAMONDADDRATE")]
        public decimal? diamondAddRate { get; set; }
        /// <summary>
        /// 是否买保证金的商家
        /// </summary>
        /// <returns></returns>
        [Column("COSTMARK")]
        public int? CostMark { get; set; }
        /// <summary>
        /// 是否提交了营业执照
        /// </summary>
        /// <returns></returns>
        [Column("BUSINESSLICENSEMARK")]
        public int? BusinessLicenseMark { get; set; }
        /// <summary>
        /// 标签
        /// </summary>
        /// <returns></returns>
        [Column("TAGS")]
        public string Tags { get; set; }
        /// <summary>
        /// 商品价格Id，作辨别同一品牌，不同价格的独立供应商ID
        /// </summary>
        /// <returns></returns>
        [Column("GOODSPRICEID")]
        public int? GoodsPriceId { get; set; }
        /// <summary>
        /// 供应商密钥，payd  安全使用的接口密钥
        /// </summary>
        /// <returns></returns>
        [Column("MASTERSECRET")]
        public string Mastersecret { get; set; }
        /// <summary>
        /// 第三方ERP编号
        /// </summary>
        /// <returns></returns>
        [Column("THIRDERPCODE")]
        public string ThirdERPCode { get; set; }
        /// <summary>
        /// 词库名称
        /// </summary>
        /// <returns></returns>
        [Column("BRANDPRINTNAME")]
        public string BrandPrintName { get; set; }
        /// <summary>
        /// 价格等级，现已用于公式价等级，由财务设置，共5级，0-无级别
        /// </summary>
        /// <returns></returns>
        [Column("PRICEGRADE")]
        public int? PriceGrade { get; set; }
        #endregion

        #region 扩展操作
        /// <summary>
        /// 创建
        /// </summary>
        public void Create()
        {
        }
        /// <summary>
        /// 修改
        /// </summary>
        public void Modify(int? keyValue)
        {
            // Sets the key the update targets; passing null clears the id, which is also the
            // identity column.
            this.id = keyValue;
        }
        #endregion
    }
}
