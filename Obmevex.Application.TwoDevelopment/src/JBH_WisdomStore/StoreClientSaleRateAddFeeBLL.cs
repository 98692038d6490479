/*
 * Business layer for add-fee rows. Each method forwards its arguments to one
 * StoreClientSaleRateAddFeeService instance and returns that service's result. An ExceptionEx
 * passes through with its stack intact, and any other exception is wrapped through
 * ExceptionEx.ThrowBusinessException.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreClientSaleRateAddFeeBLL : StoreClientSaleRateAddFeeIBLL
	{
		/// <summary>
		/// Each BLL instance creates and keeps its own service, and every method of this class uses
		/// that same instance.
		/// </summary>
		private StoreClientSaleRateAddFeeService storeClientSaleRateAddFeeService = new StoreClientSaleRateAddFeeService();

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="queryJson"></param>
		/// <returns></returns>
		public IEnumerable<ClientSaleRateAddFeeEntity> GetList(string queryJson )
		{
			try
			{
				// The service returns only enabled rows and applies the optional JSON filters.
				return storeClientSaleRateAddFeeService.GetList(queryJson);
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
		public IEnumerable<ClientSaleRateAddFeeEntity> GetPageList(Pagination pagination, string queryJson)
		{
			try
			{
				return storeClientSaleRateAddFeeService.GetPageList(pagination, queryJson);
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
		/// 获取Store_ClientSaleRateAddFee表实体数据
		/// </summary>
		/// <param name="keyValue">主键</param>
		/// <returns></returns>
		public ClientSaleRateAddFeeEntity GetEntity(string keyValue)
		{
			try
			{
				// The result is null when no row has the key, and it can be a row that has been
				// soft-deleted.
				return storeClientSaleRateAddFeeService.GetEntity(keyValue);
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
		/// 获取返回WCF Store_ClientSaleRateAddFee表实体数据
		/// </summary>
		/// <param name="queryJson"></param>
		/// <returns></returns>
		public IEnumerable<ResClientSaleRateAddFee> GetResClientSaleRateAddFee(string queryJson)
		{
			try
			{
				// Unlike GetList, this path returns disabled rows as well, shaped as
				// ResClientSaleRateAddFee.
				return storeClientSaleRateAddFeeService.GetResClientSaleRateAddFee(queryJson);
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
				// keyValue may hold several comma-separated ids. Each matching row is marked
				// disabled rather than removed.
				storeClientSaleRateAddFeeService.DeleteEntity(keyValue);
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
		public void SaveEntity(string keyValue, ClientSaleRateAddFeeEntity entity)
		{
			try
			{
				storeClientSaleRateAddFeeService.SaveEntity(keyValue, entity);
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

	}
}
