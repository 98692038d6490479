using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：访 客 跟 进 产 品 统 计  服务类
    /// </summary>
    public class StoreStatisticVisitCategoryService : RepositoryFactory
    {
        #region  属  性 

        /// <summary>
        /// Columns used by both list queries. The list has no clerk column, matching the entity.
        /// </summary>
        private string fieldSql;
        public StoreStatisticVisitCategoryService()
        {
            // Line breaks on both sides keep it apart from "SELECT " and " FROM".
            fieldSql=@"
                t.StatisticVisitCategoryId,
                t.CustomerId,
                t.CategoryId,
                t.GoldTypeId,
                t.ClassificationId,
                t.CategoryName,
                t.CraftName,
                t.StatisticalDate,
                t.Quantity,
                t.CreateDate
            ";
        }
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 访 客 跟 进 产 品 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticVisitCategoryEntity> GetList(string queryJson)
        {
            // Failures always leave as ExceptionEx. Wrapped ones pass through and others become
            // service exceptions.
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticVisitCategory t ");
                // queryJson is ignored, so this is a full read of Store_StatisticVisitCategory
                // over "WSDBRead".
                return this.BaseRepository("WSDBRead").FindList<StatisticVisitCategoryEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // The bare throw keeps the stack and avoids double wrapping.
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
        /// 获 取 访 客 跟 进 产 品 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticVisitCategoryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticVisitCategory t ");
                // The same unfiltered query. The repository overload applies the pagination.
                return this.BaseRepository("WSDBRead").FindList<StatisticVisitCategoryEntity>(strSql.ToString(),pagination);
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
        /// 获 取 访 客 跟 进 产 品 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public StatisticVisitCategoryEntity GetEntity(string keyValue)
        {
            try
            {
                // Key lookup over "WSDataLink", the connection the writes use.
                return this.BaseRepository("WSDataLink").FindEntity<StatisticVisitCategoryEntity>(keyValue);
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
        /// 删 除 访 客 跟 进 产 品 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // A hard delete of rows whose StatisticVisitCategoryId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<StatisticVisitCategoryEntity>(t => t.StatisticVisitCategoryId == keyValue);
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
        /// 保 存 访 客 跟 进 产 品 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue,StatisticVisitCategoryEntity entity)
        {
            try
            {
                // A null or empty key means insert. Otherwise keyValue replaces the entity id and
                // the row is updated.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<StatisticVisitCategoryEntity>(entity);
                }
                else
                {
                    // Create sets the id and CreateDate before the row is inserted.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<StatisticVisitCategoryEntity>(entity);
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
