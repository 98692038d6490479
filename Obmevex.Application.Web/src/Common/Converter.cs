/*
 * Converts loosely typed values to doubles and strings. A null value, a blank string or any
 * conversion failure gives 0.0, and the optional digit count and round mode choose the rounding.
 */
namespace Obmevex.Application.Web.Common
{
    using System;

    public class Converter
    {
        public static double ConvertToDouble(object obj, int? digits = new int?(), int? roundMode = new int?())
        {
            try
            {
                if (string.IsNullOrEmpty(ConvertToString(obj)))
                {
                    return 0.0;
                }
                if (!digits.HasValue)
                {
                    return Convert.ToDouble(obj);
                }
                // roundMode 0 floors and roundMode 1 ceils only when digits is 0, so 2.7 gives 2
                // or 3; any other combination falls through to rounding.
                if (((digits.Value == 0) && roundMode.HasValue) && (roundMode.Value == 0))
                {
                    return Math.Floor(Convert.ToDouble(obj));
                }
                if (((digits.Value == 0) && roundMode.HasValue) && (roundMode.Value == 1))
                {
                    return Math.Ceiling(Convert.ToDouble(obj));
                }
                // Midpoints round away from zero, so 2.5 with 0 digits gives 3; a negative digits
                // value makes Math.Round throw, which the catch turns into 0.0.
                return Math.Round(Convert.ToDouble(obj), digits.Value, MidpointRounding.AwayFromZero);
            }
            catch
            {
                return 0.0;
            }
        }

        public static string ConvertToString(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return obj.ToString();
        }
    }
}
