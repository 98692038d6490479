using System;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_Customer
{
    /// <summary>
    /// 各省的注册数
    /// </summary>
    public class ProvinceTJ
    {
    }
}
