/*
 * Reads and writes LR_Demo_Stock rows through RepositoryFactory's BaseRepository. GetPageList
 * builds SQL with an optional area filter and lets the repository page it, while the other methods
 * use entity expressions or keys. Every method catches failures the same way: an ExceptionEx is
 * rethrown unchanged, and anything else is wrapped by ExceptionEx.ThrowServiceException.
 * SaveEntity chooses insert or update from keyValue.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{
    /// <summary>
    /// 库存示例（LR_Demo_Stock，默认连接）
    /// </summary>
    public class StockDemoService : RepositoryFactory
    {
        /// <summary>
        /// 分页列表：queryJson 可带 F_StockArea（仓库分类）
        /// </summary>
        public IEnumerable<LR_Demo_StockEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // "WHERE 1=1" lets each optional filter append " AND ..." without tracking whether
                // it is the first condition.
                var strSql = new StringBuilder("SELECT t.* FROM LR_Demo_Stock t WHERE 1=1 ");
                var queryParam = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });
                if (!queryParam["F_StockArea"].IsEmpty())
                {
                    // The area is bound as the @F_StockArea parameter, not spliced into the SQL
                    // text.
                    dp.Add("F_StockArea", queryParam["F_StockArea"].ToString(), DbType.String);
                    strSql.Append(" AND t.F_StockArea = @F_StockArea ");
                }
                // The repository applies the paging and sorting held in pagination to the built
                // SQL.
                return this.BaseRepository().FindList<LR_Demo_StockEntity>(strSql.ToString(), dp, pagination);
            }
            catch (Exception ex)
            {
                // Rethrowing an ExceptionEx as is keeps an already wrapped error from being
                // wrapped a second time.
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }

        /// <summary>
        /// 某仓库分类的库存
        /// </summary>
        public IEnumerable<LR_Demo_StockEntity> GetStock(string stockArea)
        {
            try
            {
                // Returns the rows whose F_StockArea equals stockArea exactly, with no paging.
                return this.BaseRepository().FindList<LR_Demo_StockEntity>(t => t.F_StockArea == stockArea);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }

        public LR_Demo_StockEntity GetLR_Demo_StockEntity(string keyValue)
        {
            try
            {
                // Looks up the single row by its key value.
                return this.BaseRepository().FindEntity<LR_Demo_StockEntity>(keyValue);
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
                // Deletes every row whose F_Id equals keyValue.
                this.BaseRepository().Delete<LR_Demo_StockEntity>(t => t.F_Id == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx) throw;
                throw ExceptionEx.ThrowServiceException(ex);
            }
        }

        /// <summary>
        /// keyValue 为空新增，否则修改该行
        /// </summary>
        public void SaveEntity(string keyValue, LR_Demo_StockEntity entity)
        {
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // The key comes from keyValue, overriding any F_Id in the posted entity.
                    entity.F_Id = keyValue;
                    this.BaseRepository().Update(entity);
                }
                else
                {
                    // A new row always gets a fresh GUID, replacing any F_Id the caller set.
                    entity.F_Id = Guid.NewGuid().ToString();
                    this.BaseRepository().Insert(entity);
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
