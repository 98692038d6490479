using Newtonsoft.Json.Linq;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// What the drawing, library, template, report, panel and wire group BLLs share on top of ProjectDb:
    /// the query JSON, one-row reads, insert-or-update, folder subtrees.
    /// </summary>
    internal static class ProjTable
    {
        internal static T Get<T>(string projectId, Expression<Func<T, bool>> where) where T : class, new()
            => ProjectDb.Query<T>(projectId).First(where);

        /// <summary>
        /// Insert when keyValue is empty (create gives the new key) or names no stored row, else update of the
        /// stored row, where a property the caller left null keeps its stored value.
        /// </summary>
        internal static void Save<T>(string projectId, string keyValue, T entity, System.Action create, System.Action<string> modify, Expression<Func<T, bool>> byKey) where T : class, new()
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                create();
                ProjectDb.Insert(projectId, entity);
                return;
            }
            var old = Get(projectId, byKey);
            if (old == null)
            {
                // a key the client made itself: a new row under that key
                create();
                modify(keyValue);
                ProjectDb.Insert(projectId, entity);
                return;
            }
            modify(keyValue);
            KeepStored(entity, old);
            ProjectDb.Update(projectId, entity);
        }

        /// <summary>Each property the caller left null takes the stored row's value.</summary>
        internal static void KeepStored<T>(T entity, T old)
        {
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanWrite && p.GetValue(entity) == null))
                p.SetValue(entity, p.GetValue(old));
        }

        /// <summary>The query JSON the controllers send (keys may be unquoted); a missing key reads as null.</summary>
        internal static JObject Args(string queryJson) => string.IsNullOrWhiteSpace(queryJson) ? new JObject() : queryJson.ToJObject();

        internal static string Str(this JObject args, string key) => args[key]?.ToString();

        internal static string UserId => LoginUserInfo.Get()?.userId;

        /// <summary>Ids of a folder tree: the given node and every node under it.</summary>
        internal static List<string> Subtree<T>(List<T> all, string rootId, Func<T, string> id, Func<T, string> upId)
        {
            var ids = new List<string> { rootId };
            for (int i = 0; i < ids.Count; i++)
                ids.AddRange(all.Where(x => upId(x) == ids[i] && !ids.Contains(id(x))).Select(id));
            return ids;
        }
    }
}
