/*
 * Business layer for Store_CommonOSS records. Each method hands its arguments to one
 * CommonOSSService instance and returns that service's result. In all but SaveBatch, an
 * ExceptionEx is rethrown with its stack intact, and any other exception is wrapped through
 * ExceptionEx.ThrowBusinessException. SaveBatch rethrows every exception unchanged, so a caller
 * may receive a raw exception from it.
 */
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Util;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class CommonOSSBLL : CommonOSSIBLL
	{
		/// <summary>
		/// Each CommonOSSBLL instance creates and owns its own service instance, and every method
		/// of this class uses that same instance.
		/// </summary>
		private CommonOSSService commonOSSService = new CommonOSSService();

		/// <summary>
		/// 获取列表
		/// </summary>
		/// <param name="queryJson"></param>
		/// <returns></returns>
		public IEnumerable<CommonOSSEntity> GetList(string queryJson )
		{
			try
			{
				return commonOSSService.GetList(queryJson);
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
		public IEnumerable<CommonOSSEntity> GetPageList(Pagination pagination, string queryJson)
		{
			try
			{
				return commonOSSService.GetPageList(pagination, queryJson);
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
		/// 获取Store_CommonOSS表实体数据
		/// </summary>
		/// <param name="keyValue">主键</param>
		/// <returns></returns>
		public CommonOSSEntity GetEntity(string keyValue)
		{
			try
			{
				return commonOSSService.GetEntity(keyValue);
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
				commonOSSService.DeleteEntity(keyValue);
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
		public void SaveEntity(string keyValue, CommonOSSEntity entity)
		{
			try
			{
				commonOSSService.SaveEntity(keyValue, entity);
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
        /// Forwards the batch to the service, which does the insert-or-update split and the
        /// transaction. Its catch rethrows without wrapping.
        /// </summary>
        public void SaveBatch(List<CommonOSSEntity> dicListEntity)
        {
            try
            {
                commonOSSService.SaveBatch(dicListEntity);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
