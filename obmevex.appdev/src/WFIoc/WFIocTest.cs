/*
 * Registered under the name "wftest", Execute ignores its WfMethodParameter and only awaits one
 * HTTP GET to a fixed address through HttpMethods, using no result.
 */
using evtelio.autofac.extension;
using obmevex.iapplication;
using obmevex.util;
using System;
using System.Threading.Tasks;

namespace obmevex.appdev.WFIoc
{
    /// <summary>
    /// 反射name中TestWFTemplate中的方法
    /// 格式如下： name.method
    /// 参数名和类型必须跟标签的名称和类型一致
    /// </summary>
    [BLLName( "wftest" )]
    public class WFIocTest : IWorkFlowMethod, IBLL
    {
        public async Task Execute(WfMethodParameter parameter)
        {
            await HttpMethods.Get( "https://www.vendor.example/" );
        }
    }
}
