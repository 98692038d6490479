/*
 * Stores and fetches objects by string key in the ASP.NET application cache, behind the
 * IStackCache and local-cache method sets. One static store backs every instance, so a write made
 * through one instance is seen by all the others. Reads return null on a miss, and writes replace
 * any entry under the same key. Entries either never expire or expire at a fixed point in time.
 */
using Obmevex.Cache.Base;
using System;
using System.Collections.Generic;
using System.Web;

namespace Obmevex.Cache.Local
{
    public class WebCachingCache : IStackCache
    {
        /// <summary>
        /// The field is static, so all instances share one store; HttpRuntime.Cache is the
        /// application-wide cache and can be reached outside a request as well.
        /// </summary>
        private static System.Web.Caching.Cache _webCache = HttpRuntime.Cache;
        #region IStackCache 成员

        public List<string> GetAllKeys()
        {
            List<string> list = new List<string>();
            // The enumerator yields key/value entries, and only the keys are copied out, in the
            // store's own enumeration order.
            var reader = _webCache.GetEnumerator();
            while (reader.MoveNext())
            {
                list.Add(reader.Key.ToString());
            }
            return list;
        }

        public T GetCache<T>(string cacheKey) where T : class
        {
            // A missing key reads as null, which leads to the null return below; an entry stored
            // under another type makes the cast throw InvalidCastException.
            if (_webCache[cacheKey] != null)
            {
                return (T)_webCache[cacheKey];
            }

            return null;
        }

        public List<T> GetListForKeys<T>(IEnumerable<string> keys)
        {
            throw new NotSupportedException();
        }

        public void List_Add<T>(string key, T t) where T : class
        {
            throw new NotSupportedException();
        }

        public long List_Count(string key)
        {
            throw new NotSupportedException();
        }

        public List<T> List_GetList<T>(string key)
        {
            throw new NotSupportedException();
        }

        public List<T> List_GetList<T>(string key, int pageIndex, int pageSize)
        {
            throw new NotSupportedException();
        }

        public List<T> List_GetRange<T>(string key, int start, int count)
        {
            throw new NotSupportedException();
        }

        public bool List_Remove<T>(string key, T t) where T : class
        {
            throw new NotSupportedException();
        }

        public void List_RemoveAll<T>(string key)
        {
            throw new NotSupportedException();
        }

        public void List_SetExpire(string key, DateTime datetime)
        {
            throw new NotSupportedException();
        }

        public T Read<T>(string cacheKey, int dbId = 6) where T : class
        {
            // Read works like GetCache: it returns null on a miss and casts the entry to T on a
            // hit.
            if (_webCache[cacheKey] != null)
            {
                return (T)_webCache[cacheKey];
            }

            return null;
        }

        public void Remove(string cacheKey, int dbId = 6)
        {
            _webCache.Remove(cacheKey);
        }

        public void Write<T>(string cacheKey, T value, int dbId = 6) where T : class
        {
            // Insert overwrites an existing entry with the same key, and with a null dependency
            // and no other arguments the entry gets no expiration.
            _webCache.Insert(cacheKey, value, null);
        }

        public void Write<T>(string cacheKey, T value, TimeSpan timeSpan, int dbId = 6) where T : class
        {
            // The TimeSpan becomes fractional minutes, so 90 seconds gives 1.5 minutes and the
            // entry expires 90 seconds after DateTime.Now. Sliding expiration is switched off
            // because the cache rejects absolute and sliding expiration set together.
            _webCache.Insert(cacheKey, value, null, DateTime.Now.AddMinutes(timeSpan.TotalSeconds / 60), System.Web.Caching.Cache.NoSlidingExpiration);
        }
        #endregion

        #region IStackCache 成员


        public void RemoveAll(int dbId = 6)
        {
            // Entries are removed key by key from the shared store, so this affects every instance
            // and not just this one.
            var reader = _webCache.GetEnumerator();
            while (reader.MoveNext())
            {
                _webCache.Remove(reader.Key.ToString());
            }
        }

        #endregion

        #region ILocalCache 成员
        /// <summary>
        /// 移除缓存
        /// </summary>
        /// <param name="cacheKey"></param>
        public void RemoveCache(string cacheKey)
        {
            _webCache.Remove(cacheKey);
        }
        /// <summary>
        /// 移除所有缓存
        /// </summary>
        public void RemoveCache()
        {
            var reader = _webCache.GetEnumerator();
            while (reader.MoveNext())
            {
                _webCache.Remove(reader.Key.ToString());
            }
        }
        /// <summary>
        /// 写入缓存
        /// </summary>
        /// <param name="value">对象</param>
        /// <param name="cacheKey">Key</param>
        public void WriteCache<T>(T value, string cacheKey) where T : class
        {
            _webCache.Insert(cacheKey, value, null);
        }
        /// <summary>
        /// 写入缓存
        /// </summary>
        /// <param name="value">对象</param>
        /// <param name="cacheKey">Key</param>
        /// <param name="expireTime">绝对时间</param>
        public void WriteCache<T>(T value, string cacheKey, DateTime expireTime) where T : class
        {
            // expireTime is taken as an absolute moment, and NoSlidingExpiration must accompany
            // it.
            _webCache.Insert(cacheKey, value, null, expireTime, System.Web.Caching.Cache.NoSlidingExpiration);
        }
        /// <summary>
        /// 写入缓存
        /// </summary>
        /// <param name="value">对象</param>
        /// <param name="cacheKey">Key</param>
        public void WriteCacheNoTime<T>(T value, string cacheKey) where T : class
        {
            // The two-argument Insert stores the value with no dependency and no expiration, the
            // same as WriteCache without a time.
            _webCache.Insert(cacheKey, value);
        }

        #endregion
    }
}
