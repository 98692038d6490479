using Microsoft.Extensions.Configuration;
using System;

namespace obmevex.util
{
    /// <summary>
    /// 配置: ServerOp is read once from the "ServerOp" section of the program's settings.
    /// </summary>
    public class ConfigHelper
    {
        private static IConfiguration _configuration;
        private static ServerOp _serverOp;

        /// <summary>
        /// The program's settings; the start sets them, otherwise appsettings.json beside the program
        /// and the environment are read.
        /// </summary>
        public static IConfiguration Configuration
        {
            get
            {
                return _configuration ??= new ConfigurationBuilder().SetBasePath(AppContext.BaseDirectory)
                    .AddJsonFile("appsettings.json", true).AddEnvironmentVariables().Build();
            }
            set { _configuration = value; _serverOp = null; }
        }

        public static ServerOp GetConfig()
        {
            return _serverOp ??= Configuration.GetSection("ServerOp").Get<ServerOp>() ?? new ServerOp();
        }
    }
}
