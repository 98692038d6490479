using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 客 户 服 务 统 计  服务类
    /// </summary>
    public class StoreStatisticClerkServiceService : RepositoryFactory
    {
        #region  属  性 

        /// <summary>
        /// Columns for both list queries. A new entity column has to be listed here too.
        /// </summary>
        private string fieldSql;
        public StoreStatisticClerkServiceService()
        {
            // The surrounding line breaks keep the list from running into "SELECT " or " FROM".
            fieldSql=@"
                t.StatisticClerkServiceId,
                t.CustomerId,
                t.CustomerClerkId,
                t.Category,
                t.Quantity,
                t.StatisticalDate,
                t.CreateDate
            ";
        }
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 导 购 客 户 服 务 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticClerkServiceEntity> GetList(string queryJson)
        {
            // Failures leave as ExceptionEx. Wrapped ones pass through and others are wrapped as
            // service exceptions.
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticClerkService t ");
                // queryJson is unused, so every row of Store_StatisticClerkService is read through
                // "WSDBRead".
                return this.BaseRepository("WSDBRead").FindList<StatisticClerkServiceEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // The bare throw keeps the stack and avoids wrapping twice.
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获 取 导 购 客 户 服 务 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticClerkServiceEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticClerkService t ");
                // The same full query. The pagination overload applies paging.
                return this.BaseRepository("WSDBRead").FindList<StatisticClerkServiceEntity>(strSql.ToString(),pagination);
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获 取 导 购 客 户 服 务 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public StatisticClerkServiceEntity GetEntity(string keyValue)
        {
            try
            {
                // Loaded by key over "WSDataLink", the connection used for writes.
                return this.BaseRepository("WSDataLink").FindEntity<StatisticClerkServiceEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion

        #region  提 交 数 据 
        /// <summary>
        /// 删 除 导 购 客 户 服 务 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // A hard delete of rows whose StatisticClerkServiceId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<StatisticClerkServiceEntity>(t => t.StatisticClerkServiceId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 保 存 导 购 客 户 服 务 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue,StatisticClerkServiceEntity entity)
        {
            try
            {
                // A null or empty key means insert. Otherwise the key overwrites the entity id
                // before the update.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<StatisticClerkServiceEntity>(entity);
                }
                else
                {
                    // The id and CreateDate are set before the insert.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<StatisticClerkServiceEntity>(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion
    }
}
