/*
 * Static factory methods that each return a newly constructed cache object, so separate calls
 * never share an instance and callers depend only on the cache interfaces.
 */
using Obmevex.Cache.Base;
using Obmevex.Cache.Local;
using Obmevex.Cache.Redis;

namespace Obmevex.Cache.Factory
{
    public class CacheFactory
    {
        /// <summary>
        /// 默认使用Redis缓存
        /// </summary>
        public static ICache CaChe()
        {
            return new CacheByRedis();
        }       

        /// <summary>
        /// 创建有栈操作缓存(如队列)
        /// </summary>
        public static IStackCache StackCaChe()
        {
            return new StackCacheByRedis();
        }

        /// <summary>
        /// Web缓存对象，只是用于本地测试，不支持负载均衡
        /// </summary>
        public static IStackCache WebCache()
        {
            // Typed as IStackCache, the same type StackCaChe returns, so callers can switch
            // between the two without other changes.
            return new WebCachingCache();
        }
    }
}
