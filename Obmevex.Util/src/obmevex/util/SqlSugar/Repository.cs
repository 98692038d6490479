using SqlSugar;

namespace Obmevex.Util.SqlSugar
{
    /// <summary>
    /// 单表仓储：在 SqlSugarHelper.Db 上操作 T 的表
    /// </summary>
    public partial class Repository<T> : SimpleClient<T> where T : class, new()
    {
        public Repository() : base(SqlSugarHelper.Db) { }
    }
}
