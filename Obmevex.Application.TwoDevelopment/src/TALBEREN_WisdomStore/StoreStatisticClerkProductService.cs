using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 单 品 统 计  服务类
    /// </summary>
    public class StoreStatisticClerkProductService : RepositoryFactory
    {
        #region  属  性 

        /// <summary>
        /// Columns read by both list queries. A new entity column must be added here to be loaded.
        /// </summary>
        private string fieldSql;
        public StoreStatisticClerkProductService()
        {
            // The line breaks around the list keep it separate from "SELECT " and " FROM".
            fieldSql=@"
                t.StatisticClerkProductId,
                t.CustomerId,
                t.CustomerClerkId,
                t.ProductId,
                t.CoverPicture,
                t.GoodsNo,
                t.Quantity,
                t.StatisticalDate,
                t.CreateDate
            ";
        }
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 导 购 单 品 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticClerkProductEntity> GetList(string queryJson)
        {
            // Failures leave as ExceptionEx. Existing ones are rethrown and others are wrapped as
            // service exceptions.
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticClerkProduct t ");
                // queryJson is ignored, so this is a full read of Store_StatisticClerkProduct on
                // "WSDBRead".
                return this.BaseRepository("WSDBRead").FindList<StatisticClerkProductEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // The bare throw keeps the stack and prevents double wrapping.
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
        /// 获 取 导 购 单 品 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticClerkProductEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticClerkProduct t ");
                // The same unfiltered query. The repository's pagination overload applies paging.
                return this.BaseRepository("WSDBRead").FindList<StatisticClerkProductEntity>(strSql.ToString(),pagination);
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
        /// 获 取 导 购 单 品 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public StatisticClerkProductEntity GetEntity(string keyValue)
        {
            try
            {
                // Loads by key over "WSDataLink", the connection used for writes.
                return this.BaseRepository("WSDataLink").FindEntity<StatisticClerkProductEntity>(keyValue);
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
        /// 删 除 导 购 单 品 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // A hard delete of rows whose StatisticClerkProductId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<StatisticClerkProductEntity>(t => t.StatisticClerkProductId == keyValue);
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
        /// 保 存 导 购 单 品 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue,StatisticClerkProductEntity entity)
        {
            try
            {
                // A null or empty key means insert. Otherwise the key overwrites the entity id and
                // the row is updated.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<StatisticClerkProductEntity>(entity);
                }
                else
                {
                    // The id and CreateDate are generated before the insert, so the row is stored
                    // with them.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<StatisticClerkProductEntity>(entity);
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
