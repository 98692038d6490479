namespace obmevex.util
{
    /// <summary>
    /// 字符串操作
    /// </summary>
    public class Str
    {
        /// <summary>数字转定长字符串, left-padded with zeros: NumToStr(7, 4) is "0007"</summary>
        public static string NumToStr(int num, int length)
        {
            return num.ToString().PadLeft(length, '0');
        }

        /// <summary>首字母大写</summary>
        public static string FirstUpper(string value)
        {
            return string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value.Substring(1);
        }
    }
}
