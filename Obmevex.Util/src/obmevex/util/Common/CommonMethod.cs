/*
 * Static helpers that mostly work by reflection over public properties: copying between objects,
 * filling properties from strings, stamping audit fields and merging a newer object into an older
 * one. Beside these are small formatters and generators for dates, exceptions, bytes, codes and
 * ids. Type decisions are made by searching a property type's FullName for substrings such as
 * "Decimal", "String" or "Int". Because of that, the order of the if/else branches decides which
 * conversion wins when several could match. The only shared state is IdLock, used by GetNewId.
 */
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Util.Common
{
    public static partial class CommonMethod
    {
        /// <summary>
        /// Serializes GetNewId so only one thread reads the clock at a time.
        /// </summary>
        private static object IdLock = new object();

        /// <summary>
        /// A missing value gives an empty string; otherwise the result has the yyyy-MM-dd HH:mm:ss
        /// form.
        /// </summary>
        public static string DateToString(this DateTime? dtTime)
        {
            return dtTime.HasValue ? dtTime.Value.ToString("yyyy-MM-dd HH:mm:ss") : "";
        }

        /// <summary>
        /// Recurses down the InnerException chain. The call at the end of the chain returns the
        /// fixed text, so every call returns that same message whatever the exceptions hold.
        /// </summary>
        public static string GetException(this Exception ex)
        {
            if (ex.InnerException != null)
                return GetException(ex.InnerException);
            else
                return "操作失败：数据异常";
        }

        /// <summary>
        /// Concatenates the text of CommonHelper.RndNum(4) with Ticks / 10000. Ticks are
        /// 100-nanosecond units, so the second part is the milliseconds elapsed since
        /// DateTime.MinValue.
        /// </summary>
        public static string CreateOrderCode()
        {
             return CommonHelper.RndNum(4).ToString() + (DateTime.Now.Ticks / 10000);
          
        }


        #region 新写方式

        /// <summary>
        /// 获取主键（时间到短秒）
        /// </summary>
        /// <returns></returns>
        public static string GetNewId()
        {
            string result = "";
            // Holding the lock while sleeping makes concurrent callers take turns and puts at
            // least the sleep time between successive clock reads in this process.
            lock (IdLock)
            {
                Thread.Sleep(1);
                // The yyMMddHHmmssffff pattern yields a 16-digit string down to ten-thousandths of
                // a second.
                result = DateTime.Now.ToString("yyMMddHHmmssffff");
            }
            return result;
        }


        #endregion

        #region 获取数值有效位数1/pow(10,n)
        /// <summary>
        /// 获取数值有效位数1/pow(10,n)
        /// </summary>
        /// <returns></returns>
        public static int GetSignificantFigure (this decimal value)
        {
            // Returns 10 raised to the count of characters after the '.' in the G0 text. For
            // example, 12.345m gives "12.345", m = 3 and result 1000, while a value with no '.'
            // gives 1.
            int result = 1;
            string str = value.ToString("G0");
            // Only a '.' is searched for, so the count depends on the current culture writing '.'
            // as its decimal separator.
            int m = str.IndexOf(".") < 0 ? 0 : str.Length - str.IndexOf(".")-1;
            while (m>0)
            {
               result*= 10;
               m--;
            }
           
            return result;
        }
        #endregion

        #region 映射方法
        /// <summary>
        /// 用反射实对象属性赋值
        /// </summary>
        /// <typeparam name="R"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <param name="source"></param>
        /// <param name="result"></param>
        public static void Mapper<R, S>(S source, ref R result)
        {
            // Works like MapperV2 without renaming, but rescans every target property for each
            // source property. It also converts String sources into Decimal and Double targets.
            try
            {
                if (source == null) return;
                var sType = source.GetType();
                var targetType = typeof(R);
                foreach (var x in sType.GetProperties())
                {
                    if (!x.PropertyType.FullName.Contains("[]"))
                    {
                        object value = x.GetValue(source, null);
                        // Values that IsEmpty reports as empty are not copied, so the target keeps
                        // its value for them.
                        if (!value.IsEmpty())
                        {
                            foreach (var y in targetType.GetProperties())
                            {
                                // The target must be writable, not an array, named exactly like
                                // the source property, and not named Error or Item. Item is the
                                // name C# gives indexers, whose setters need index arguments.
                                if (y.CanWrite && !y.PropertyType.FullName.Contains("[]") && y.Name == x.Name && y.Name != "Error" && y.Name != "Item")
                                {
                                    // Equal types, or one full name containing the other, as with
                                    // int and int?, are assigned directly. The break then ends the
                                    // scan of target properties.
                                    if (y.PropertyType == x.PropertyType || y.PropertyType.FullName.Contains(x.PropertyType.FullName) || x.PropertyType.FullName.Contains(y.PropertyType.FullName)) 
                                    {
                                        y.SetValue(result, x.GetValue(source, null), null);
                                        break;
                                    }
                                    //decimal--double
                                    else if (y.PropertyType != x.PropertyType && (y.PropertyType.FullName.IndexOf("Decimal") > 0 && (x.PropertyType.FullName.IndexOf("Double") > 0 || x.PropertyType.FullName.IndexOf("String") > 0)))
                                    {
                                        // A Double or String source goes into a Decimal target
                                        // through ToDecimal. A nullable Decimal target matches
                                        // too, because its full name contains "Decimal".
                                        y.SetValue(result, x.GetValue(source, null).ToDecimal(), null);
                                        break;
                                    }
                                    //double--decimal
                                    else if (y.PropertyType != x.PropertyType && (y.PropertyType.FullName.IndexOf("Double") > 0 && (x.PropertyType.FullName.IndexOf("Decimal") > 0 || x.PropertyType.FullName.IndexOf("String") > 0)))
                                    {
                                        y.SetValue(result, x.GetValue(source, null).ToDouble(), null);
                                        break;
                                    }
                                    else if (y.PropertyType.FullName.IndexOf("String") > 0 && y.PropertyType != x.PropertyType && x.PropertyType.FullName.IndexOf("DateTime") < 0)
                                    {
                                        // Any non-DateTime source goes into a string target via
                                        // ToString.
                                        y.SetValue(result, x.GetValue(source, null)?.ToString(), null);
                                        break;
                                    }
                                    //时间
                                    else if (x.PropertyType.FullName.IndexOf("DateTime") > 0 && y.PropertyType.FullName.IndexOf("String") > 0)
                                    {
                                        // A DateTime source becomes yyyy-MM-dd HH:mm:ss text.
                                        y.SetValue(result, x.GetValue(source, null)?.ToDate().ToString("yyyy-MM-dd HH:mm:ss"), null);
                                        break;
                                    }
                                    else if (y.PropertyType.FullName.IndexOf("DateTime") > 0 && x.PropertyType.FullName.IndexOf("String") > 0)
                                    {
                                        // Convert.ToDateTime throws on unparseable text, which
                                        // stops the whole copy. A type pair that fits no branch is
                                        // skipped.
                                        y.SetValue(result, Convert.ToDateTime(x.GetValue(source, null).ToString()), null);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes each dictionary entry into the public property of source whose name equals the
        /// key exactly, parsing the string by the property's type. The object is changed in place.
        /// </summary>
        public static void MapperDic<S>(ref S source, Dictionary<string, string> valuePairs)
        {
            try
            {
                if (source == null) return;
                var sType = source.GetType();

                PropertyInfo[] allProperty = sType.GetProperties();
                foreach (var item in valuePairs)
                {
                    // Entries whose key or value IsEmpty reports as empty are ignored, as are
                    // unknown names and property types not handled below.
                    if (!item.Key.IsEmpty() && !item.Value.IsEmpty())
                    {
                        PropertyInfo targetProperty = allProperty.FirstOrDefault(t => t.Name == item.Key);
                        if (targetProperty != null)
                        {
                            // The List test comes first because the full name of List<string> also
                            // contains "String". The value is split on commas, so "a,b,c" becomes
                            // a three-item List<string>, and SetValue throws if the property
                            // cannot hold a List<string>.
                            if (targetProperty.PropertyType.FullName.Contains("List"))
                            {
                                var list = item.Value.Split(',').ToList();
                                targetProperty.SetValue(source, list, null);
                                continue;
                            }
                            else if (targetProperty.PropertyType.FullName.IndexOf("String") > 0)
                            {
                                // String properties take the value as it is.
                                targetProperty.SetValue(source, item.Value.ToString(), null);
                                continue;
                            }
                            else if (targetProperty.PropertyType.FullName.IndexOf("Decimal") > 0)
                            {
                                targetProperty.SetValue(source, item.Value.ToDecimal(), null);
                                continue;
                            }
                            else if (targetProperty.PropertyType.FullName.IndexOf("Double") > 0)
                            {
                                targetProperty.SetValue(source, item.Value.ToDouble(), null);
                                continue;
                            }
                            else if (targetProperty.PropertyType.FullName.IndexOf("DateTime") > 0)
                            {
                                targetProperty.SetValue(source, item.Value.ToDate(), null);
                                continue;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures, such as a list property of another element type, are rethrown to the
                // caller.
                throw ex;
            }
        }

        #region 生成标准model
        /// <summary>
        /// 生成标准model 赋值基础属性 创建人 创建时间....
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <param name="source"></param>
        /// <param name="model"></param>
        /// <param name="IsEnable"></param>
        public static void Create<T, S>(S source, ref T model, bool IsEnable = false)
        {
            // Sets CreateDate to now and, when IsEnable is true, EnabledMark to 1 and DeleteMark
            // to 0. It then copies the source's UserName and UserId into CreateUserName and
            // CreateUserId.
            try
            {
                // The steps run in order inside an empty catch. A missing property makes
                // GetProperty return null and the call throw, and a value the property type cannot
                // take also throws. Either way the remaining steps stop silently while earlier
                // assignments stay.
                model.GetType().GetProperty("CreateDate").SetValue(model, DateTime.Now);
                if (IsEnable)
                {
                    // The values are boxed ints, so these properties must accept int.
                    model.GetType().GetProperty("EnabledMark").SetValue(model, 1);
                    model.GetType().GetProperty("DeleteMark").SetValue(model, 0);
                }
                if (source != null)
                {
                    // A non-null source must expose UserName and UserId with values the Create*
                    // properties can hold.
                    model.GetType().GetProperty("CreateUserName").SetValue(model, source.GetType().GetProperty("UserName").GetValue(source));
                    model.GetType().GetProperty("CreateUserId").SetValue(model, source.GetType().GetProperty("UserId").GetValue(source));
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// 修改model 实体类）
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="S"></typeparam>
        /// <param name="source"></param>
        /// <param name="model"></param>
        public static void Modify<T, S>(S source, ref T model)
        {
            // Same pattern as Create for the Modify fields: ModifyDate is set first, and any
            // failure silently ends the remaining steps.
            try
            {
                model.GetType().GetProperty("ModifyDate").SetValue(model, DateTime.Now);
                if (source != null)
                {
                    model.GetType().GetProperty("ModifyUserName").SetValue(model, source.GetType().GetProperty("UserName").GetValue(source));
                    model.GetType().GetProperty("ModifyUserId").SetValue(model, source.GetType().GetProperty("UserId").GetValue(source));
                }
            }
            catch (Exception)
            { }
        }
        #endregion


        #region Code预览生成Id转换
        public static void ConvertToAppId(string appId, ref int? _appId)
        {
            // "22" and "23" map to 1, "21" to 11 and "31" to 12. Any other string, including null,
            // sets the ref value to null.
            switch (appId)
            {
                case "22"://crm
                case "23":
                    //crm
                    _appId = 1;
                    break;
                case "21":// 采购
                    _appId = 11;
                    break;
                case "31"://仓储
                    _appId = 12;
                    break;
                default:
                    _appId = null;
                    break;
            }

        }



        #endregion

        #endregion


        #region 对比类
        /// 修改类
        /// <summary>
        /// 两个对象相同的数据项，把旧对象中相应数据替换为新对象的数据
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="oldT">源对象</param>
        /// <param name="newT">新的对象</param>
        /// <returns></returns>
        public static T CompareType<T>(T oldT, T newT)
        {
            // Copies simple property values from newT onto oldT and returns oldT. For reference
            // types the passed object itself is changed. A null argument throws from GetType.
            Type typeOldT = oldT.GetType();  //得到旧对象类型
            Type typeNewT = newT.GetType();  //得到新对象类型
            // A runtime type mismatch returns oldT untouched.
            if (!typeOldT.Equals(typeNewT))  //比较两个类型是否一致
            {
                return oldT;
            }
            PropertyInfo[] typeOldTInfo = typeOldT.GetProperties();  //得到旧对象类型的属性数组
            PropertyInfo[] typeNewTInfo = typeNewT.GetProperties();
            // With no properties, or differing counts, oldT is returned unchanged.
            if (typeOldTInfo.Length == 0 || typeNewTInfo.Length == 0)  //比较两个对象类型属性数组的长度
            {
                return oldT;
            }
            if (!typeOldTInfo.Length.Equals(typeNewTInfo.Length))  //判断两个属性数组长度是否相等
            {
                return oldT;
            }
            // Properties are paired by index, which lines up because both arrays come from the
            // same Type.
            for (int i = 0; i < typeOldTInfo.Length; i++)  //遍历两个对象的所有属性
            {
                //得到对象的属性
                string oldTName = typeOldTInfo[i].Name;    //属性名称
                string newTName = typeNewTInfo[i].Name;
                object oldTValue = typeOldTInfo[i].GetValue(oldT, null); //属性的值
                object newTValue = typeNewTInfo[i].GetValue(newT, null);
                // Only value-type and String properties take part; other reference-type properties
                // never change.
                if (typeOldTInfo[i].PropertyType.IsValueType || typeOldTInfo[i].PropertyType.Name.StartsWith("String"))  //判断是不是值类型或者string
                {
                    if (typeNewTInfo[i].PropertyType.IsValueType || typeNewTInfo[i].PropertyType.Name.StartsWith("String"))
                    {
                        // A new value that IsEmpty reports as empty never overwrites the old one.
                        if (oldTName.Equals(newTName) && !newTValue.IsEmpty())    //属性名称相同
                        {
                            // Types whose full name contains "Int" after the first character, such
                            // as Int32, Int64, UInt32 and their nullable forms, are overwritten
                            // without comparing.
                            if (typeOldTInfo[i].PropertyType.FullName.IndexOf("Int") > 0)//这种类型比较特殊
                            {
                                typeOldTInfo[i].SetValue(oldT, newTValue);
                            }
                            else if (oldTValue.IsEmpty())  //旧对象的值为null
                            {
                                if (typeOldTInfo[i].PropertyType.FullName.IndexOf("Int") > 0)//这种类型比较特殊
                                {
                                    typeOldTInfo[i].SetValue(oldT, 0);
                                }
                                else {
                                    typeOldTInfo[i].SetValue(oldT, newTValue);
                                }
                                
                            }
                            else if (newTValue != null)   //新对象值不为null
                            {
                                // Other values are written only when Equals reports a difference.
                                // For example, if neither value reports empty, an old Name "a" and
                                // a new Name "b" leave "b" in oldT.
                                if (!oldTValue.Equals(newTValue))  //值不相等，修改旧对象的值
                                {
                                    typeOldTInfo[i].SetValue(oldT, newTValue);
                                }
                            }
                            else    //新对象的值为null
                            {
                                continue;
                            }
                        }
                    }
                }
            }
            return oldT;
        }
        #endregion

        #region 二进制数组序列化方法
        public static string ByteArrayToBinaryString(this byte[] byteArray)
        {
            // Each byte becomes eight binary digits, most significant first. For example, {5, 255}
            // gives "0000010111111111", and an empty array gives "".
            StringBuilder builder = new StringBuilder();
            foreach (byte b in byteArray)
            {
                // 将每个byte转换为8位的二进制字符串
                builder.Append(Convert.ToString(b, 2).PadLeft(8, '0'));
            }
            return builder.ToString();
        }

        public static Dictionary<string, object> ConvertObjectToDictionary(object obj)
        {
            // Maps each public property name to its current value, nulls included. Add throws on a
            // repeated name, and GetValue with no index throws for an indexer property.
            Dictionary<string, object> dict = new Dictionary<string, object>();

            // 获取对象类型的所有属性
            PropertyInfo[] properties = obj.GetType().GetProperties();

            // 遍历属性，并将它们添加到字典中
            foreach (PropertyInfo property in properties)
            {
                // 获取属性的值
                object value = property.GetValue(obj, null);
                // 将属性名和值添加到字典中
                dict.Add(property.Name, value);
            }

            return dict;
        }
        #endregion
        /// <summary>
        /// 获取对象属指定属性值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetObjectValue<T>(this T t, string key)
        {
            // GetProperty matches the public property name exactly. A missing property or a null
            // value gives an empty string.
            PropertyInfo propertyInfo = t.GetType().GetProperty(key);
            if (propertyInfo == null)
                return string.Empty;
            string name = propertyInfo.Name;
            object value = propertyInfo.GetValue(t);
            if (value == null)
                return string.Empty;
            string str = string.Empty;
            // The type comes from the runtime value, so a DateTime? property holding a value is
            // boxed as DateTime and formatted by the first branch.
            Type type = value?.GetType() ?? typeof(object);
            if (Equals(type, typeof(DateTime)))
            {
                // Dates use slashes here, unlike the dash format of DateToString and the mappers.
                str = ((DateTime)value).ToString("yyyy/MM/dd HH:mm:ss");
            }
            else if (Equals(type, typeof(float)))
            {
                // float, double and decimal values are written with G0; every other type uses its
                // own ToString.
                str = ((float)value).ToString("G0"); ;
            }
            else if (Equals(type, typeof(double)))
            {
                str = ((double)value).ToString("G0"); ;
            }
            else if (Equals(type, typeof(decimal)))
            {
                str = ((decimal)value).ToString("G0"); ;
            }
            else
            {
                str = value.ToString();
            }
            return str;
        }
    }
}
