/*
 * Forwards every award read and write to a StoreActivityAwardsService that it creates itself, and
 * turns failures into business-layer exceptions. Each method has the same shape. It calls the
 * matching service method with its arguments unchanged, lets an ExceptionEx pass through with its
 * stack intact, and throws whatever ExceptionEx.ThrowBusinessException returns for any other
 * exception. No caching or extra checks happen here. Filters, key handling and the choice between
 * insert and update all live in the service.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    public class StoreActivityAwardsBLL : StoreActivityAwardsIBLL
    {
        /// <summary>
        /// Each BLL instance gets its own service. The service builds its column list in its
        /// constructor, so creating this object also prepares that SQL fragment.
        /// </summary>
        private StoreActivityAwardsService storeActivityAwardsService = new StoreActivityAwardsService();

        #region 获取数据
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityAwardsEntity> GetList(string queryJson)
        {
            try
            {
                return storeActivityAwardsService.GetList(queryJson);
            }
            catch (ExceptionEx)
            {
                // An ExceptionEx has already been wrapped lower down. A bare throw rethrows it
                // with its original stack instead of wrapping it a second time.
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other exception, such as a raw database error, is converted here. The
                // helper's result is what gets thrown, which is why the throw keyword appears
                // before the call.
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="pagination">分页排序</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ActivityAwardsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeActivityAwardsService.GetPageList(pagination, queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ActivityAwardsEntity GetEntity(string keyValue)
        {
            try
            {
                return storeActivityAwardsService.GetEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ResActivityAwardsModel> GetEntitiesByQuery(string queryJson)
        {
            try
            {
                return storeActivityAwardsService.GetEntitiesByQuery(queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        /// <summary>
        /// Returns the awards that the service filters by PrizeId, ActivityId, CustomerId and
        /// OnLineMark in queryJson, limited to activities whose time window includes the current
        /// moment.
        /// </summary>
        public IEnumerable<ActivityAwardsEntity> GetAwardsByPrize(string queryJson)
        {
            try
            {
                return storeActivityAwardsService.GetAwardsByPrize(queryJson);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The service deletes every award row whose AwardId equals keyValue.
                storeActivityAwardsService.DeleteEntity(keyValue);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }

        }

        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ActivityAwardsEntity entity)
        {
            try
            {
                // A null or empty keyValue makes the service insert the entity under a newly
                // generated key. Any other value updates the row with that key.
                storeActivityAwardsService.SaveEntity(keyValue, entity);
            }
            catch (ExceptionEx)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionEx.ThrowBusinessException(ex);
            }
        }

        #endregion
    }
}
