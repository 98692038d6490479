using System;

namespace Obmevex.Cache.Base
{
    /// <summary>
    /// 键值缓存。dbId 为缓存库号（Redis 的 db），本地缓存不用它
    /// </summary>
    public interface ICache
    {
        /// <summary>读；没有时为 null</summary>
        T Read<T>(string cacheKey, int dbId = 6) where T : class;
        /// <summary>写，不过期</summary>
        void Write<T>(string cacheKey, T value, int dbId = 6) where T : class;
        /// <summary>写，timeSpan 后过期</summary>
        void Write<T>(string cacheKey, T value, TimeSpan timeSpan, int dbId = 6) where T : class;
        void Remove(string cacheKey, int dbId = 6);
        /// <summary>清空缓存库</summary>
        void RemoveAll(int dbId = 6);
    }
}
