/*
 * Applies ordering and optional paging to a SqlSugar query built elsewhere.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 列表与分页：pagination 为空时取全部；否则按 sidx/sord 排序取一页，并回填 records
    /// </summary>
    public static class ProjectSugarPage
    {
        public static List<T> Page<T>(ISugarQueryable<T> query, Pagination pagination, string defaultOrder)
        {
            string order = defaultOrder;
            // sidx is used as the order column only when it is a plain identifier, because it goes
            // into the SQL text; otherwise defaultOrder stays. Any sord other than DESC, in any
            // case, sorts ascending.
            if (pagination != null && !string.IsNullOrWhiteSpace(pagination.sidx) && Regex.IsMatch(pagination.sidx.Trim(), "^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                order = pagination.sidx.Trim() + (string.Equals(pagination.sord?.Trim(), "DESC", System.StringComparison.OrdinalIgnoreCase) ? " DESC" : " ASC");
            }
            if (!string.IsNullOrEmpty(order))
            {
                query = query.OrderBy(order);
            }
            if (pagination == null)
            {
                return query.ToList();
            }
            int total = 0;
            // ToPageList fills total with the row count before paging, and it is written back so
            // the caller's pagination carries the record count.
            var list = query.ToPageList(pagination.page, pagination.rows, ref total);
            pagination.records = total;
            return list;
        }
    }
}
