namespace Obmevex.Util
{
    /// <summary>
    /// Code-type keys for mini-program codes; the limits in the member comments bound how much can
    /// be packed into each code. The class holds static readonly strings, not an enum, so values
    /// are compared as strings.
    /// </summary>
    public class EnumMiniProCodeType
    {  /// <summary>
       /// 接收参数获取id.
       /// </summary>
        public static readonly string A01 = "A01";
        /// <summary>
        /// 接收参数获取key
        /// </summary>
        public static readonly string A02 = "A02";
        /// <summary>
        ///接收参数获取key,56字符限制
        /// </summary>
        public static readonly string A03 = "A03";
        /// <summary>
        /// 接收参数获取key;创建写入mongdo,最大42个字符 
        /// </summary>
        public static readonly string A04 = "A04";
        /// <summary>
        /// 页面参数 - 完整传入路由；例如 pages/index/index
        /// </summary>
        public static readonly string P01 = "P01";
        /// <summary>
        /// 页面参数 - 完整传入路由；
        /// 参数以键值对形式，最大32个可打印字符，参考格式 key1=value1&key2=value2，中不能含有空格
        /// 例如 pages/index/index?aa=bb&cc=dd
        /// </summary>
        public static readonly string P02 = "P02";
        /// <summary>
        /// 页面参数 - 完整传入路由，
        /// 参数以键值对形式，最大32个可打印字符，参考格式 key1=value1&key2=value2，中不能含有空格
        /// 例如 pages/index/index?aa=bb&cc=dd
        /// </summary>
        public static readonly string P03 = "P03";
        /// <summary>
        /// 页面参数 - 仅传入路由名；
        /// 根据页面id 从mongdo,props查找现行参数; -mongdo查询 props ,根据code 为 P04,id为查找。 参数以 key1=value1&key2=value2 形式
        /// </summary>
        public static readonly string P04 = "P04";
        /// <summary>
        /// 页面参数 - 仅传入路由名； 
        /// 根据页面id 从mongdo,props查找现行参数; -mongdo查询 props ,根据code 为 P05,id为查找。 参数以 {key1=value1,key2=value2}  json 形式
        /// </summary>
        public static readonly string P05 = "P05";
        /// <summary>
        /// 页面参数 - 仅传入路由名；
        /// 根据页面id 从mongdo,props查找现行参数; -mongdo查询 props ,根据code 为 P06,id为查找。 参数以键值对形式  pages/index/index?aa=bb&cc=dd
        /// </summary>
        public static readonly string P06 = "P06";
    }
}
