/*
 * Data access for the picture rows attached to ad details in Store_ShopAdPictureDetail. The two
 * listing methods read through the WSDBRead repository. Lookup, delete, save and the per-detail
 * picture query go through WSDataLink. SaveEntity relies on the entity's Create and Modify to set
 * the key and defaults before Insert or Update. Every method except GetPictureDetailList rethrows
 * ExceptionEx as is and wraps other errors with ThrowServiceException.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.DataBase.Sqlsugar;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreShopAdPictureDetailService : RepositoryFactory
    {
        /// <summary>
        /// Column list used by GetList and GetPageList, built once in the constructor.
        /// </summary>
        string fieldSql;

        public StoreShopAdPictureDetailService()
        {
            fieldSql = @"
                t.ShopAdPictureDetailId,
                t.ShopAdDetailId,
                t.CoverPictureUrl,
                t.OriginalPictureUrl,
                t.LogoMark,
                t.LogoCoordinate,
                t.TitleMark,
                t.TitleCoordinate,
                t.QRMark,
                t.QRCoordinate,
                t.QRCodeCategory,
                t.QRCodeFormat,
                t.QRCodeValue,
                t.SortCode,
                t.EnabledMark,
                t.DeleteMark
            ";
        }

        #region 获取数据
        /// <summary>
        /// Returns every picture row, including disabled and deleted ones, with no filter.
        /// </summary>
        public IEnumerable<ShopAdPictureDetailEntity> GetList(string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ShopAdPictureDetail t ");
                return this.BaseRepository("WSDBRead").FindList<ShopAdPictureDetailEntity>(strSql.ToString());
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
        /// Runs the same unfiltered query as GetList, paged by the repository from pagination.
        /// </summary>
        public IEnumerable<ShopAdPictureDetailEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ShopAdPictureDetail t ");
                return this.BaseRepository("WSDBRead").FindList<ShopAdPictureDetailEntity>(strSql.ToString(), pagination);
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
        /// Looks the row up by primary key through FindEntity on the WSDataLink repository, not
        /// WSDBRead.
        /// </summary>
        public ShopAdPictureDetailEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<ShopAdPictureDetailEntity>(keyValue);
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by ShopAdPictureDetailId only; EnabledMark and DeleteMark are not
                // consulted.
                this.BaseRepository("WSDataLink").Delete<ShopAdPictureDetailEntity>(t => t.ShopAdPictureDetailId == keyValue);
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
        public void SaveEntity(string keyValue, ShopAdPictureDetailEntity entity)
        {
            try
            {
                // A non-empty keyValue updates the row under that key. A null or empty key gets a
                // new GUID key with EnabledMark 1, DeleteMark 0 and SortCode 99, and the row is
                // inserted.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert(entity);
                }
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

        #region 扩展
        /// <summary>
        /// 获取广告详情图片列表
        /// </summary>
        /// <param name="ShopAdDetailIds"></param>
        /// <returns></returns>
        public IEnumerable<ShopAdPictureDetailEntity> GetPictureDetailList(string[] ShopAdDetailIds)
        {
            // Keeps pictures whose ShopAdDetailId is in the array and that are enabled and not
            // marked deleted, highest SortCode first; for example, SortCode 99 is listed before
            // 10. An empty array matches nothing.
            return BaseRepository("WSDataLink").IQueryable<ShopAdPictureDetailEntity>(x => ShopAdDetailIds.Contains(x.ShopAdDetailId) && x.EnabledMark == 1 && x.DeleteMark != 1).OrderByDescending(y => y.SortCode);
        }
        #endregion
    }
}
