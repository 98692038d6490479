/*
 * Serves rows of Store_ProductPriceRelation through the repository factory. GetList is GetPageList
 * without paging, and GetPageList builds one parameterized SELECT from the equality filters in
 * queryJson. SaveEntity picks insert or update from keyValue. Every method rethrows an ExceptionEx
 * unchanged and passes any other exception through ExceptionEx.ThrowServiceException before
 * throwing.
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
    /// 产品与加价方案的关联（Store_ProductPriceRelation）：读走 WSDBRead，写走 WSDataLink
    /// </summary>
    public class StoreProductPriceRelationService : RepositoryFactory
    {
        /// <summary>
        /// This explicit column list is what the SELECT reads. A column added to the entity is not
        /// loaded until it is added here too.
        /// </summary>
        private string fieldSql = @"t.ProductPriceRelationId, t.PriceAddId, t.PriceMechanismId, t.GoldTypeId, t.ClassificationId,
                t.ParameterA, t.ParameterB, t.ParameterC, t.EnabledMark, t.DeleteMark, t.CreateDate, t.ModifyDate";

        /// <summary>
        /// 列表：queryJson 可带 PriceAddId、PriceMechanismId、GoldTypeId、ClassificationId（相等匹配），只取未删除的
        /// </summary>
        public IEnumerable<ProductPriceRelationEntity> GetList(string queryJson)
        {
            // Passing null for pagination makes GetPageList return every matching row.
            return GetPageList(null, queryJson);
        }

        public IEnumerable<ProductPriceRelationEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // DeleteMark = 0 is always applied, so soft-deleted rows never appear. A row whose
                // DeleteMark is NULL is excluded too, because NULL = 0 is not true in SQL.
                var strSql = new StringBuilder("SELECT " + fieldSql + " FROM Store_ProductPriceRelation t WHERE t.DeleteMark = 0 ");
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                // The four names are fixed in code and serve as both column and parameter names,
                // so only these columns reach the SQL text. Filter values travel as parameters.
                foreach (string field in new[] { "PriceAddId", "PriceMechanismId", "GoldTypeId", "ClassificationId" })
                {
                    // A null queryParam, or a key that is missing or empty, skips that filter. For
                    // example, {"GoldTypeId":"g1"} appends " AND t.GoldTypeId = @GoldTypeId" with
                    // @GoldTypeId set to "g1", and an empty object returns every undeleted row.
                    if (queryParam != null && !queryParam[field].IsEmpty())
                    {
                        dp.Add(field, queryParam[field].ToString(), DbType.String);
                        strSql.Append(" AND t." + field + " = @" + field);
                    }
                }
                return pagination == null
                    ? this.BaseRepository("WSDBRead").FindList<ProductPriceRelationEntity>(strSql.ToString(), dp)
                    : this.BaseRepository("WSDBRead").FindList<ProductPriceRelationEntity>(strSql.ToString(), dp, pagination);
            }
            catch (Exception ex)
            {
                // A bare throw keeps the original ExceptionEx and its stack. Any other exception
                // goes through ThrowServiceException, and its result is thrown.
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }

        public ProductPriceRelationEntity GetEntity(string keyValue)
        {
            try
            {
                // This looks the row up by key with no DeleteMark condition, so unlike GetList it
                // can return a row whose DeleteMark is not 0.
                return this.BaseRepository("WSDBRead").FindEntity<ProductPriceRelationEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // This calls the repository Delete with a key predicate on WSDataLink and does not
                // set DeleteMark itself. A key that matches no row leaves the table unchanged.
                this.BaseRepository("WSDataLink").Delete<ProductPriceRelationEntity>(t => t.ProductPriceRelationId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }

        /// <summary>
        /// keyValue 为空新增（Create 生成主键），否则修改该行
        /// </summary>
        public void SaveEntity(string keyValue, ProductPriceRelationEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert, and any other value is taken as an
                // existing key. For example, keyValue "r1" sets entity.ProductPriceRelationId to
                // "r1" and updates that row.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify runs before Update so the key from keyValue replaces any
                    // ProductPriceRelationId the entity arrived with and stamps ModifyDate.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create runs before Insert to give the new row its key. Without it, the
                    // insert would carry whatever key the entity already held.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }
    }
}
