namespace obmevex.util
{
    /// <summary>
    /// 分页参数: rows per page, page from 1, sort field and order; the repository writes records.
    /// </summary>
    public class Pagination
    {
        /// <summary>每页行数</summary>
        public int rows { get; set; }
        /// <summary>当前页</summary>
        public int page { get; set; }
        /// <summary>排序列</summary>
        public string sidx { get; set; }
        /// <summary>排序类型</summary>
        public string sord { get; set; }
        /// <summary>总记录数</summary>
        public long records { get; set; }
        /// <summary>总页数: records divided by rows, rounded up; 0 when there are no rows.</summary>
        public int total
        {
            get { return records > 0 && rows > 0 ? (int)((records + rows - 1) / rows) : 0; }
        }
    }
}
