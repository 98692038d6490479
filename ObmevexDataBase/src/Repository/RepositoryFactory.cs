namespace Obmevex.DataBase.Repository
{
    /// <summary>
    /// 仓储工厂：服务类继承它，用 BaseRepository("连接名") 取得该连接的仓储
    /// </summary>
    public class RepositoryFactory
    {
        /// <summary>
        /// 连接名为配置 connectionStrings 中的 name，缺省为 BaseDb
        /// </summary>
        public IRepository BaseRepository(string connString = "BaseDb")
        {
            return new Repository(connString);
        }
    }
}
