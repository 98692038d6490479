/*
 * Applies a per-request secrecy-level filter to SqlSugar queries, using the level and an on/off
 * flag read from ContextHelper items. SetSqlSecretLevel turns the brace markers into comparisons
 * against the level, while SetSql removes them instead. CheckSecretLevel makes sure a secret query
 * has a marker and no hand-written f_secretlevel. SetParams and AddParam supply the @F_SecretLevel
 * parameter. Both level readers throw when the context has no level, so one must be set before
 * they are called.
 */
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using obmevex.util;
using obmevex.cache;
using evtelio.autofac.extension;

namespace obmevex.database
{
    public class OtherHelper
    {
        /// <summary>
        /// 设置密级参数
        /// </summary>
        /// <param name="pars"></param>
        public static SugarParameter[] SetParams(SugarParameter[] pars)
        {
            string sl = ContextHelper.GetItem("SecretLevel") as string;
            if (!string.IsNullOrEmpty(sl))
            {
                // int.Parse throws if the stored level is not an integer string.
                int ksl = int.Parse(sl);
                if (pars != null)
                {
                    bool byAdd = false;
                    foreach (SugarParameter p in pars)
                    {
                        // Names are matched case-insensitively by substring, so any parameter
                        // whose name merely contains f_secretlevel is also examined.
                        if (p.ParameterName.ToLower().IndexOf("f_secretlevel") == -1)
                        {
                            continue;
                        }
                        // An exact @f_secretlevel keeps its existing value and stops the append
                        // below.
                        if (p.ParameterName.ToLower() == "@f_secretlevel")
                        {
                            byAdd = true;
                        }
                        // Any matching parameter with a null or empty value is filled with the
                        // level. For example, "@F_SecretLevel2" set to null becomes 3 when the
                        // level is 3, and no extra parameter is appended.
                        if (p.Value == null || string.IsNullOrEmpty(p.Value.ToString()))
                        {
                            byAdd = true;
                            p.Value = ksl;
                        }
                    }
                    // The grown array is a new one, so callers must use the returned value, while
                    // filled values were written into the caller's own parameter objects.
                    if (!byAdd)
                    {
                        List<SugarParameter> sp = new List<SugarParameter>(pars);
                        sp.Add(new SugarParameter("@F_SecretLevel", ksl));
                        pars = sp.ToArray();
                    }
                }
                else
                {
                    List<SugarParameter> sp = new List<SugarParameter>();
                    sp.Add(new SugarParameter("@F_SecretLevel", ksl));
                    pars = sp.ToArray();
                }
            }
            else
            {
                throw new Exception("获取不到用户密级，请联系系统管理员确认！");
            }
            return pars;
        }
        /// <summary>
        /// 替换SQL中的密级过滤标记
        /// </summary>
        /// <param name="sql"></param>
        public static string SetSqlSecretLevel(string sql)
        {
            string sl = ContextHelper.GetItem("SecretLevel") as string;
            if (!string.IsNullOrEmpty(sl))
            {
                int ksl = int.Parse(sl);
                // With level 3, "{OBMEVEX_SECRRTLEVEL}" becomes "AND t.F_SecretLevel <= 3". The
                // closing brace keeps this replacement from touching the _NOTT and _NOTA markers.
                sql = sql.Replace("{OBMEVEX_SECRRTLEVEL}", "AND t.F_SecretLevel <= " + ksl);
                sql = sql.Replace("{OBMEVEX_SECRRTLEVEL_NOTT}", "AND F_SecretLevel <= " + ksl);
                sql = sql.Replace("{OBMEVEX_SECRRTLEVEL_NOTA}", "F_SecretLevel <= " + ksl);
            }
            else {
                throw new Exception("获取不到用户密级，请联系系统管理员确认！");
            }
            return sql;
        }
        /// <summary>
        /// 修改Sql
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public static string SetSql(string sql, SugarParameter[] pars)
        {
            // Any column prefix before the marker goes with it, so "WHERE
            // t.{OBMEVEX_SECRRTLEVEL_NOTA}" becomes "WHERE  1=1 " and the clause stays valid.
            sql = Regex.Replace(sql, @"[a-z,A-Z,0-9,.]*{OBMEVEX_SECRRTLEVEL_NOTA}", " 1=1 ");
            // The pars argument is not read here.
            sql = sql.Replace("{OBMEVEX_SECRRTLEVEL}", "");
            sql = sql.Replace("{OBMEVEX_SECRRTLEVEL_NOTT}", "");
            return sql;
        }
        /// <summary>
        /// 添加密级参数
        /// </summary>
        public static void AddParam(List<SugarParameter> dbParameters, bool isSecret)
        {
            if (isSecret && dbParameters != null)
                {
                // The null value is what SetParams later treats as empty and fills with the user's
                // level.
                dbParameters.Add(new SugarParameter("@F_SecretLevel", null));
            }
        }
        /// <summary>
        /// 检查SQL语句是否符合
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="isSecret">查询密级数据</param>
        public static string CheckSecretLevel(string sql, bool isSecret)
        {
            if (isSecret)
            {
                // Only "f_secretlevel" directly followed by a comma is removed, so that column may
                // appear in a select list. The lowercased markers spell "secrrtlevel" and do not
                // trip this check.
                string approval = sql.ToLower().Replace("f_secretlevel,", "").Replace("f_secretlevel ,", "");
                if (approval.IndexOf("f_secretlevel") != -1)
                {
                    throw new Exception("对于密级数据查询，不能在SQL语句中出现f_secretlevel！");
                }
                // Without its closing brace, the first test matches any of the three markers.
                if (sql.IndexOf("{OBMEVEX_SECRRTLEVEL") == -1 && sql.IndexOf("{OBMEVEX_SECRRTLEVEL_NOTT}") == -1)
                {
                    throw new Exception("对于密级数据查询，语句里没有添加密级过滤标记{OBMEVEX_SECRRTLEVEL}");
                }
            }
            return sql;
        }
        /// <summary>
        /// 是否启动密级处理
        /// </summary>
        /// <returns></returns>
        public static bool IsSecretFilter()
        {
            string approval = ContextHelper.GetItem("IsSecretFilter") as string;
            // Only the exact string "1" enables filtering. A missing item or any other value
            // disables it.
            if (!string.IsNullOrEmpty(approval) && approval == "1")
            {
                return true;
            }
            return false;
        }
    }
}
