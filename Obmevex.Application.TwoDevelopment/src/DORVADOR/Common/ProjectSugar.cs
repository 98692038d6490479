/*
 * Turns an entity type and a project id into a physical table name: the base name from the type's
 * SugarTable attribute, or the class name, followed by an underscore and the project's
 * ProjectIndex. Project indexes are read once from ec_project and cached for the life of the
 * process in a thread-safe dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Reflection;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 项目分表：DORVADOR 的业务表每个项目一张，表名为 ec_名称_项目序号（ec_project.ProjectIndex）。
    /// 项目为空时用不带序号的基础表（新建项目时据它建表、抄数据）。
    /// </summary>
    public static class ProjectSugar
    {
        /// <summary>
        /// Maps project id to ProjectIndex; entries are never removed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, int> projectIndexes = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// 实体 T 在项目 projectId 下的表名
        /// </summary>
        public static string TableName<T>(this string projectId)
        {
            string name = BaseName(typeof(T));
            if (string.IsNullOrEmpty(projectId))
            {
                return name;
            }
            // For example, ec_case with a project whose ProjectIndex is 3 gives ec_case_3.
            return name + "_" + GetProjectIndex(projectId);
        }

        /// <summary>
        /// 实体的基础表名（SugarTable 特性，没有时用类名）
        /// </summary>
        public static string BaseName(Type type)
        {
            return type.GetCustomAttribute<SugarTable>()?.TableName ?? type.Name;
        }

        /// <summary>
        /// 项目序号（项目不变，故记住）
        /// </summary>
        public static int GetProjectIndex(string projectId)
        {
            return projectIndexes.GetOrAdd(projectId, id =>
            {
                var project = SqlSugarHelper.Db.Queryable<ec_projectEntity>().First(x => x.ProjectId == id);
                if (project == null)
                {
                    // An unknown project throws, and because the factory failed nothing is cached,
                    // so a later call queries again.
                    throw new ExceptionEx("项目不存在：" + id, null);
                }
                return project.ProjectIndex;
            });
        }
    }
}
