/*
 * Implements ICache on top of one RedisCache instance: each read, write, remove, flush and lock
 * call is forwarded to it unchanged. Key handling, serialization, expiry and locking behaviour
 * therefore all come from RedisCache, and this class holds no state besides that instance.
 */
using StackExchange.Redis;
using System;
using System.Threading.Tasks;

namespace obmevex.cache
{
    public class CacheByRedis: ICache
    {
        /// <summary>
        /// Created per CacheByRedis instance instead of being injected, and shared by every member
        /// below.
        /// </summary>
        private readonly RedisCache redisCache = new RedisCache();

        public T Read<T>(string key) where T : class
        {
            return redisCache.StringGet<T>(key);
        }

        public void Write<T>(string key, T value) where T : class
        {
            // The overload without a lifetime passes null as the expiry, leaving RedisCache to
            // decide what a missing expiry means.
            redisCache.StringSet<T>(key, value, null);
        }

        public void Write<T>(string key, T value, TimeSpan expireTime) where T : class
        {
            redisCache.StringSet<T>(key, value, expireTime);
        }

        public void Remove(string key, string tenantNo = null)
        {
            redisCache.KeyDelete(key, tenantNo);
        }

        public Task<T> ReadAsync<T>(string key) where T : class
        {
            return redisCache.StringGetAsync<T>(key);
        }

        public async Task WriteAsync<T>(string key, T value) where T : class
        {
            await redisCache.StringSetAsync<T>(key, value, null);
        }

        public async Task WriteAsync<T>(string key, T value, TimeSpan timeSpan) where T : class
        {
            await redisCache.StringSetAsync<T>(key, value, timeSpan);
        }

        public async Task RemoveAsync(string key, string tenantNo = null)
        {
            await redisCache.KeyDeleteAsync(key, tenantNo);
        }

        public void RemoveAll()
        {
            // RemoveAll maps to FlushDatabase rather than to deletes of individual keys.
            redisCache.FlushDatabase();
        }

        /// <summary>
        /// 加锁
        /// </summary>
        public Task<T> Lock<T>(string id, Func<string, Task<T>> func, string key = "obmevex")
        {
            // The three Lock overloads differ only in the callback shape (async with a result,
            // async without one, synchronous bool), and each passes id, func and key straight
            // through.
            return redisCache.Lock<T>(id, func, key);
        }

        /// <summary>
        /// 加锁
        /// </summary>
        public Task Lock(string id, Func<string, Task> func, string key = "obmevex")
        {
            return redisCache.Lock(id, func, key);
        }

        /// <summary>
        /// 加锁
        /// </summary>
        public bool Lock(string id, Func<string, Boolean> func, string key = "obmevex")
        {
            return redisCache.Lock(id, func, key);
        }
    }
}
