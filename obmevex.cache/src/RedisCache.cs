/*
 * Stores cache values in Redis as JSON strings under names built by Key, and provides distributed
 * locks. All instances share one lazily opened connection and use the database numbered
 * RedisDbNum. Reads return null when a key is missing or empty. Lock waits for a token-owned Redis
 * lock, runs the caller's func, and releases the lock in a finally block.
 */
using obmevex.util;
using StackExchange.Redis;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace obmevex.cache
{
    /// <summary>
    /// Redis操作 for CacheByRedis: values as JSON strings, keys prefixed by RedisPrev and the
    /// context tenant, database RedisDbNum on RedisExchangeHosts.
    /// </summary>
    public class RedisCache
    {
        /// <summary>
        /// Opened on first use and shared by all instances. AllowAdmin is needed for the server
        /// flush that FlushDatabase issues.
        /// </summary>
        private static readonly Lazy<ConnectionMultiplexer> _connection = new Lazy<ConnectionMultiplexer>(() =>
        {
            var options = ConfigurationOptions.Parse(ConfigHelper.GetConfig().RedisExchangeHosts);
            options.AllowAdmin = true;
            return ConnectionMultiplexer.Connect(options);
        });

        /// <summary>
        /// Reads the configuration on each access, so RedisDbNum is looked up every time.
        /// </summary>
        private IDatabase Db => _connection.Value.GetDatabase(ConfigHelper.GetConfig().RedisDbNum);

        private static string Key(string key, string tenantNo = null)
        {
            // An explicit tenantNo wins; otherwise the tenant comes from the context. Example:
            // prefix "p:", tenant "t1" and key "user" give "p:t1_user". A host or empty tenant
            // gives "p:user".
            tenantNo ??= ContextHelper.GetItem("TenantNo") as string;
            if (!string.IsNullOrEmpty(tenantNo) && tenantNo != "host")
            {
                key = tenantNo + "_" + key;
            }
            return ConfigHelper.GetConfig().RedisPrev + key;
        }

        public T StringGet<T>(string key) where T : class
        {
            string value = Db.StringGet(Key(key));
            // A missing key yields a null or empty string, which returns null instead of being
            // deserialized.
            return string.IsNullOrEmpty(value) ? null : value.ToObject<T>();
        }

        public async Task<T> StringGetAsync<T>(string key) where T : class
        {
            string value = await Db.StringGetAsync(Key(key));
            return string.IsNullOrEmpty(value) ? null : value.ToObject<T>();
        }

        public bool StringSet<T>(string key, T value, TimeSpan? expiry) where T : class
        {
            // A null expiry stores the value without a time limit.
            return Db.StringSet(Key(key), value.ToJson(), expiry);
        }

        public Task<bool> StringSetAsync<T>(string key, T value, TimeSpan? expiry) where T : class
        {
            return Db.StringSetAsync(Key(key), value.ToJson(), expiry);
        }

        public bool KeyDelete(string key, string tenantNo = null)
        {
            return Db.KeyDelete(Key(key, tenantNo));
        }

        public Task<bool> KeyDeleteAsync(string key, string tenantNo = null)
        {
            return Db.KeyDeleteAsync(Key(key, tenantNo));
        }

        /// <summary>
        /// Clears the configured database number on every endpoint of the connection.
        /// </summary>
        public void FlushDatabase()
        {
            foreach (var endPoint in _connection.Value.GetEndPoints())
            {
                _connection.Value.GetServer(endPoint).FlushDatabase(ConfigHelper.GetConfig().RedisDbNum);
            }
        }

        /// <summary>加锁: waits for the Redis lock of key+id, runs func, then releases the lock</summary>
        public async Task<T> Lock<T>(string id, Func<string, Task<T>> func, string key)
        {
            // The random token lets release remove only the lock this call took. The lock key
            // combines key and id under the context tenant.
            string lockKey = Key(key + id), token = Guid.NewGuid().ToString();
            // Polls every 10 ms until taken. The lock expires after one minute, so if func runs
            // longer, another caller may acquire it.
            while (!await Db.LockTakeAsync(lockKey, token, TimeSpan.FromMinutes(1)))
            {
                await Task.Delay(10);
            }
            try
            {
                return await func(id);
            }
            finally
            {
                // Released in finally, so an exception from func still frees the lock.
                await Db.LockReleaseAsync(lockKey, token);
            }
        }

        public Task Lock(string id, Func<string, Task> func, string key)
        {
            // Adapts a result-less func to the generic overload by returning a dummy true.
            return Lock<bool>(id, async s => { await func(s); return true; }, key);
        }

        public bool Lock(string id, Func<string, bool> func, string key)
        {
            string lockKey = Key(key + id), token = Guid.NewGuid().ToString();
            // Same loop as the async form, but it blocks the thread with Thread.Sleep while
            // waiting.
            while (!Db.LockTake(lockKey, token, TimeSpan.FromMinutes(1)))
            {
                Thread.Sleep(10);
            }
            try
            {
                return func(id);
            }
            finally
            {
                Db.LockRelease(lockKey, token);
            }
        }
    }
}
