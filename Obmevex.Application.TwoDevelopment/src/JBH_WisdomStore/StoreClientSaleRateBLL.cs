/*
 * Business layer for client sale rates. Each method forwards its arguments unchanged to one
 * StoreClientSaleRateService instance and returns that service's result. Most methods pass an
 * ExceptionEx through with its stack intact and wrap any other exception through
 * ExceptionEx.ThrowBusinessException. GetEntitysByField wraps through
 * ExceptionEx.ThrowServiceException instead. SaveSaleRateModel, GetMailSaleRateList and
 * GetSaleRateModel have no try block, so their exceptions reach the caller unchanged.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreClientSaleRateBLL : StoreClientSaleRateIBLL
	{
		/// <summary>
		/// Each BLL instance creates and keeps its own service, and every method of this class uses
		/// that same instance.
		/// </summary>
		private StoreClientSaleRateService storeClientSaleRateService = new StoreClientSaleRateService();

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="queryJson"></param>
		/// <returns></returns>
		public IEnumerable<ClientSaleRateEntity> GetList(string queryJson )
		{
			try
			{
				return storeClientSaleRateService.GetList(queryJson);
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
		/// 获取分页列表
		/// </summary>
		/// <param name="queryJson"></param>
		/// <returns></returns>
		public IEnumerable<ClientSaleRateEntity> GetPageList(Pagination pagination, string queryJson)
		{
			try
			{
				return storeClientSaleRateService.GetPageList(pagination, queryJson);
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
		/// 获取Store_ClientSaleRate表实体数据
		/// </summary>
		/// <param name="keyValue">主键</param>
		/// <returns></returns>
		public ClientSaleRateEntity GetEntity(string keyValue)
		{
			try
			{
				return storeClientSaleRateService.GetEntity(keyValue);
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
        /// 根据条件表达式获取数据
        /// </summary>
        /// <param name="expression">条件表达式</param>
        /// <returns></returns>
        public IEnumerable<ClientSaleRateEntity> GetEntitysByField(Expression<Func<ClientSaleRateEntity, bool>> expression)
        {
            try
            {
                // The expression is handed to the service as it is, and the filtering is done
                // there. In the catch, non-ExceptionEx errors go through ThrowServiceException,
                // unlike the other wrapped methods in this class.
                return storeClientSaleRateService.GetEntitysByField(expression);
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

        /// <summary>
        /// 获取返回WCF Store_ClientSaleRate表实体数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ResClientSaleRate> GetResClientSaleRate(string queryJson)
		{
			try
			{
				// Returns ResClientSaleRate objects rather than entities, as built by the service
				// from queryJson.
				return storeClientSaleRateService.GetResClientSaleRate(queryJson);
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
		/// 删除实体数据
		/// </summary>
		/// <param name="keyValue">主键</param>
		public void DeleteEntity(string keyValue)
		{
			try
			{
				storeClientSaleRateService.DeleteEntity(keyValue);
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
		public void SaveEntity(string keyValue, ClientSaleRateEntity entity)
		{
			try
			{
				storeClientSaleRateService.SaveEntity(keyValue, entity);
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
		/// 保存销售报价单
		/// </summary>
		/// <param name="saleRateEntity"></param>
		/// <param name="saleRateAddFees"></param>
		public void SaveSaleRateModel(ClientSaleRateEntity saleRateEntity, List<ClientSaleRateAddFeeEntity> saleRateAddFees)
		{
			// Passes the rate and its list of add-fee rows to the service in one call, and lets
			// any exception propagate unchanged.
			storeClientSaleRateService.SaveSaleRateModel(saleRateEntity, saleRateAddFees);
		}

		/// <summary>
		/// 获取销售报价明细
		/// </summary>
		/// <param name="CustomerId"></param>
		/// <param name="CategoryId"></param>
		/// <param name="UnitGoldPriceMode"></param>
		/// <returns></returns>
		public IEnumerable<ClientSaleRateEntity> GetMailSaleRateList(string CustomerId, int CategoryId, int UnitGoldPriceMode)
		{
			// The customer id, category and gold-price mode go to the service in the same order,
			// and the list it returns comes back as is.
			return storeClientSaleRateService.GetMailSaleRateList(CustomerId, CategoryId, UnitGoldPriceMode);
		}

		/// <summary>
		/// 获取销售报价变更历史记录
		/// </summary>
		/// <param name="CustomerId"></param>
		/// <param name="CategoryId"></param>
		/// <param name="UnitGoldPriceMode"></param>
		/// <param name="GoldTypeFeeId"></param>
		/// <param name="SaleRateType"></param>
		/// <returns></returns>
		public ClientSaleRateEntity GetSaleRateModel(string CustomerId, int CategoryId, int UnitGoldPriceMode, string GoldTypeFeeId, int SaleRateType)
		{
			// Passes all five selectors through in their given order and returns the single entity
			// that the service produces.
			return storeClientSaleRateService.GetSaleRateModel(CustomerId, CategoryId, UnitGoldPriceMode, GoldTypeFeeId, SaleRateType);
		}

	}
}
