/*
 * Reads and writes of rows in Store_CommonPriceSonAdd, each of which carries the PriceAddId of a
 * row in Store_CommonPriceAdd, are forwarded to one StoreCommonPriceSonAddService instance, and
 * its result is returned unchanged. No method adds validation or changes its arguments. Each
 * method wraps its single service call: an ExceptionEx passes through with a bare throw, and any
 * other exception is replaced by what ExceptionEx.ThrowBusinessException returns. The class also
 * exposes GetResCommonPriceSonAddList, which returns ResCommonPriceSonAddEntity rows.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描    述：常规附加费设置记录
    /// </summary>
    public class StoreCommonPriceSonAddBLL : StoreCommonPriceSonAddIBLL
    {
        #region 获取数据
        /// <summary>
        /// One service object is created for each BLL instance. Its constructor sets the column
        /// list for the child table, so the methods need no earlier setup.
        /// </summary>
        private StoreCommonPriceSonAddService storeCommonPriceSonAddService = new StoreCommonPriceSonAddService();

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<CommonPriceSonAddEntity> GetList(string queryJson)
        {
            try
            {
                // The service reads these filter keys: PriceAddId, keyword (a substring of
                // PriceSonAddName), PriceAddIds, PriceSonAddId and PriceSonAddIds. Only rows with
                // DeleteMark=0 are returned.
                return storeCommonPriceSonAddService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Checking the type first lets an ExceptionEx from the service keep its stack
                // trace instead of being converted again.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Other exceptions are turned into the business-layer form, and the caller
                    // receives whatever ThrowBusinessException returns.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回分页列表</returns>
        public IEnumerable<CommonPriceSonAddEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The paged result joins each child row to its Store_CommonPriceAdd row to supply
                // PriceAddName. No EnableMark or DeleteMark condition is applied there.
                return storeCommonPriceSonAddService.GetPageList(pagination, queryJson);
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
        /// 获取实体数据
        /// </summary>
        /// <param name="keyValue">记录主键</param>
        /// <returns>返回实体</returns>
        public CommonPriceSonAddEntity GetEntity(string keyValue)
        {
            try
            {
                // The entity comes back unchanged from the repository's key lookup in the service.
                return storeCommonPriceSonAddService.GetEntity(keyValue);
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
        ///  获取实体数据
        /// </summary>
        /// <param name="expression">条件表达式</param>
        /// <returns>返回列表</returns>
        public IEnumerable<CommonPriceSonAddEntity> GetEntitysByField(Expression<Func<CommonPriceSonAddEntity, bool>> expression)
        {
            try
            {
                // The predicate is not inspected at this layer. The repository evaluates it.
                return storeCommonPriceSonAddService.GetEntitysByField(expression);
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

        #region  提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">记录主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The delete condition is on PriceSonAddId, not PriceAddId, so sibling entries
                // with the same PriceAddId are not part of it.
                storeCommonPriceSonAddService.DeleteEntity(keyValue);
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
        /// <param name="keyValue">记录主键</param>
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, CommonPriceSonAddEntity entity)
        {
            try
            {
                // With an empty key, the entity's Create assigns a new GUID id, CreateDate,
                // EnableMark 1, DeleteMark 0 and SortCode 99 before the insert, replacing any
                // values the caller put in those fields. Otherwise Modify sets the id to keyValue
                // and stamps ModifyDate.
                storeCommonPriceSonAddService.SaveEntity(keyValue, entity);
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
        #region 服务接口方法
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<ResCommonPriceSonAddEntity> GetResCommonPriceSonAddList(string queryJson)
        {
            try
            {
                // The result type is ResCommonPriceSonAddEntity. The service query behind it has
                // no DeleteMark filter and does not read the keyword or PriceAddIds keys.
                return storeCommonPriceSonAddService.GetResCommonPriceSonAddList(queryJson);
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
