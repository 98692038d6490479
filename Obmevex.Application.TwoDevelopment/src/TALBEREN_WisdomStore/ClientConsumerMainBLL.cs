/*
 * Forwards each call, with its arguments unchanged, to one shared ClientConsumerMainService and
 * returns whatever that service returns. No data logic lives at this layer. The only work done
 * here is shaping exceptions: an ExceptionEx raised below is rethrown untouched, and any other
 * exception is handed to an ExceptionEx factory method whose result is thrown in its place. Most
 * methods use ThrowBusinessException for that. GetEntitysByField and GetEntityByQuery use
 * ThrowServiceException. Apart from the service instance, nothing is kept between calls, so no
 * particular call order is needed here.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Implements ClientConsumerMainIBLL purely by delegation, so the results and side effects of
    /// each method come from the matching ClientConsumerMainService method of the same name.
    /// </summary>
    public class ClientConsumerMainBLL : ClientConsumerMainIBLL
    {
        /// <summary>
        /// Created once per BLL instance and shared by every method, so all calls made on one BLL
        /// object go through the same service object.
        /// </summary>
        private ClientConsumerMainService clientConsumerMainService = new ClientConsumerMainService();

        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientConsumerMainEntity> GetList(string queryJson)
        {
            // Every method below repeats this try/catch shape around a single service call, so any
            // exception caught here comes from the service or a layer beneath it.
            try
            {
                return clientConsumerMainService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx has already been shaped by a lower layer, so the bare throw
                // passes it on with its original stack trace instead of wrapping it a second time.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any other exception type goes to ThrowBusinessException, and the exception
                    // it returns is what the caller receives.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ClientConsumerMainEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Pagination is passed through as given; how it is applied, and whether totals are
                // written back into it, is decided by the service.
                return clientConsumerMainService.GetPageList(pagination, queryJson);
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
        /// 获取详细信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientConsumerMainEntity GetEntity(string keyValue)
        {
            try
            {
                // The key is forwarded as-is, so a missing, empty or unknown key is handled by the
                // service and not checked here.
                return clientConsumerMainService.GetEntity(keyValue);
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
        /// Takes an expression tree rather than a compiled delegate, so the service receives the
        /// condition as data it can inspect or translate, and returns a single entity.
        /// </summary>
        public ClientConsumerMainEntity GetEntitysByField(Expression<Func<ClientConsumerMainEntity, bool>> expression)
        {
            try
            {
                return clientConsumerMainService.GetEntitysByField(expression);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Unlike most methods in this class, this one and GetEntityByQuery wrap
                    // foreign exceptions with ThrowServiceException instead of
                    // ThrowBusinessException.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        public ClientConsumerMainEntity GetEntityByQuery(string queryjson)
        {
            try
            {
                // The raw JSON query string is passed on unparsed; reading its keys is left to the
                // service.
                return clientConsumerMainService.GetEntityByQuery(queryjson);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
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
                // Deletion is passed straight through, with no check at this layer that the key
                // exists.
                clientConsumerMainService.DeleteEntity(keyValue);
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
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, ClientConsumerMainEntity entity)
        {
            try
            {
                // Key and entity go to the service together, and whether the call inserts or
                // updates is decided there.
                clientConsumerMainService.SaveEntity(keyValue, entity);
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
        public void WcfSaveEntity(string keyValue, ClientConsumerMainEntity entity)
        {
            try
            {
                // Routes to the service's WcfSaveEntity rather than SaveEntity; any difference
                // between the two save paths lives in the service.
                clientConsumerMainService.WcfSaveEntity(keyValue, entity);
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

        public void UpdateOldEntity(string keyValue, ClientConsumerMainEntity entity)
        {
            try
            {
                // Forwards to the service's UpdateOldEntity with the same key-and-entity pair that
                // SaveEntity takes.
                clientConsumerMainService.UpdateOldEntity(keyValue, entity);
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

        /// <summary>
        /// 获取当前用户
        /// </summary>
        /// <param name="queryJson">查询列表</param>
        /// <returns></returns>
        public ResClerkConsumerModel GetResClerkConsumerModel(string queryJson)
        {
            try
            {
                // The model is built by the service from queryJson, and this layer adds only the
                // exception handling.
                return clientConsumerMainService.GetResClerkConsumerModel(queryJson);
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
        /// 获取当前用户列表
        /// </summary>
        /// <param name="queryJson">查询列表</param>
        /// <returns></returns>
        public List<ResClerkConsumerModel> GetResClerkConsumerList(string queryJson)
        {
            try
            {
                return clientConsumerMainService.GetResClerkConsumerList(queryJson);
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
        /// 获取用标签
        /// </summary>
        /// <param name="openId">微信opid</param>
        /// <returns></returns>
        public IEnumerable<NormalTag> GetShowTag(string openId)
        {
            try
            {
                // openId is forwarded unchanged to the service's GetShowTag.
                return clientConsumerMainService.GetShowTag(openId);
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


        #region 会员自提

        /// <summary>
        /// 获取会员自提列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerMainModel> GetConsumerPageList(string queryJson, Pagination pagination = null)
        {
            // pagination defaults to null and is forwarded as null in that case, leaving it to the
            // service to decide what an unpaged call returns.
            try
            {
                return clientConsumerMainService.GetConsumerPageList(queryJson, pagination);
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
        /// 获取会员分享数量
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public int GetConsumerShareNum(string queryJson)
        {
            try
            {
                // The count comes straight from the service, and no default value is substituted
                // on failure; the shaped exception is thrown instead.
                return clientConsumerMainService.GetConsumerShareNum(queryJson);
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
        /// 获取会员分享列表
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        public IEnumerable<ResConsumerMainModel> GetConsumerShareList(string queryJson, Pagination pagination = null)
        {
            try
            {
                // As with GetConsumerPageList, a null pagination is forwarded unchanged to the
                // service.
                return clientConsumerMainService.GetConsumerShareList(queryJson, pagination);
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
