/*
 * Stores and reads values as JSON strings in Redis through the shared RedisConnection. Each call
 * picks a logical database by dbId, which is 6 when not given, and Read gives null for a missing
 * key or an empty value.
 */
using Obmevex.Cache.Base;
using System;

namespace Obmevex.Cache.Redis
{
    /// <summary>
    /// Redis 键值缓存
    /// </summary>
    public class CacheByRedis : ICache
    {
        public T Read<T>(string cacheKey, int dbId = 6) where T : class
        {
            return RedisConnection.FromValue<T>(RedisConnection.Db(dbId).StringGet(cacheKey));
        }

        public void Write<T>(string cacheKey, T value, int dbId = 6) where T : class
        {
            RedisConnection.Db(dbId).StringSet(cacheKey, RedisConnection.ToValue(value));
        }

        public void Write<T>(string cacheKey, T value, TimeSpan timeSpan, int dbId = 6) where T : class
        {
            RedisConnection.Db(dbId).StringSet(cacheKey, RedisConnection.ToValue(value), timeSpan);
        }

        public void Remove(string cacheKey, int dbId = 6)
        {
            RedisConnection.Db(dbId).KeyDelete(cacheKey);
        }

        public void RemoveAll(int dbId = 6)
        {
            // FlushDatabase empties the whole numbered database on the first configured endpoint,
            // including keys not written here; it is an admin command, which RedisConnection
            // enables.
            RedisConnection.Server.FlushDatabase(dbId);
        }
    }
}
