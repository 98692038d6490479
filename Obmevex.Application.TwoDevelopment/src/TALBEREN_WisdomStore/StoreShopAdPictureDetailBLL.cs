/*
 * Business-layer front for ad detail pictures. Each method forwards its arguments to one
 * StoreShopAdPictureDetailService and returns its result unchanged. Every method except
 * GetPictureDetailList lets an ExceptionEx through as thrown and wraps any other exception with
 * ExceptionEx.ThrowBusinessException.
 */
using Obmevex.Util;
using System;
using System.Collections.Generic;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreShopAdPictureDetailBLL : StoreShopAdPictureDetailIBLL
    {
        #region 获取数据
        /// <summary>
        /// Created along with the BLL instance, so all calls on one BLL share the same service
        /// object.
        /// </summary>
        StoreShopAdPictureDetailService storeShopAdPictureDetailService = new StoreShopAdPictureDetailService();

        /// <summary>
        /// Returns the service's unfiltered list of picture rows; queryJson is handed on as given.
        /// </summary>
        public IEnumerable<ShopAdPictureDetailEntity> GetList(string queryJson)
        {
            try
            {
                return storeShopAdPictureDetailService.GetList(queryJson);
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
        /// The service pages the same unfiltered query from pagination; queryJson is handed on as
        /// given.
        /// </summary>
        public IEnumerable<ShopAdPictureDetailEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeShopAdPictureDetailService.GetPageList(pagination, queryJson);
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
        /// Looks the picture up by primary key through the service.
        /// </summary>
        public ShopAdPictureDetailEntity GetEntity(string keyValue)
        {
            try
            {
                return storeShopAdPictureDetailService.GetEntity(keyValue);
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
        /// Removes the picture row whose ShopAdPictureDetailId equals keyValue.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeShopAdPictureDetailService.DeleteEntity(keyValue);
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
        /// 保存广告详情图片信息实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">广告详情图片信息实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ShopAdPictureDetailEntity entity)
        {
            try
            {
                // With an empty keyValue the service inserts a new row with a fresh GUID key;
                // otherwise the entity is updated under keyValue.
                storeShopAdPictureDetailService.SaveEntity(keyValue, entity);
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
        /// 获取广告详情图片列表
        /// </summary>
        /// <param name="ShopAdDetailIds"></param>
        /// <returns></returns>
        public IEnumerable<ShopAdPictureDetailEntity> GetPictureDetailList(string[] ShopAdDetailIds)
        {
            // Nothing catches exceptions here, so errors from the query reach the caller
            // unwrapped. The sort by SortCode descending runs only when the result is enumerated,
            // which can be after this method returns.
            return storeShopAdPictureDetailService.GetPictureDetailList(ShopAdDetailIds);
        }
    }
}
