using System;

namespace Obmevex.Util
{
    /// <summary>
    /// 常用公共方法
    /// </summary>
    public static partial class CommonHelper
    {
        /// <summary>
        /// Random is not thread-safe, so every use in RndNum locks on this shared instance.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// 生成 length 位随机数字（首位不为 0）
        /// </summary>
        public static string RndNum(int length)
        {
            lock (random)
            {
                var chars = new char[length];
                // The first digit is drawn from 1 to 9 and the rest from 0 to 9, so RndNum(4) lies
                // between 1000 and 9999. A length of 0 gives "", and a negative length throws.
                for (int i = 0; i < length; i++) chars[i] = (char)('0' + (i == 0 ? random.Next(1, 10) : random.Next(10)));
                return new string(chars);
            }
        }

        /// <summary>
        /// 生成单号：yyyyMMddHHmmss + 4 位随机数
        /// </summary>
        public static string CreateNo()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmss") + RndNum(4);
        }
    }
}
