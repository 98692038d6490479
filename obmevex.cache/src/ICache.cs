/*
 * Declares the cache operations the rest of the program uses: typed read, write with optional
 * expiry, and tenant-aware remove, each in sync and async form. It also declares a full clear and
 * three Lock overloads.
 */
using System;
using System.Threading.Tasks;

namespace obmevex.cache
{
    /// <summary>
    /// 缓存接口: MemoryCache or CacheByRedis, as the CacheType setting chooses.
    /// </summary>
    public interface ICache
    {
        T Read<T>(string key) where T : class;
        void Write<T>(string key, T value) where T : class;
        void Write<T>(string key, T value, TimeSpan expireTime) where T : class;
        /// <summary>
        /// tenantNo is optional and defaults to null.
        /// </summary>
        void Remove(string key, string tenantNo = null);
        Task<T> ReadAsync<T>(string key) where T : class;
        Task WriteAsync<T>(string key, T value) where T : class;
        Task WriteAsync<T>(string key, T value, TimeSpan timeSpan) where T : class;
        Task RemoveAsync(string key, string tenantNo = null);
        void RemoveAll();
        /// <summary>
        /// Each Lock overload takes an id, a func that receives that id, and a key defaulting to
        /// "obmevex". The overloads differ only in sync, async, and async-with-result forms.
        /// </summary>
        Task<T> Lock<T>(string id, Func<string, Task<T>> func, string key = "obmevex");
        Task Lock(string id, Func<string, Task> func, string key = "obmevex");
        bool Lock(string id, Func<string, Boolean> func, string key = "obmevex");
    }
}
