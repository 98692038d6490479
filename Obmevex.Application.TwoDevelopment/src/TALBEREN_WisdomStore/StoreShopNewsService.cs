using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：个 性 门 店 新 闻  服务类
    /// </summary>
    public class StoreShopNewsService : RepositoryFactory
    {
        #region  属  性 

        /// <summary>
        /// Column list shared by GetList and GetPageList. A column added to ShopNewsEntity reaches
        /// those two queries only once it is also listed here.
        /// </summary>
        private string fieldSql;
        public StoreShopNewsService()
        {
            // Starts and ends with line breaks so it sits between "SELECT " and " FROM" without
            // running into either keyword.
            fieldSql=@"
                t.ShopNewsId,
                t.AppId,
                t.CategoryId,
                t.CategoryName,
                t.Title,
                t.SubTitle,
                t.TitleColor,
                t.TagWords,
                t.Keyword,
                t.Description,
                t.CoverPictureUrl,
                t.OriginalPictureUrl,
                t.SourceName,
                t.SourceAddress,
                t.NewsContent,
                t.VP,
                t.IP,
                t.Likes,
                t.Shares,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.ReleaseTime,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        #endregion

        #region  获 取 数 据 
        /// <summary>
        /// 获 取 个 性 门 店 新 闻 列表 
        /// </summary>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<ShopNewsEntity> GetList(string queryJson)
        {
            // Every failure leaves this method as an ExceptionEx. One already wrapped passes up
            // unchanged, and any other is wrapped as a service exception.
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ShopNews t ");
                // queryJson is never read, so this returns every row of Store_ShopNews,
                // deleted-marked and disabled rows included. List reads go through the "WSDBRead"
                // connection, while single loads and writes use "WSDataLink".
                return this.BaseRepository("WSDBRead").FindList<ShopNewsEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // The bare throw keeps an ExceptionEx raised lower down with its stack, so it is
                // not wrapped a second time.
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获 取 个 性 门 店 新 闻 分 页 列表 
        /// </summary>
        /// <param name="pagination">分 页 参数 </param>
        /// <param name="queryJson">查 询 参数 </param>
        /// <returns>返 回 列表 </returns>
        public IEnumerable<ShopNewsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql=new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ShopNews t ");
                // Same unfiltered query as GetList. Paging, ordering and any total count are left
                // to the repository's pagination overload.
                return this.BaseRepository("WSDBRead").FindList<ShopNewsEntity>(strSql.ToString(),pagination);
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 获 取 个 性 门 店 新 闻 实 体 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns>返 回 实 体 </returns>
        public ShopNewsEntity GetEntity(string keyValue)
        {
            try
            {
                // Looked up by key on "WSDataLink", not the read connection, so a record just
                // saved there can be read back at once.
                return this.BaseRepository("WSDataLink").FindEntity<ShopNewsEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion

        #region  提 交 数 据 
        /// <summary>
        /// 删 除 个 性 门 店 新 闻 
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <returns></returns>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by matching ShopNewsId. It removes the row rather than setting
                // DeleteMark, and a key that matches nothing is handed to the repository as is.
                this.BaseRepository("WSDataLink").Delete<ShopNewsEntity>(t => t.ShopNewsId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 保 存 个 性 门 店 新 闻 表 单（新 增 、修 改 ）
        /// </summary>
        /// <param name="keyValue">主 键 </param>
        /// <param name="entity">实 体 </param>
        /// <returns></returns>
        public void SaveEntity(string keyValue,ShopNewsEntity entity)
        {
            try
            {
                // A null or empty key means insert. Any other key means update, and the entity's
                // own key is overwritten with it first.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // The key passed in wins over whatever id the entity already carries, so the
                    // update targets keyValue.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<ShopNewsEntity>(entity);
                }
                else
                {
                    // Create runs before Insert so the record already has its generated id when it
                    // is written.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<ShopNewsEntity>(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is Obmevex.Util.ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw Obmevex.Util.ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion
    }
}
