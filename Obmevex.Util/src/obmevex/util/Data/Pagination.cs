namespace Obmevex.Util
{
    /// <summary>
    /// 分页参数：grid 送来 rows/page/sidx/sord，查询回填 records（总条数）与 total（总页数）
    /// </summary>
    public class Pagination
    {
        public Pagination()
        {
            rows = 100;
            page = 1;
            sidx = "";
            sord = "ASC";
        }
        /// <summary>每页行数</summary>
        public int rows { get; set; }
        /// <summary>当前页（从1开始）</summary>
        public int page { get; set; }
        /// <summary>排序列</summary>
        public string sidx { get; set; }
        /// <summary>排序类型</summary>
        public string sord { get; set; }
        /// <summary>总记录数</summary>
        public int records { get; set; }
        private int _total;
        /// <summary>总页数：有 records 时由 records 与 rows 算出，否则为所赋的值</summary>
        public int total
        {
            get
            {
                if (records > 0 && rows > 0) return records % rows == 0 ? records / rows : records / rows + 1;
                return _total;
            }
            set { _total = value; }
        }
    }
}
