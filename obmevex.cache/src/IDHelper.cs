/*
 * Builds long IDs from the local time to the second plus a per-second counter kept in a static
 * dictionary. The counter update runs inside an ICache lock resolved from IocManager and keyed by
 * the timestamp.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace obmevex.cache
{
    /// <summary>
    /// 主键管理类
    /// </summary>
    public class IDHelper
    {
        private static readonly ConcurrentDictionary<string, int> numList = new ConcurrentDictionary<string, int>();

        /// <summary>
        /// 获取id
        /// 时间戳+4位自增数
        /// </summary>
        public static long GetID()
        {
            string id = DateTime.Now.ToString("yyyyMMddHHmmss");
            long idNum = Convert.ToInt64(id);
            var iCache = IocManager.Instance.GetService<ICache>();
            string res = id;
            iCache.Lock(id, _ =>
            {
                var num = 1;
                // The first call in a second gets 1, and later calls remove the entry and re-add
                // it incremented, so the third call in the same second gets 3.
                if (numList.ContainsKey(id))
                {
                    numList.TryRemove(id, out num);
                    num++;
                }
                // From 10000 on nothing is appended, and the bare timestamp is returned as the ID.
                if (num < 10000)
                {
                    res += Str.NumToStr(num, 4);
                }
                numList.TryAdd(id, num);
                var delIds = numList.Keys.ToList();
                foreach (var delId in delIds)
                {
                    // Drops counters whose timestamp number is more than 60 below the current one,
                    // which keeps the dictionary small.
                    if (idNum - 60 > Convert.ToInt64(delId))
                    {
                        numList.TryRemove(delId, out num);
                    }
                }
                return true;
            }, "obmevex");
            return Convert.ToInt64(res);
        }
    }
}
