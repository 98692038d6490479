using System.Collections.Concurrent;
using System.Threading;

namespace obmevex.util
{
    /// <summary>
    /// 上下文数据: items of the current request (async flow); a new flow starts empty.
    /// </summary>
    public class ContextHelper
    {
        private static readonly AsyncLocal<ConcurrentDictionary<string, object>> _items = new AsyncLocal<ConcurrentDictionary<string, object>>();

        public static object GetItem(string key)
        {
            object value = null;
            _items.Value?.TryGetValue(key, out value);
            return value;
        }

        public static void SetItem(string key, object value)
        {
            (_items.Value ??= new ConcurrentDictionary<string, object>())[key] = value;
        }
    }
}
