/*
 * Implements ICache over IMemoryCache, storing values as JSON strings under keys prefixed with the
 * current tenant number. Entries written here carry an expiration token from one static
 * CancellationTokenSource, so RemoveAll evicts them together by cancelling it and starting a new
 * one. Lock runs a callback while holding in-process FIFO locks: each comma-separated id gets a
 * ticket queue in a static dictionary, and the caller enqueues a ticket per id. It then polls
 * until its tickets head every queue, runs the callback and dequeues.
 */
using obmevex.util;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Primitives;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace obmevex.cache
{
    /// <summary>
    /// 内存缓存
    /// </summary>
    public class MemoryCache : ICache
    {
        /// <summary>
        /// Static, so one RemoveAll call affects entries written through every MemoryCache
        /// instance; it is replaced after each cancellation.
        /// </summary>
        private static CancellationTokenSource _resetCacheToken = new CancellationTokenSource();
        private readonly IMemoryCache _memoryCache;
        /// <summary>
        /// Maps the tenant-prefixed lock key plus a lock id to a queue of tickets; whoever's ticket
        /// is at the head holds that lock.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ConcurrentQueue<string>> queueDic = new ConcurrentDictionary<string, ConcurrentQueue<string>>();

        public MemoryCache(IMemoryCache memoryCache)
        {
            _memoryCache = memoryCache;
        }

        public T Read<T>(string key) where T : class
        {
            key = AddSysCustomKey(key);
            // A missing entry and an empty string both yield default(T), which is null since T is
            // a class.
            string res = _memoryCache.Get<string>(key);
            if (string.IsNullOrEmpty(res))
            {
                return default(T);
            }
            return res.ToObject<T>();
        }

        public void Write<T>(string key, T value) where T : class
        {
            key = AddSysCustomKey(key);
            var options = new MemoryCacheEntryOptions().SetPriority(CacheItemPriority.Normal);
            // Ties the entry to the current reset token, so RemoveAll cancelling that token evicts
            // it.
            options.AddExpirationToken(new CancellationChangeToken(_resetCacheToken.Token));
            string val = value.ToJson();
            _memoryCache.Set(key, val, options);
        }

        public void Write<T>(string key, T value, TimeSpan timeSpan) where T : class
        {
            key = AddSysCustomKey(key);
            string val = value.ToJson();
            var options = new MemoryCacheEntryOptions().SetPriority(CacheItemPriority.Normal);
            options.AddExpirationToken(new CancellationChangeToken(_resetCacheToken.Token));
            // Absolute expiry counted from now; the reset token can still evict the entry earlier.
            options.AbsoluteExpirationRelativeToNow = timeSpan;
            _memoryCache.Set(key, val, options);
        }

        public void Remove(string key, string tenantNo = null)
        {
            // Unlike Read and Write, Remove accepts an explicit tenantNo, so another tenant's
            // entry can be removed; when tenantNo is null or empty, the context tenant is used.
            key = AddSysCustomKey(key, tenantNo);
            _memoryCache.Remove(key);
        }

        public void RemoveAll()
        {
            // Only cancels a source that is still live, which fires every linked entry's change
            // token, and then disposes it. A new source is created in all cases so later writes
            // get a fresh token.
            if (_resetCacheToken != null && !_resetCacheToken.IsCancellationRequested && _resetCacheToken.Token.CanBeCanceled)
            {
                _resetCacheToken.Cancel();
                _resetCacheToken.Dispose();
            }

            _resetCacheToken = new CancellationTokenSource();
        }

        public Task<T> ReadAsync<T>(string key) where T : class
        {
            key = AddSysCustomKey(key);
            _memoryCache.TryGetValue(key, out string res);
            T myObject = null;
            if (!string.IsNullOrEmpty(res))
            {
                myObject = res.ToObject<T>();
            }
            return Task.FromResult(myObject);
        }

        public Task WriteAsync<T>(string key, T value) where T : class
        {
            key = AddSysCustomKey(key);
            var options = new MemoryCacheEntryOptions().SetPriority(CacheItemPriority.Normal);
            options.AddExpirationToken(new CancellationChangeToken(_resetCacheToken.Token));
            string val = value.ToJson();
            _memoryCache.Set(key, val, options);
            return Task.CompletedTask;
        }

        public Task WriteAsync<T>(string key, T value, TimeSpan timeSpan) where T : class
        {
            key = AddSysCustomKey(key);
            string val = value.ToJson();
            var options = new MemoryCacheEntryOptions().SetPriority(CacheItemPriority.Normal);
            options.AddExpirationToken(new CancellationChangeToken(_resetCacheToken.Token));
            options.AbsoluteExpirationRelativeToNow = timeSpan;
            _memoryCache.Set(key, val, options);
            return Task.CompletedTask;
        }

        public Task RemoveAsync(string key, string tenantNo = null)
        {
            key = AddSysCustomKey(key, tenantNo);
            _memoryCache.Remove(key);
            return Task.CompletedTask;
        }

        /// <summary>
        /// 加锁
        /// </summary>
        public async Task<T> Lock<T>(string id, Func<string, Task<T>> func, string key = "obmevex")
        {
            key = AddSysCustomKey(key);
            // Comma-separated ids lock several resources at once: id "a,b" with key "obmevex" and
            // tenant "t1" waits on queues "t1_obmevexa" and "t1_obmevexb". The func still receives
            // the whole id string.
            string[] ids = id.Split(",");
            Lock(key, ids);
            // Acquisition sits outside the try and release in the finally, so the tickets are
            // dequeued even when func throws.
            try
            {
                return await func(id);
            }
            finally
            {
                LockRelease(key, ids);
            }
        }

        /// <summary>
        /// 加锁
        /// </summary>
        public async Task Lock(string id, Func<string, Task> func, string key = "obmevex")
        {
            key = AddSysCustomKey(key);
            string[] ids = id.Split(",");
            Lock(key, ids);
            try
            {
                await func(id);
            }
            finally
            {
                LockRelease(key, ids);
            }
        }

        /// <summary>
        /// 加锁
        /// </summary>
        public bool Lock(string id, Func<string, Boolean> func, string key = "obmevex")
        {
            key = AddSysCustomKey(key);
            string[] ids = id.Split(",");
            Lock(key, ids);
            try
            {
                return func(id);
            }
            finally
            {
                LockRelease(key, ids);
            }
        }

        #region 私有方法
        private Dictionary<string, string> Lock(string key, string[] ids)
        {
            var ticketDic = new Dictionary<string, string>();
            foreach (string lockId in ids)
            {
                // Creates the queue for a new key on first use; concurrent first callers end up
                // sharing the one queue that GetOrAdd keeps.
                var queue = queueDic.GetOrAdd(key + lockId, new ConcurrentQueue<string>());
                var ticket = Guid.NewGuid().ToString();
                ticketDic.Add(lockId, ticket);
                queue.Enqueue(ticket);
            }

            // Polls every 10 ms, blocking the thread, until this caller's ticket is at the head of
            // every queue it joined. Within one queue, tickets are served in the order they were
            // enqueued.
            while (true)
            {
                bool canRun = true;
                foreach (string lockId in ids)
                {
                    queueDic.TryGetValue(key + lockId, out var queue);
                    queue.TryPeek(out var queueId);

                    if (ticketDic[lockId] != queueId)
                    {
                        canRun = false;
                    }
                }
                if (canRun)
                {
                    break;
                }
                else
                {
                    Thread.Sleep(10);
                }
            }
            return ticketDic;
        }

        private void LockRelease(string key, string[] ids)
        {
            foreach (var lockId in ids)
            {
                queueDic.TryGetValue(key + lockId, out var queue);
                // Removes the head ticket of each queue, which is this caller's own since it held
                // the head, so the next queued ticket can proceed.
                queue.TryDequeue(out var queueId);
            }
        }

        /// <summary>
        /// 添加系统通用的Key
        /// </summary>
        private string AddSysCustomKey(string oldKey, string tenantNo = null)
        {
            if (string.IsNullOrEmpty(tenantNo))
            {
                // With no explicit tenant, the tenant comes from the context item "TenantNo", and
                // "host" counts as no tenant. For example, tenant "t1" and key "user" give
                // "t1_user", while "host" or no tenant leaves "user".
                tenantNo = ContextHelper.GetItem("TenantNo") as string;
                if (tenantNo == "host")
                {
                    tenantNo = "";
                }
            }
            if (!string.IsNullOrEmpty(tenantNo))
            {
                oldKey = tenantNo + "_" + oldKey;
            }
            return oldKey;
        }
        #endregion
    }
}
