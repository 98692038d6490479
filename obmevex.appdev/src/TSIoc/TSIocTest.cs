/*
 * Registered under the name "tstest", Execute takes no arguments and only awaits one HTTP GET to a
 * fixed address through HttpMethods, using no result.
 */
using evtelio.autofac.extension;
using obmevex.iapplication;
using obmevex.util;
using System;
using System.Threading.Tasks;

namespace obmevex.appdev.TSIoc
{
    /// <summary>
    /// 反射name中TestTSTemplate中的方法
    /// 格式如下： name.method
    /// 参数名和类型必须跟标签的名称和类型一致
    /// </summary>
    [BLLName( "tstest" )]
    public class TSIocTest : ITsMethod, IBLL
    {
        public async Task Execute()
        {
            await HttpMethods.Get( "https://www.vendor.example/" );
        }
    }
}
