using System;
using System.ComponentModel;
using System.Reflection;

namespace Obmevex.Util
{
    /// <summary>
    /// 枚举特性读取
    /// </summary>
    public static partial class EnumAttribute
    {
        /// <summary>
        /// 取枚举值上的 Description；没有时给枚举名
        /// </summary>
        public static string GetDescription(Enum value)
        {
            // A value that is not one named member, such as combined flags or an undefined number,
            // finds no field, so its ToString text is returned. A null value throws.
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attr = field == null ? null : field.GetCustomAttribute<DescriptionAttribute>();
            return attr == null ? value.ToString() : attr.Description;
        }
    }
}
