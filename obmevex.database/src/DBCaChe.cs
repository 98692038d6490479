/*
 * Keeps process-wide maps of database connection models, lists of repository wrappers, and integer
 * counts. Connection models are keyed by the caller's key, prefixed with the current request's
 * tenant number when there is one, so each tenant gets its own entry. A connection string is
 * decrypted once when it is stored. RemoveValue writes a fresh marker to the shared ICache. Clear
 * empties the local connection map only when that marker differs from the last one it saw, so
 * processes sharing the cache drop their stale entries on their next Clear. The wrapper-list and
 * count maps use keys exactly as given, with no tenant prefix.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using SqlSugar;
using evtelio.autofac.extension;
using obmevex.cache;
using obmevex.util;

namespace obmevex.database
{
    /// <summary>
    /// 数据库连接信息
    /// </summary>
    public class DbCaChe
    {
        /// <summary>
        /// Keyed by the output of GetKey, so tenant "T1" and key "main" are stored under "T1_main".
        /// </summary>
        private static readonly ConcurrentDictionary<string, DbModel> _dblist = new ConcurrentDictionary<string, DbModel>();

        /// <summary>
        /// The last marker value this process read in Clear.
        /// </summary>
        private static string clearId = "";

        /// <summary>
        /// 添加数据库连接
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static void SetValue(string key, DbModel value)
        {
            key = GetKey(key);
            // GetValueOrDefault turns null into 0, so only a flag of exactly 1 triggers
            // decryption.
            if (value.F_DESEncrypt.GetValueOrDefault() == 1)
            {
                // The plaintext is written back into the caller's DbModel instance itself, before
                // the map is checked.
                value.F_DbConnection = AESHelper.AesDecrypt(value.F_DbConnection, "YOUR_DB_AES_KEY", "YOUR_DB_AES_IV");
            }
            // GetOrAdd keeps any model already stored under the key; the new value is ignored in
            // that case.
            _dblist.GetOrAdd(key, value);
        }

        /// <summary>
        /// 获取数据库连接信息
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static DbModel GetValue(string key)
        {
            key = GetKey(key);
            // A missing key leaves value null, so callers get null rather than an exception.
            _dblist.TryGetValue(key, out var value);
            return value;
        }

        /// <summary>
        /// 删除数据连接
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static void RemoveValue(string key)
        {
            key = GetKey(key);
            _dblist.TryRemove(key, out var value);
            // A new GUID on each removal guarantees the shared marker changes, even when the same
            // key is removed twice.
            IocManager.Instance.GetService<ICache>().Write("obmevex_clear_db", System.Guid.NewGuid().ToString());
        }

        public static void Clear()
        {
            var clearId = IocManager.Instance.GetService<ICache>().Read<string>("obmevex_clear_db");
            // The marker changes only after a RemoveValue somewhere, so repeated Clear calls
            // without a removal leave the map untouched.
            if (DbCaChe.clearId != clearId)
            {
                _dblist.Clear();
                DbCaChe.clearId = clearId;
            }
        }

        private static string GetKey(string key)
        {
            // With no tenant in the context, the key is used unchanged, so "main" stays "main".
            var tenantNo = ContextHelper.GetItem("TenantNo") as string;
            if (string.IsNullOrEmpty(tenantNo))
            {
                return key;
            }
            return tenantNo + "_" + key;
        }


        private static readonly ConcurrentDictionary<string, List<IRepositoryWarper>> _dbTrans = new ConcurrentDictionary<string, List<IRepositoryWarper>>();

        public static void SetTrans(string key, List<IRepositoryWarper> value)
        {
            // Like SetValue, an existing list for the key is kept and the new one is ignored.
            _dbTrans.GetOrAdd(key, value);
        }

        public static List<IRepositoryWarper> GetTrans(string key)
        {
            _dbTrans.TryGetValue(key, out var value);
            return value;
        }

        public static List<IRepositoryWarper> RemoveTrans(string key)
        {
            _dbTrans.TryRemove(key, out var value);
            return value;
        }

        private static readonly ConcurrentDictionary<string, int> _dbTransNum = new ConcurrentDictionary<string, int>();

        public static void SetTransNum(string key, int value)
        {
            _dbTransNum.GetOrAdd(key, value);
        }

        public static int GetTransNum(string key)
        {
            _dbTransNum.TryGetValue(key, out var value);
            // A missing key yields 0, the default for int.
            return value;
        }

        public static int RemoveTransNum(string key)
        {
            _dbTransNum.TryRemove(key, out var value);
            return value;
        }
    }
}
