/*
 * Applies a tenant number, read from the context item "TenantNo", to parameterised SQL. SetParams
 * puts it into parameters, and SetSqlTenantId writes it into statement markers as a quoted
 * literal. SetSql strips the markers and turns the NOTA form into a condition that is always true.
 * AddParam and CheckTenantId prepare and check parameters and statements before tenant handling.
 * The two tenant-writing methods throw when no tenant number is present.
 */
using obmevex.util;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace obmevex.database
{
    public class TenantHelper
    {
        public static SugarParameter[] SetParams(SugarParameter[] pars)
        {
            var tenantId = ContextHelper.GetItem("TenantNo") as string;
            if (!string.IsNullOrEmpty(tenantId))
            {
                if (pars != null)
                {
                    // isHave ends up true if a parameter is named exactly @f_tenantid, or if any
                    // parameter containing f_tenantid had an empty value that gets filled. A
                    // matching parameter that already holds a value keeps it.
                    bool isHave = false;
                    foreach (var param in pars)
                    {
                        if (param.ParameterName.ToLower().IndexOf("f_tenantid") != -1)
                        {
                            if (param.ParameterName.ToLower() == "@f_tenantid")
                                isHave = true;
                            if ((param.Value == null || string.IsNullOrEmpty(param.Value.ToString())))
                            {
                                isHave = true;
                                param.Value = tenantId;
                            }
                        }
                    }
                    // For example, [@Name] becomes [@Name, @F_TenantId=tenant]. [@Name,
                    // @F_TenantId=null] is filled in place and gets no second copy.
                    if (!isHave)
                    {
                        List<SugarParameter> list = new List<SugarParameter>(pars);
                        list.Add(new SugarParameter("@F_TenantId", tenantId));
                        pars = list.ToArray();
                    }
                }
                else
                {
                    var list = new List<SugarParameter>();
                    list.Add(new SugarParameter("@F_TenantId", tenantId));
                    pars = list.ToArray();
                }
            }
            else
            {
                throw new Exception("多租户表隔离模式下,获取不到租户编码！");
            }
            return pars;
        }
        public static string SetSqlTenantId(string sql)
        {
            var tenantId = ContextHelper.GetItem("TenantNo") as string;
            if (!string.IsNullOrEmpty(tenantId))
            {
                // Quotes are doubled because the value is spliced into SQL text as a string
                // literal.
                var safeTenantId = tenantId.Replace("'", "''");
                // {OBMEVEX_SASSID} expects the table alias t. _NOTT has no alias. _NOTA has
                // neither alias nor leading AND, so it can be the first condition after WHERE.
                sql = sql.Replace("{OBMEVEX_SASSID}", "AND t.F_TenantId = '" + safeTenantId + "'");
                sql = sql.Replace("{OBMEVEX_SASSID_NOTT}", "AND F_TenantId = '" + safeTenantId + "'");
                sql = sql.Replace("{OBMEVEX_SASSID_NOTA}", "F_TenantId = '" + safeTenantId + "'");
            }
            else
            {
                throw new Exception("多租户表隔离模式下,获取不到租户编码！");
            }
            return sql;
        }
        public static string SetSql(string sql, SugarParameter[] pars)
        {
            // The character run before the marker is removed too, so "WHERE
            // t.{OBMEVEX_SASSID_NOTA} AND x=1" becomes "WHERE  1=1  AND x=1". The class does not
            // match spaces.
            sql = Regex.Replace(sql, @"[a-z,A-Z,0-9,.]*{OBMEVEX_SASSID_NOTA}", " 1=1 ");
            sql = sql.Replace("{OBMEVEX_SASSID}", "");
            sql = sql.Replace("{OBMEVEX_SASSID_NOTT}", "");
            return sql;
        }

        public static void AddParam(List<SugarParameter> dbParameters,bool isTenant) {
            if (isTenant)
            {
                if (dbParameters != null)
                {
                    // Any name containing f_tenantid counts, in any case. Otherwise a null-valued
                    // @F_TenantId is appended, the kind of value SetParams fills in.
                    var index = dbParameters.FindIndex(t => t.ParameterName.ToLower().IndexOf("f_tenantid") != -1);
                    if (index==-1)
                    {
                        dbParameters.Add(new SugarParameter("@F_TenantId", null));
                    }
                }
            }
        }
        /// <summary>
        /// In tenant mode, f_tenantid may appear only right before a comma, as in a column list.
        /// The statement must also carry a marker. Matching the prefix "{OBMEVEX_SASSID" accepts
        /// all three markers.
        /// </summary>
        public static string CheckTenantId(string sql,bool isTenant)
        {
            if (isTenant)
            {
                // "insert into a(f_tenantid,name)" passes this check, while "where f_tenantid = 1"
                // throws. The marker test below runs on the original text and is case-sensitive.
                var handleSql = sql.ToLower().Replace("f_tenantid,", "").Replace("f_tenantid ,", "");
                if (handleSql.IndexOf("f_tenantid") != -1)
                {
                    throw new Exception("多租户表隔离模式下，不能在SQL语句中出现f_tenantid！");
                }
                if(sql.IndexOf("{OBMEVEX_SASSID")==-1 && sql.IndexOf("{OBMEVEX_SASSID_NOTT}") == -1) 
                {
                    throw new Exception("多租户模式下，语句里没有添加租户过滤标记{OBMEVEX_SASSID}");
                }
            }
            return sql;
        }
    }
}
