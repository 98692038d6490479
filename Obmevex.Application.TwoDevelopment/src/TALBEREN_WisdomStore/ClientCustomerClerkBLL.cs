/*
 * Serves clerk data to callers by passing each request, with its arguments unchanged, to one
 * ClientCustomerClerkService held in a field, so no query building, validation or mapping happens
 * in this layer. Every method wraps its forwarded call in the same try/catch. An exception that is
 * already an ExceptionEx is rethrown as is. Any other exception is handed to an ExceptionEx
 * factory, and the value the factory returns is thrown. That factory is ThrowBusinessException in
 * most methods, but ThrowServiceException in SaveWcfEntity and GetWcfCustomerClerkNums. Apart from
 * that field the class holds no state of its own.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using Obmevex.DataBase.Repository;
using Obmevex.Application.Organization;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Implements ClientCustomerClerkIBLL purely by delegation, so a change to a service method's
    /// signature has to be matched here and in the interface.
    /// </summary>
    public class ClientCustomerClerkBLL : ClientCustomerClerkIBLL
    {
        #region 获取数据
        /// <summary>
        /// A field initializer creates this service together with the BLL instance, so each
        /// ClientCustomerClerkBLL owns one service object that all of its methods share.
        /// </summary>
        ClientCustomerClerkService clientCustomerClerkService = new ClientCustomerClerkService();

        /// <summary>
        /// 获取导购业务员列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkEntity> GetList(string queryJson)
        {
            // The try covers only the delegated call, so the caller gets back whatever the service
            // returns, including null or an empty sequence.
            try
            {
                return clientCustomerClerkService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // Testing for ExceptionEx first keeps an error that is already translated from
                // being wrapped a second time, and the bare throw keeps its original stack trace.
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // Any exception that is not an ExceptionEx goes to ThrowBusinessException, and
                    // the value it returns is thrown in place of the original.
                    throw ExceptionEx.ThrowBusinessException(ex);
                }
            }
        }
        /// <summary>
        /// 获取导购业务员分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件json</param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // Both the Pagination object and the JSON filter go to the service untouched, so
                // paging and filtering are decided there.
                return clientCustomerClerkService.GetPageList(pagination, queryJson);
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
        /// 获取导购业务员实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public CustomerClerkEntity GetEntity(string keyValue)
        {
            try
            {
                return clientCustomerClerkService.GetEntity(keyValue);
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
        /// 根据微信openId 集合获取导购信息
        /// </summary>
        /// <param name="openIds"></param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkEntity> GetCustomerClerkByOpenId(List<string> openIds)
        {
            try
            {
                // The openIds list goes through with no null or empty check here, so the service
                // decides what happens for null, empty or duplicate ids.
                return clientCustomerClerkService.GetCustomerClerkByOpenId(openIds);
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
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public TData DeleteEntity(string keyValue)
        {
            try
            {
                // The TData result comes straight from the service, whereas DeleteEntity in the
                // consumer-link BLL returns nothing.
                return clientCustomerClerkService.DeleteEntity(keyValue);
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
        /// 保存导购业务员表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CustomerClerkEntity entity)
        {
            try
            {
                // keyValue and entity are not checked here, so an empty key or a null entity
                // reaches the service as given.
                clientCustomerClerkService.SaveEntity(keyValue, entity);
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
        /// 审核表单
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="ExamFlag">审核标识</param>
        /// <returns></returns>
        public TData ExamForm(string keyValue, int ExamFlag)
        {
            try
            {
                // ExamFlag is forwarded as a plain int with no range check, so any value the
                // caller passes reaches the service.
                return clientCustomerClerkService.ExamForm(keyValue,ExamFlag);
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

        #region 对外服务
        /// <summary>
        /// The methods in this region return ResCustomerClerkModel shapes instead of
        /// CustomerClerkEntity, but are otherwise the same pass-through wrappers.
        /// </summary>
        public IEnumerable<ResCustomerClerkModel> GetWcfPageList(Pagination pagination,string queryJson)
        {
            try
            {
                return clientCustomerClerkService.GetWcfPageList(pagination,queryJson);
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

        public ResCustomerClerkModel GetWcfEntity(string keyValue)
        {
            try
            {
                return clientCustomerClerkService.GetWcfEntity(keyValue);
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
        public void SaveWcfEntity(string keyValue, CustomerClerkEntity entity)
        {
            try
            {
                clientCustomerClerkService.SaveWcfEntity(keyValue, entity);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // This method and GetWcfCustomerClerkNums wrap with ThrowServiceException
                    // instead of ThrowBusinessException. A caller that tells the two kinds of
                    // ExceptionEx apart will therefore see a different kind from these two
                    // methods.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public int GetWcfCustomerClerkNums(string queryJson)
        {
            try
            {
                // The count comes straight from the service for the given filter, with no caching
                // or adjustment here.
                return clientCustomerClerkService.GetWcfCustomerClerkNums(queryJson);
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

        #region 统计与查询方法
        /// <summary>
        /// The statistics methods differ only in shape: this one returns a single
        /// ResClerkStatisticalModel, and the two that follow return lists of the same type.
        /// </summary>
        public ResClerkStatisticalModel GetClerkStatisticalModel(string queryJson)
        {
            try
            {
                return clientCustomerClerkService.GetClerkStatisticalModel(queryJson);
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

        public List<ResClerkStatisticalModel> GetCustomerStatisticalList(string queryJson)
        {
            try
            {
                return clientCustomerClerkService.GetCustomerStatisticalList(queryJson);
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
        /// 顾客查询，待处理
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public List<ResClerkStatisticalModel> GetPendingStatisticalModel(string queryJson)
        {
            try
            {
                return clientCustomerClerkService.GetPendingStatisticalModel(queryJson);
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
        /// pagination defaults to null and is forwarded as null, so when a caller leaves it out,
        /// the service alone decides whether the result is paged.
        /// </summary>
        public IEnumerable<CustomerClerkEntity> GetEntitiesByQuery(string queryJson,Pagination pagination= null)
        {
            try
            {
                return clientCustomerClerkService.GetEntitiesByQuery(queryJson,pagination);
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
