namespace ObmeVex.Util.Enums
{
    /// <summary>
    /// Values are explicit so stored or serialized numbers stay stable; reordering members must not
    /// change them.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Zero is the default of an unset DataType field.
        /// </summary>
        None = 0,

        /// <summary>
        /// 整数
        /// </summary>
        Int = 1,

        /// <summary>
        /// 数字
        /// </summary>
        Number = 2,

        /// <summary>
        /// 时间
        /// </summary>
        DateTime = 3,

        /// <summary>
        /// 布尔
        /// </summary>
        Bool = 4,

        /// <summary>
        /// 枚举
        /// </summary>
        Enum = 5
    }
}
