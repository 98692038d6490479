using Obmevex.Util;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 单据编码
    /// </summary>
    public class CodeRuleBLL
    {
        /// <summary>
        /// 按编码规则 enCode 取一个新单据编码：程序 B 的库里没有编码规则表，各规则都取 时间（yyyyMMddHHmmss）+ 4 位随机数
        /// </summary>
        public string GetBillCode(string enCode, string userId)
        {
            return CommonHelper.CreateNo();
        }
    }
}
