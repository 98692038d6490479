/*
 * Reads and writes promoter relation rows, sending queries to the WSDBRead connection and inserts,
 * updates and deletes to WSDataLink. GetList starts from a fixed enabled-and-not-deleted filter
 * and adds optional parameterized conditions taken from a JSON string. It pages only when a
 * Pagination is given. SaveEntity chooses insert or update based on whether keyValue is empty,
 * after letting the entity stamp its key and timestamp.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 导购关系（Client_PromoterRelation）：读走 WSDBRead，写走 WSDataLink
    /// </summary>
    public class ClientPromoterRelationService : RepositoryFactory
    {
        /// <summary>
        /// 启用且未删除的关系；queryJson 可带 UserId（或 OperatorId，同为推广员的用户 id）、CustomerId；pagination 为 null 时不分页
        /// </summary>
        public IEnumerable<PromoterRelationEntity> GetList(string queryJson, Pagination pagination)
        {
            var strSql = new StringBuilder("SELECT t.* FROM Client_PromoterRelation t WHERE t.DeleteMark = 0 AND t.EnabledMark = 1 ");
            var queryParam = queryJson.ToJObject();
            var dp = new DynamicParameters(new { });
            // UserId takes precedence over OperatorId: {"UserId":"a","OperatorId":"b"} filters on
            // a, while {"OperatorId":"b"} alone filters on b.
            var userId = !queryParam["UserId"].IsEmpty() ? queryParam["UserId"] : queryParam["OperatorId"];
            // If neither key is set, no user condition is added and every enabled, undeleted
            // relation matches.
            if (!userId.IsEmpty())
            {
                dp.Add("UserId", userId.ToString(), DbType.String);
                // The leading space keeps each appended condition apart from the preceding text,
                // and the values go in as parameters rather than into the SQL string.
                strSql.Append(" AND t.UserId = @UserId ");
            }
            if (!queryParam["CustomerId"].IsEmpty())
            {
                dp.Add("CustomerId", queryParam["CustomerId"].ToString(), DbType.String);
                strSql.Append(" AND t.CustomerId = @CustomerId ");
            }
            return pagination == null
                ? this.BaseRepository("WSDBRead").FindList<PromoterRelationEntity>(strSql.ToString(), dp)
                : this.BaseRepository("WSDBRead").FindList<PromoterRelationEntity>(strSql.ToString(), dp, pagination);
        }

        public PromoterRelationEntity GetEntity(string keyValue)
        {
            // GetEntity looks up by key only; unlike GetList, it adds no DeleteMark or EnabledMark
            // condition.
            return this.BaseRepository("WSDBRead").FindEntity<PromoterRelationEntity>(keyValue);
        }

        public void DeleteEntity(string keyValue)
        {
            // DeleteEntity removes rows by PromoterRelationId through the repository's Delete
            // rather than by setting DeleteMark.
            this.BaseRepository("WSDataLink").Delete<PromoterRelationEntity>(t => t.PromoterRelationId == keyValue);
        }

        /// <summary>
        /// keyValue 为空新增，否则修改该行
        /// </summary>
        public void SaveEntity(string keyValue, PromoterRelationEntity entity)
        {
            if (!string.IsNullOrEmpty(keyValue))
            {
                entity.Modify(keyValue);
                this.BaseRepository("WSDataLink").Update(entity);
            }
            else
            {
                entity.Create();
                this.BaseRepository("WSDataLink").Insert(entity);
            }
        }
    }
}
