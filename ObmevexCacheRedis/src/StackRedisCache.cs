/*
 * Reads and writes JSON-serialized values in Redis database 0, both as plain strings and as fields
 * of hashes, with expiries given as points in time.
 */
using System;

namespace Obmevex.Cache.Redis
{
    /// <summary>
    /// Redis 的静态用法（默认库 0）：字符串与哈希
    /// </summary>
    public static class StackRedisCache
    {
        private const int Db = 0;

        public static T Get<T>(string key)
        {
            return RedisConnection.FromValue<T>(RedisConnection.Db(Db).StringGet(key));
        }

        /// <summary>写，到 expiry 时过期</summary>
        public static bool Set<T>(string key, T value, DateTime expiry)
        {
            // The absolute time becomes a relative TTL measured against the local clock: an expiry
            // of 10:05 set at 10:00 stores a five-minute TTL.
            return RedisConnection.Db(Db).StringSet(key, RedisConnection.ToValue(value), expiry - DateTime.Now);
        }

        public static bool Hash_Exist<T>(string key, string dataKey)
        {
            return RedisConnection.Db(Db).HashExists(key, dataKey);
        }

        public static bool Hash_Set<T>(string key, string dataKey, T t)
        {
            // Returns true when the field is new and false when an existing field was overwritten.
            return RedisConnection.Db(Db).HashSet(key, dataKey, RedisConnection.ToValue(t));
        }

        public static bool Hash_SetExpire(string key, DateTime datetime)
        {
            // Returns false if the key does not exist.
            return RedisConnection.Db(Db).KeyExpire(key, datetime);
        }
    }
}
