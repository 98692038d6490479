using System;

namespace obmevex.cache
{
    /// <summary>
    /// 标签信息
    /// </summary>
    [Serializable]
    public class TagVO
    {

        /// <summary>
        /// 标签名称
        /// </summary>
        public string TagName { get; set; }
        /// <summary>
        /// 组名称
        /// </summary>
        public string GroupName { get; set; }
        /// <summary>
        /// 设备名
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// 通道名称
        /// </summary>
        public string DriverName { get; set; }
        /// <summary>
        /// 标签类型
        /// </summary>
        public EnumTagType TagType { get; set; }
        /// <summary>
        /// 标签值
        /// </summary>
        public string TagValue { get; set; }
        /// <summary>
        /// 标签地址
        /// </summary>
        public string TagAddress { get; set; }
        /// <summary>
        /// 时间撮
        /// </summary>
        public DateTime TimeStamp { get; set; }
        /// <summary>
        /// 通信质量
        /// </summary>
        public EnumTagQuality CommQuality { get; set; }

        /// <summary>
        /// Parameterless constructor leaves every property at its default: null strings, Boolean
        /// type, Bad quality and DateTime.MinValue timestamp, so callers building a tag this way
        /// must set TimeStamp and CommQuality themselves.
        /// </summary>
        public TagVO()
        {
        }
        /// <summary>
        /// Every argument is stored as given with no null or format check, so tagValue must already
        /// be the text form matching tagType, for example "12.5" for Double.
        /// </summary>
        public TagVO(string tagName, string groupName, string deviceName, string driverName, EnumTagType tagType, string tagValue, string tagAddress, EnumTagQuality quality)
        {
            // TagValue is kept as a string for all types, including arrays, so readers parse it
            // according to TagType.
            this.TagName = tagName;
            this.GroupName = groupName;
            this.DeviceName = deviceName;
            this.DriverName = driverName;
            this.TagType = tagType;
            this.TagValue = tagValue;
            this.TagAddress = tagAddress;
            // The timestamp is taken from the local clock at construction, not from the device,
            // and its Kind is Local; code comparing timestamps across machines or with UTC values
            // must account for this.
            this.TimeStamp = DateTime.Now;
            this.CommQuality = quality;
        }
    }

    /// <summary>
    /// 数据类型
    /// </summary>
    public enum EnumTagType : byte
    {
        /// <summary>
        /// 布尔类型
        /// </summary>
        Boolean = 0,
        /// <summary>
        /// 字节
        /// </summary>
        Byte = 1,
        /// <summary>
        /// 有符号整数16位
        /// </summary>
        Int16 = 2,
        /// <summary>
        /// 有符号整数32位
        /// </summary>
        Int32 = 3,
        /// <summary>
        /// 无符号整数16位
        /// </summary>
        UInt16 = 4,
        /// <summary>
        /// 无符号整数32位
        /// </summary>
        UInt32 = 5,
        /// <summary>
        /// 双精度浮点数
        /// </summary>
        Double = 6,
        /// <summary>
        /// 单精度浮点数
        /// </summary>
        Single = 7,
        /// <summary>
        /// 字符串
        /// </summary>
        String = 8,
        /// <summary>
        /// 布尔类型数组
        /// </summary>
        BooleanArray = 9,
        /// <summary>
        /// 字节数组
        /// </summary>
        ByteArray = 10

    }

    /// <summary>
    /// 通讯质量
    /// </summary>
    public enum EnumTagQuality
    {
        /// <summary>
        /// 通讯质量差
        /// </summary>
        Bad = 0,
        /// <summary>
        /// 通讯质量好
        /// </summary>
        Good = 1
    }
}
