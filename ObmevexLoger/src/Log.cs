/*
 * Wraps a log4net logger behind Info and Error; LogFactory loads log4net's configuration from the
 * application config file once, before handing out the first logger.
 */
using log4net;
using System;

namespace Obmevex.Loger
{
    /// <summary>
    /// 日志（log4net 的 ILog）
    /// </summary>
    public class Log
    {
        private readonly ILog logger;

        public Log(ILog log)
        {
            this.logger = log;
        }

        public void Info(object message) { logger.Info(message); }
        public void Error(object message) { logger.Error(message); }
    }

    /// <summary>
    /// 取日志对象。log4net 的配置在应用配置文件（Web.config 的 log4net 节）里，第一次取日志时载入
    /// </summary>
    public static class LogFactory
    {
        static LogFactory()
        {
            // The static constructor runs once, before the first GetLogger call.
            log4net.Config.XmlConfigurator.Configure();
        }

        public static Log GetLogger(string name)
        {
            // Loggers are looked up by name in this assembly's log4net repository.
            return new Log(LogManager.GetLogger(typeof(LogFactory).Assembly, name));
        }
    }
}
