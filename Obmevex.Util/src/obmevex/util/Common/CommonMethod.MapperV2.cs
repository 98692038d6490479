/*
 * Copies property values from a source object onto a target of type R by reflection, pairing each
 * source property with the target property of the same name. The source name can first be passed
 * through ToPascalNameRoll("_"). Array properties and values that IsEmpty reports as empty are
 * skipped. A writable target gets the value directly when the types are equal or related.
 * Otherwise it gets one of five conversions between Double, Decimal, String and DateTime, and any
 * other type pair is left alone. The result is passed by ref and written in place.
 */
using System;
using System.Reflection;
using System.Linq;

namespace Obmevex.Util.Common
{
    public static partial class CommonMethod
    {
        /// <summary>
        /// 用反射实现对象属性赋值
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <param name="source">数据源可不是集合</param>
        /// <param name="result">返回值</param>
        /// <param name="rollMark">标记如果T是驼峰格式 则开始遍历是 xxx_xx</param>
        public static void MapperV2<R, S>(S source, ref R result, bool rollMark = false)
        {
            try
            {
                // A null source leaves result untouched.
                if (source == null) return;
                var sType = source.GetType();
                var targetType = typeof(R);
                PropertyInfo[] allResultProperty = targetType.GetProperties();
                foreach (var x in sType.GetProperties())
                {
                    // Array-typed source properties are skipped, found by "[]" in the type's full
                    // name.
                    if (!x.PropertyType.FullName.Contains("[]"))
                    {
                        object value = x.GetValue(source, null);
                        // Values that IsEmpty reports as empty are not copied, so the target keeps
                        // whatever it already held for them.
                        if (!value.IsEmpty())
                        {
                            string propertySName = x.Name;
                            if (rollMark)
                            {
                                // With rollMark the name returned by ToPascalNameRoll must equal a
                                // target property name exactly, since the lookup below uses a
                                // case-sensitive ==.
                                propertySName = propertySName.ToPascalNameRoll("_");
                            }
                            // Target properties are read once before the loop, and the first one
                            // with a matching name is used.
                            PropertyInfo targetPropery = allResultProperty.FirstOrDefault(t => t.Name == propertySName);
                            if (targetPropery != null && targetPropery.CanWrite && !targetPropery.PropertyType.FullName.Contains("[]") && targetPropery.Name == propertySName && targetPropery.Name != "Error" && targetPropery.Name != "Item")
                            {
                                // Equal types, or one full name containing the other, are assigned
                                // directly. For example, int into int? matches because the full
                                // name of Nullable<Int32> contains "System.Int32".
                                if (targetPropery.PropertyType == x.PropertyType || targetPropery.PropertyType.FullName.Contains(x.PropertyType.FullName) || x.PropertyType.FullName.Contains(targetPropery.PropertyType.FullName))
                                {
                                    targetPropery.SetValue(result, x.GetValue(source, null), null);
                                    continue;
                                }
                                //decimal--double
                                else if (targetPropery.PropertyType != x.PropertyType && (targetPropery.PropertyType.FullName.IndexOf("Decimal") > 0 && x.PropertyType.FullName.IndexOf("Double") > 0))
                                {
                                    // A Double source goes into a Decimal or nullable Decimal
                                    // target through ToDecimal. IndexOf > 0 works because the
                                    // match sits after the "System." prefix.
                                    targetPropery.SetValue(result, x.GetValue(source, null).ToDecimal(), null);
                                    continue;
                                }
                                //double--decimal
                                else if (targetPropery.PropertyType != x.PropertyType && (targetPropery.PropertyType.FullName.IndexOf("Double") > 0 && x.PropertyType.FullName.IndexOf("Decimal") > 0))
                                {
                                    targetPropery.SetValue(result, x.GetValue(source, null).ToDouble(), null);
                                    continue;
                                }
                                else if (targetPropery.PropertyType.FullName.IndexOf("String") > 0 && targetPropery.PropertyType != x.PropertyType && x.PropertyType.FullName.IndexOf("DateTime") < 0)
                                {
                                    // Any non-DateTime source goes into a string target via
                                    // ToString. String-to-string was already handled by the first
                                    // branch.
                                    targetPropery.SetValue(result, x.GetValue(source, null)?.ToString(), null);
                                    continue;
                                }
                                //时间=》string
                                else if (x.PropertyType.FullName.IndexOf("DateTime") > 0 && targetPropery.PropertyType.FullName.IndexOf("String") > 0)
                                {
                                    // A DateTime or nullable DateTime source becomes text in the
                                    // yyyy-MM-dd HH:mm:ss form.
                                    targetPropery.SetValue(result, x.GetValue(source, null)?.ToDate().ToString("yyyy-MM-dd HH:mm:ss"), null);
                                    continue;
                                }
                                else if (targetPropery.PropertyType.FullName.IndexOf("DateTime") > 0 && x.PropertyType.FullName.IndexOf("String") > 0)  //时间
                                {
                                    // Convert.ToDateTime throws on text it cannot parse, which
                                    // ends the loop, so source properties not yet reached are
                                    // never copied. A type pair that fits no branch is skipped
                                    // silently.
                                    targetPropery.SetValue(result, Convert.ToDateTime(x.GetValue(source, null).ToString()), null);
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures reach the caller. Rethrowing the caught variable makes the reported
                // stack trace start in this method.
                throw ex;
            }
        }
    }
}
