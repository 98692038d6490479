/*
 * Builds the FreeSql instance for the configured database and registers it with MultiFreeSql,
 * keyed by the connection string. Register reads the server options once, then passes a factory
 * delegate that creates the instance. When dbIsDev is set, that delegate logs SQL to the console.
 * It also installs mapping hooks that take table names from MyTableAttribute, and uppercases table
 * and column names only for Oracle.
 */
using Autofac;
using System;
using obmevex.util;
using System.Linq;

namespace obmevex.database
{
    /// <summary>
    /// 数据库注册
    /// </summary>
    public class DbRegister
    {
        /// <summary>
        /// 注册
        /// </summary>
        /// <param name="builder">依赖注入</param>
        public static void Register(ContainerBuilder builder)
        {
            ServerOp serverOp = ConfigHelper.GetConfig();

            // The connection string doubles as the key for this instance.
            MultiFreeSql<string>.Instance.Register(serverOp.dbConn, () =>
            {

                var freesqlBuilder = new FreeSql
                    .FreeSqlBuilder()
                    .UseConnectionString(DBCommonHelper.getDbType(serverOp.dbType), serverOp.dbConn);
                // In development mode each command's SQL text is written to the console before it
                // runs; the after-execution callback does nothing.
                if (serverOp.dbIsDev)
                {
                    freesqlBuilder.UseMonitorCommand(
                        cmd => Console.WriteLine(cmd.CommandText),//监听SQL命令对象，在执行前这些应用该功能         
                        (cmd, traceLog) => { }//获取执行中SQL， traceLog多线程执行时会乱的，不建议这里做输出
                        );
                }
                IFreeSql fsql = freesqlBuilder
                    .Build();

                // 全局设置 Table 映射名为 tablename
                if (DBCommonHelper.getDbType(serverOp.dbType) == FreeSql.DataType.Oracle)
                {
                    // Oracle folds unquoted identifiers to upper case, so the attribute's table
                    // name is uppercased; entities without MyTableAttribute keep FreeSql's default
                    // name.
                    fsql.Aop.ConfigEntity += new EventHandler<FreeSql.Aop.ConfigEntityEventArgs>((s, e) => {
                        MyTableAttribute tableAttribute = e.EntityType
                                .GetCustomAttributes(typeof(MyTableAttribute), false)
                                .FirstOrDefault() as MyTableAttribute;
                        if (tableAttribute != null)
                            e.ModifyResult.Name = tableAttribute.Name.ToUpper();
                    });

                    // Every property maps to an upper-case column name, e.g. userName becomes
                    // USERNAME.
                    fsql.Aop.ConfigEntityProperty += new EventHandler<FreeSql.Aop.ConfigEntityPropertyEventArgs>((s, e) => {
                        // 修改实体类的属性名
                        e.ModifyResult.Name = e.Property.Name.ToUpper();
                    });
                }
                else
                {
                    // Other databases use the attribute name unchanged and leave column names at
                    // their defaults.
                    fsql.Aop.ConfigEntity += new EventHandler<FreeSql.Aop.ConfigEntityEventArgs>((s, e) => {
                        MyTableAttribute tableAttribute = e.EntityType
                                .GetCustomAttributes(typeof(MyTableAttribute), false)
                                .FirstOrDefault() as MyTableAttribute;
                        if (tableAttribute != null)
                            e.ModifyResult.Name = tableAttribute.Name;
                    });
                }


                return fsql;
            });

        }

    }
}
