/*
 * Wraps SqlSugar's shared client so that every query, insert, update and delete runs against the
 * per-project table that ProjectSugar.TableName gives for the entity type and project id. In
 * builds a parameterised IN list and adds its parameters to a list the caller owns. The list
 * overloads of Insert and Update return 0 without touching the database when the list is null or
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Obmevex.Util.SqlSugar;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 项目分表上的查询与增删改（表名由 ProjectSugar 给出）
    /// </summary>
    public static class ProjectDb
    {
        /// <summary>
        /// IN 条件的参数：返回 "(@name0,@name1,…)"，参数加入 ps
        /// </summary>
        public static string In(string name, IEnumerable<string> values, List<SugarParameter> ps)
        {
            var names = new List<string>();
            foreach (string v in values)
            {
                // Parameter names are numbered by how many have been added so far, so name "id"
                // with values a and b gives "(@id0,@id1)" and two parameters; each call therefore
                // needs a name not already used in ps.
                names.Add("@" + name + names.Count);
                ps.Add(new SugarParameter(names[names.Count - 1], v));
            }
            // With no values the list becomes "(NULL)", which keeps the SQL valid and matches no
            // row under IN.
            return "(" + (names.Count == 0 ? "NULL" : string.Join(",", names)) + ")";
        }
        public static ISugarQueryable<T> Query<T>(string projectId) where T : class, new()
        {
            return SqlSugarHelper.Db.Queryable<T>().AS(ProjectSugar.TableName<T>(projectId));
        }
        public static int Insert<T>(string projectId, T entity) where T : class, new()
        {
            return SqlSugarHelper.Db.Insertable(entity).AS(ProjectSugar.TableName<T>(projectId)).ExecuteCommand();
        }
        public static int Insert<T>(string projectId, List<T> list) where T : class, new()
        {
            return list == null || list.Count == 0 ? 0 : SqlSugarHelper.Db.Insertable(list).AS(ProjectSugar.TableName<T>(projectId)).ExecuteCommand();
        }
        public static int Update<T>(string projectId, T entity) where T : class, new()
        {
            return SqlSugarHelper.Db.Updateable(entity).AS(ProjectSugar.TableName<T>(projectId)).ExecuteCommand();
        }
        public static int Update<T>(string projectId, List<T> list) where T : class, new()
        {
            return list == null || list.Count == 0 ? 0 : SqlSugarHelper.Db.Updateable(list).AS(ProjectSugar.TableName<T>(projectId)).ExecuteCommand();
        }
        /// <summary>
        /// Only rows matching where are deleted, and only in this project's table.
        /// </summary>
        public static int Delete<T>(string projectId, Expression<Func<T, bool>> where) where T : class, new()
        {
            return SqlSugarHelper.Db.Deleteable<T>().AS(ProjectSugar.TableName<T>(projectId)).Where(where).ExecuteCommand();
        }
    }
}
