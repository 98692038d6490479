namespace Obmevex.DataBase
{
    /// <summary>
    /// SQL 拼接帮助
    /// </summary>
    public static class SqlHelper
    {
        /// <summary>
        /// 分页语句：按 orderField 排序后取第 pageIndex 页（从 1 开始，每页 pageSize 条）；
        /// ROW_NUMBER() OVER 在 SQL Server 与 MariaDB 都可用；orderField 为空时不定序
        /// </summary>
        public static string SqlPageSql(string strSql, string orderField, bool isAsc, int pageSize, int pageIndex)
        {
            string order = string.IsNullOrWhiteSpace(orderField) ? "(SELECT 0)" : orderField + (isAsc ? " ASC" : " DESC");
            int start = (pageIndex - 1) * pageSize;
            return "SELECT * FROM (SELECT ROW_NUMBER() OVER (ORDER BY " + order + ") AS rowNum, t.* FROM (" + strSql + ") t) n WHERE n.rowNum > "
                + start + " AND n.rowNum <= " + (start + pageSize);
        }
    }
}
