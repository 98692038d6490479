using obmevex.util;
using Newtonsoft.Json;
using System;
using System.Net.Sockets;
using System.Resources;

namespace obmevex.cache
{
    /// <summary>
    /// 标签信息
    /// </summary>
    public class NodeInfoDto
    {
        /// <summary>
        /// 标签名
        /// </summary>
        public string TagName { get; set; }

        /// <summary>
        /// 标签值
        /// </summary>
        public string TagValue { get; set; }

        /// <summary>
        /// 标签类型
        /// </summary>
        public EnumTagType TagType { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// 通讯状态
        /// </summary>
        public EnumTagQuality CommQuality { get; set; }
    }
}
