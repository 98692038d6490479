/*
 * Rows of Store_CommonPriceAdd are read and written by passing each request straight to one
 * StoreCommonPriceAddService instance and returning its result unchanged. This class adds no
 * filtering, validation or argument changes of its own. Its only logic is exception handling, done
 * the same way in every method: an ExceptionEx is rethrown as is, and any other exception is
 * handed to ExceptionEx.ThrowBusinessException, whose result is thrown. The class implements
 * StoreCommonPriceAddIBLL.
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
    public class StoreCommonPriceAddBLL : StoreCommonPriceAddIBLL
    {
        #region 获取数据
        /// <summary>
        /// One service object is created for each BLL instance. Its constructor fills in the column
        /// list used by every SQL-built query of the service, so no setup call is needed before the
        /// methods below.
        /// </summary>
        private StoreCommonPriceAddService storeCommonPriceAddService = new StoreCommonPriceAddService();

        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<CommonPriceAddEntity> GetList(string queryJson)
        {
            try
            {
                // The service reads only these query keys here: PriceAddId, PriceAddIds,
                // NoPriceAddIds, CategoryId, ConditionId and EnableMark. Other keys are ignored,
                // and only rows whose DeleteMark is 0 come back.
                return storeCommonPriceAddService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Testing the type first lets an ExceptionEx coming up from the service pass
                // through, instead of being converted a second time by the business-layer handler.
                if (ex is ExceptionEx)
                {
                    // A bare throw keeps the original stack trace of the exception.
                    throw;
                }
                else
                {
                    // Any other exception type goes to ThrowBusinessException, and whatever that
                    // returns is what the caller receives.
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
        public IEnumerable<CommonPriceAddEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The repository does the paging with the given Pagination. The service always
                // limits the rows to EnableMark=1 and DeleteMark<>1, and it reads only the keyword
                // and CategoryId keys.
                return storeCommonPriceAddService.GetPageList(pagination, queryJson);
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
        public CommonPriceAddEntity GetEntity(string keyValue)
        {
            try
            {
                // The repository does the primary-key lookup, and this layer adds nothing before
                // or after it.
                return storeCommonPriceAddService.GetEntity(keyValue);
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
        public IEnumerable<CommonPriceAddEntity> GetEntitysByField(Expression<Func<CommonPriceAddEntity, bool>> expression)
        {
            try
            {
                // The expression is passed down untouched and is evaluated by the IQueryable of
                // the repository named WSDataLink.
                return storeCommonPriceAddService.GetEntitysByField(expression);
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
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<ResCommonPriceAddEntity> GetResCommonPriceAddList(string queryJson)
        {
            try
            {
                // The ResCommonPriceAddEntity rows use the same column list as GetList. This query
                // has no DeleteMark=0 condition and does not read the PriceAddIds or NoPriceAddIds
                // keys.
                return storeCommonPriceAddService.GetResCommonPriceAddList(queryJson);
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
                // The key goes straight to the service, which deletes by PriceAddId. Nothing
                // checks at this layer whether the key exists.
                storeCommonPriceAddService.DeleteEntity(keyValue);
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
        public void SaveEntity(string keyValue, CommonPriceAddEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert a new row, and any other value
                // updates the row with that key. The service decides the order of Modify or Create
                // and the repository call.
                storeCommonPriceAddService.SaveEntity(keyValue, entity);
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
