/*
 * Exposes clerk-to-consumer link operations by handing each call to one
 * ClientCustomerClerkConsumerLinkService that is created with the BLL, and adds only exception
 * translation. Every method here uses the same catch. An ExceptionEx is rethrown unchanged with a
 * bare throw, and any other exception is replaced by the result of ThrowBusinessException. As a
 * result, errors the service has already turned into ExceptionEx reach callers with their original
 * kind and stack. Reads, writes and the clerk hand-over are independent calls, and no order
 * between them is required by this class.
 */
using System;
using System.Collections.Generic;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;


namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class ClientCustomerClerkConsumerLinkBLL : ClientCustomerClerkConsumerLinkIBLL
    {
        #region 获取数据
        /// <summary>
        /// Created once per BLL instance by the field initializer and shared by all methods below.
        /// </summary>
        private ClientCustomerClerkConsumerLinkService clientCustomerClerkConsumerLinkService = new ClientCustomerClerkConsumerLinkService();

        /// <summary>
        /// 获取导购业务员客户关系列表
        /// </summary>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkConsumerLinkEntity> GetList(string queryJson)
        {
            try
            {
                return clientCustomerClerkConsumerLinkService.GetList(queryJson);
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
        /// 获取导购代理顾客表分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件json</param>
        /// <returns></returns>
        public IEnumerable<CustomerClerkConsumerModel> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The result is the joined CustomerClerkConsumerModel rather than the plain link
                // entity. In the service, CustomerClerkId is the only key in queryJson that
                // filters this list.
                return clientCustomerClerkConsumerLinkService.GetPageList(pagination, queryJson);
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
        /// 获取导购代理顾客表实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        public CustomerClerkConsumerLinkEntity GetEntity(string keyValue)
        {
            try
            {
                // The result is whatever the service lookup by primary key returns, which can be
                // null when no row matches.
                return clientCustomerClerkConsumerLinkService.GetEntity(keyValue);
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Returns nothing, unlike the clerk BLL's DeleteEntity. The service deletes every
                // link row whose key equals keyValue.
                clientCustomerClerkConsumerLinkService.DeleteEntity(keyValue);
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
        /// 保存导购代理顾客表表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CustomerClerkConsumerLinkEntity entity)
        {
            try
            {
                // In the service, an empty keyValue means insert and a non-empty one means update
                // of that key.
                clientCustomerClerkConsumerLinkService.SaveEntity(keyValue,entity);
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
        public IEnumerable<ResCustomerClerkConsumerLinkModel> GetWcfPageList(Pagination pagination, string queryJson)
        {
            try
            {
                // The service adds the ConsumerLink level data to each row and applies any
                // recognised filter keys. When pagination is empty it returns the full unpaged
                // list.
                return clientCustomerClerkConsumerLinkService.GetWcfPageList(pagination, queryJson);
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

        public ResCustomerClerkConsumerLinkModel GetWcfEntity(string keyValue)
        {
            try
            {
                return clientCustomerClerkConsumerLinkService.GetWcfEntity(keyValue);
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

        public void SaveWcfEntity(string keyValue, CustomerClerkConsumerLinkEntity entity, ConsumerLinkEntity consumerLink=null)
        {
            try
            {
                // consumerLink defaults to null and is forwarded as null, in which case the
                // service writes only the link entity inside its transaction.
                clientCustomerClerkConsumerLinkService.SaveWcfEntity(keyValue, entity,consumerLink);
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

        public void ChangeCustomerClerkModel(string OriginalId, string CustomerClerkId)
        {
            try
            {
                // In the service, this moves every link of clerk OriginalId to clerk
                // CustomerClerkId, records the old clerk in OriginalId, and deletes the old
                // clerk's rows, all inside one transaction.
                clientCustomerClerkConsumerLinkService.ChangeCustomerClerkModel(OriginalId, CustomerClerkId);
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
