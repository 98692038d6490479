/*
 * Passes stock demo queries and saves straight through to a single StockDemoService instance,
 * adding only a shared exception policy. Each public method calls the matching service method and
 * returns its result unchanged. When the call fails, an ExceptionEx is rethrown as it is. Any
 * other exception is handed to ExceptionEx.ThrowBusinessException, and whatever that helper
 * returns is thrown. The service field is the only state, so the methods can be called in any
 * order.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.LR_CodeDemo
{    
    public class StockDemoBLL : StockDemoIBLL
    {
        /// <summary>
        /// Created once for each BLL instance and used by every method below; nothing reassigns it.
        /// </summary>
        private StockDemoService stockDemoService = new StockDemoService();

        #region 获取数据
        /// <summary>
        /// 获取分页列表数据
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LR_Demo_StockEntity> GetPageList(Util.Pagination pagination, string queryJson)
        {
            try
            {
                // This layer neither parses queryJson nor changes pagination; both reach the
                // service exactly as the caller passed them.
                return stockDemoService.GetPageList(pagination, queryJson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace, so an ExceptionEx raised lower
                    // down is passed on without another wrapper.
                    throw;
                }
                else
                {
                    // Only failures that are not ExceptionEx go through the helper, and the object
                    // it returns is what this line throws.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 根据仓库分类，获取库存列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<LR_Demo_StockEntity> GetStock(string stockArea)
        {
            try
            {
                return stockDemoService.GetStock(stockArea);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取表单数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public LR_Demo_StockEntity GetLR_Demo_StockEntity(string keyValue)
        {
            try
            {
                return stockDemoService.GetLR_Demo_StockEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                stockDemoService.DeleteEntity(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }

        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体类</param>
        public void SaveEntity(string keyValue, LR_Demo_StockEntity entity)
        {
            try
            {
                // keyValue and entity are passed on together, and nothing here decides between an
                // insert and an update.
                stockDemoService.SaveEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        #endregion
    }
}
