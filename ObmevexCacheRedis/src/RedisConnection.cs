/*
 * Keeps one Redis multiplexer for the whole process, opened on first use and shared by every cache
 * class here, and converts values to and from JSON text for storage.
 */
using Newtonsoft.Json;
using StackExchange.Redis;
using System;
using System.Configuration;

namespace Obmevex.Cache.Redis
{
    /// <summary>
    /// 进程共用的 Redis 连接；地址取 appSettings 的 RedisExchangeHosts（没写时 127.0.0.1:6379）。
    /// 值以 JSON 文本存放。
    /// </summary>
    internal static class RedisConnection
    {
        /// <summary>
        /// Lazy's default mode is thread-safe: concurrent first callers get the same multiplexer,
        /// and an exception from Connect is cached and rethrown on every later access.
        /// </summary>
        private static readonly Lazy<ConnectionMultiplexer> connection = new Lazy<ConnectionMultiplexer>(() =>
        {
            var options = ConfigurationOptions.Parse(ConfigurationManager.AppSettings["RedisExchangeHosts"] ?? "127.0.0.1:6379");
            // Needed for FlushDatabase in RemoveAll, because the client refuses admin commands
            // without it.
            options.AllowAdmin = true;
            return ConnectionMultiplexer.Connect(options);
        });

        public static ConnectionMultiplexer Connection { get { return connection.Value; } }

        public static IDatabase Db(int dbId) { return Connection.GetDatabase(dbId); }

        public static IServer Server
        {
            // Only the first endpoint is used, so with several hosts configured, key scans and
            // flushes reach just that server.
            get { return Connection.GetServer(Connection.GetEndPoints()[0]); }
        }

        public static string ToValue<T>(T value) { return JsonConvert.SerializeObject(value); }

        public static T FromValue<T>(RedisValue value)
        {
            // A null or empty stored value maps to default(T), which is null for classes and the
            // default for value types, so an absent key and an empty string read alike.
            return value.IsNullOrEmpty ? default(T) : JsonConvert.DeserializeObject<T>(value.ToString());
        }
    }
}
