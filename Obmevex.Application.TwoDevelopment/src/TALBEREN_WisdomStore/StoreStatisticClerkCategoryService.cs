using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：导 购 产 品 统 计  服务类
    /// </summary>
    public class StoreStatisticClerkCategoryService : RepositoryFactory
    {
        #region  属  性 

        /// <summary>
        /// Column list shared by both list queries. A new entity column needs adding here as well.
        /// </summary>
        private string fieldSql;
        public StoreStatisticClerkCategoryService()
        {
            // The leading and trailing line breaks keep the list apart from "SELECT " and " FROM"
            // when the text is joined.
            fieldSql=@"
                t.StatisticClerkCategoryId,
                t.CustomerId,
                t.CustomerClerkId,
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
        /// 获 取 导 购 产 品 统 计 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticClerkCategoryEntity> GetList(string queryJson)
        {
            // Any failure leaves as an ExceptionEx. Ones already wrapped pass through, and others
            // become service exceptions.
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticClerkCategory t ");
                // queryJson is not used. Every row of Store_StatisticClerkCategory is returned
                // through the "WSDBRead" connection.
                return this.BaseRepository("WSDBRead").FindList<StatisticClerkCategoryEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack and avoids wrapping twice.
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
        /// 获 取 导 购 产 品 统 计 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<StatisticClerkCategoryEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_StatisticClerkCategory t ");
                // The same full-table query, with paging applied by the repository overload that
                // takes pagination.
                return this.BaseRepository("WSDBRead").FindList<StatisticClerkCategoryEntity>(strSql.ToString(),pagination);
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
        /// 获 取 导 购 产 品 统 计 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public StatisticClerkCategoryEntity GetEntity(string keyValue)
        {
            try
            {
                // The single-record load uses "WSDataLink", the same connection the writes use.
                return this.BaseRepository("WSDataLink").FindEntity<StatisticClerkCategoryEntity>(keyValue);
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
        /// 删 除 导 购 产 品 统 计 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes rows whose StatisticClerkCategoryId equals keyValue. This is a hard
                // delete.
                this.BaseRepository("WSDataLink").Delete<StatisticClerkCategoryEntity>(t => t.StatisticClerkCategoryId == keyValue);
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
        /// 保 存 导 购 产 品 统 计 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue,StatisticClerkCategoryEntity entity)
        {
            try
            {
                // A null or empty key chooses insert. Otherwise keyValue replaces the entity's id
                // and the row is updated.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<StatisticClerkCategoryEntity>(entity);
                }
                else
                {
                    // Create sets the id and CreateDate before the insert, so they are stored with
                    // the row.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<StatisticClerkCategoryEntity>(entity);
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
