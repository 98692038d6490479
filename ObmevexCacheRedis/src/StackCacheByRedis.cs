/*
 * Adds key listing, batch reads and Redis list operations to the string cache, all fixed on
 * database 6. List elements are JSON texts appended at the right, so index 0 is the oldest, and
 * reads turn each element back into T through RedisConnection.FromValue.
 */
using Obmevex.Cache.Base;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Cache.Redis
{
    /// <summary>
    /// Redis 缓存，带列表操作（列表在默认库 6）
    /// </summary>
    public class StackCacheByRedis : CacheByRedis, IStackCache
    {
        /// <summary>
        /// Same number as the base class default, so GetCache and Read without dbId reach the same
        /// data.
        /// </summary>
        private const int ListDb = 6;

        public List<string> GetAllKeys()
        {
            // Walks every key of database 6 on the first endpoint, not only list keys.
            return RedisConnection.Server.Keys(ListDb).Select(k => k.ToString()).ToList();
        }

        public T GetCache<T>(string cacheKey) where T : class
        {
            return Read<T>(cacheKey, ListDb);
        }

        public List<T> GetListForKeys<T>(IEnumerable<string> keys)
        {
            // One multi-key GET; keys with no value come back null and are dropped on the next
            // line, so the result can be shorter than keys and its positions need not match them.
            RedisValue[] values = RedisConnection.Db(ListDb).StringGet(keys.Select(k => (RedisKey)k).ToArray());
            return values.Where(v => !v.IsNullOrEmpty).Select(v => RedisConnection.FromValue<T>(v)).ToList();
        }

        public void List_Add<T>(string key, T t) where T : class
        {
            RedisConnection.Db(ListDb).ListRightPush(key, RedisConnection.ToValue(t));
        }

        public long List_Count(string key)
        {
            return RedisConnection.Db(ListDb).ListLength(key);
        }

        public List<T> List_GetList<T>(string key)
        {
            // Stop index -1 means the last element, so 0..-1 is the whole list.
            return Range<T>(key, 0, -1);
        }

        public List<T> List_GetList<T>(string key, int pageIndex, int pageSize)
        {
            // Pages are 1-based: pageIndex 2 with pageSize 10 gives start 10 and stop 19. The long
            // cast makes the multiplication run in 64 bits.
            long start = (long)(pageIndex - 1) * pageSize;
            return Range<T>(key, start, start + pageSize - 1);
        }

        public List<T> List_GetRange<T>(string key, int start, int count)
        {
            // Both ends are inclusive: start 5 with count 3 reads indexes 5..7, and count 0 puts
            // stop below start, which gives an empty list.
            return Range<T>(key, start, (long)start + count - 1);
        }

        public bool List_Remove<T>(string key, T t) where T : class
        {
            // Removes every element equal to the serialized text of t, so t must serialize to
            // exactly the stored JSON; returns true if at least one element was removed.
            return RedisConnection.Db(ListDb).ListRemove(key, RedisConnection.ToValue(t)) > 0;
        }

        public void List_RemoveAll<T>(string key)
        {
            RedisConnection.Db(ListDb).KeyDelete(key);
        }

        public void List_SetExpire(string key, DateTime datetime)
        {
            // Sets an absolute point in time as the expiry of the list key.
            RedisConnection.Db(ListDb).KeyExpire(key, datetime);
        }

        private static List<T> Range<T>(string key, long start, long stop)
        {
            // Shared by the read methods; Redis treats start and stop as inclusive and counts
            // negative indexes from the end.
            return RedisConnection.Db(ListDb).ListRange(key, start, stop).Select(v => RedisConnection.FromValue<T>(v)).ToList();
        }
    }
}
