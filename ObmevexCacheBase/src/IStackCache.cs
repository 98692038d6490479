/*
 * Extends ICache with key listing, multi-key reads and list operations on cached values, and names
 * the cache database numbers in CacheId. CacheId.user equals the default dbId of 6 that the ICache
 * methods use.
 */
using System;
using System.Collections.Generic;

namespace Obmevex.Cache.Base
{
    /// <summary>
    /// 带列表（栈、队列）操作的缓存
    /// </summary>
    public interface IStackCache : ICache
    {
        List<string> GetAllKeys();
        T GetCache<T>(string cacheKey) where T : class;
        List<T> GetListForKeys<T>(IEnumerable<string> keys);
        /// <summary>加到列表尾</summary>
        void List_Add<T>(string key, T t) where T : class;
        long List_Count(string key);
        /// <summary>
        /// The whole list under key, in stored order.
        /// </summary>
        List<T> List_GetList<T>(string key);
        /// <summary>取一页（pageIndex 从 1 开始）</summary>
        List<T> List_GetList<T>(string key, int pageIndex, int pageSize);
        List<T> List_GetRange<T>(string key, int start, int count);
        bool List_Remove<T>(string key, T t) where T : class;
        void List_RemoveAll<T>(string key);
        /// <summary>
        /// Sets an absolute expiry time, unlike ICache.Write, which takes a time span.
        /// </summary>
        void List_SetExpire(string key, DateTime datetime);
    }

    /// <summary>
    /// 各类缓存所在的库号
    /// </summary>
    public static class CacheId
    {
        /// <summary>用户</summary>
        public const int user = 6;
    }
}
