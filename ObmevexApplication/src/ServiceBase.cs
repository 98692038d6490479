using obmevex.database;
using obmevex.util;
using SqlSugar;
using System.Collections.Generic;
using System.Linq;

namespace obmevex.application
{
    /// <summary>
    /// 服务层基类
    /// </summary>
    public abstract class ServiceBase
    {
        /// <summary>
        /// 主库仓储: a new repository on the database the settings name (dbType, dbConn; read
        /// replicas from DbConnSlave, a JSON list of SlaveModel, when IsSlave is on).
        /// </summary>
        protected IRepository BaseRepository()
        {
            ServerOp serverOp = ConfigHelper.GetConfig();
            List<SlaveConnectionConfig> slaves = serverOp.IsSlave && !string.IsNullOrEmpty(serverOp.DbConnSlave)
                ? serverOp.DbConnSlave.ToObject<List<SlaveModel>>().Select(s => new SlaveConnectionConfig { ConnectionString = s.DbConnection, HitRate = s.HitRate }).ToList()
                : null;
            return new Repository(new DataBase(DBCommonHelper.GetDbType(serverOp.dbType), serverOp.dbConn, serverOp.IsSlave, slaves));
        }

        /// <summary>
        /// 当前用户Id: the request context's userId (null when the context holds none)
        /// </summary>
        protected string GetUserId()
        {
            return ContextHelper.GetItem("userId") as string;
        }
    }
}
