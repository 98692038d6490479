/*
 * Defines the news entity mapped to Store_ShopNews and its business-layer class. Create and Modify
 * stamp the entity with the current local time and with the logged-in user from
 * LoginUserInfo.Get(), so what they record depends on who is logged in. StoreShopNewsBLL forwards
 * each call to one StoreShopNewsService. It rethrows ExceptionEx unchanged and wraps other
 * exceptions with ExceptionEx.ThrowBusinessException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// Each property is bound to its upper-case column name by the Column attribute.
    /// </summary>
    [Table("Store_ShopNews")]
    public class ShopNewsEntity
    {
        #region 属性
        /// <summary>
        /// Primary key: a GUID string assigned by Create, or the keyValue given to Modify.
        /// </summary>
        [Column("SHOPNEWSID")]
        public string ShopNewsId { get; set; }
        /// <summary>
        /// 版权（产权）APPID
        /// </summary>
        /// <returns></returns>
        [Column("APPID")]
        public string AppId { get; set; }
        [Column("CATEGORYID")]
        public string CategoryId { get; set; }
        /// <summary>
        /// 分类栏目名称
        /// </summary>
        /// <returns></returns>
        [Column("CATEGORYNAME")]
        public string CategoryName { get; set; }
        [Column("TITLE")]
        public string Title { get; set; }
        [Column("SUBTITLE")]
        public string SubTitle { get; set; }
        [Column("TITLECOLOR")]
        public string TitleColor { get; set; }
        [Column("TAGWORDS")]
        public string TagWords { get; set; }
        [Column("KEYWORD")]
        public string Keyword { get; set; }
        [Column("DESCRIPTION")]
        public string Description { get; set; }
        [Column("COVERPICTUREURL")]
        public string CoverPictureUrl { get; set; }
        [Column("ORIGINALPICTUREURL")]
        public string OriginalPictureUrl { get; set; }
        /// <summary>
        /// 稿件来源
        /// </summary>
        /// <returns></returns>
        [Column("SOURCENAME")]
        public string SourceName { get; set; }
        [Column("SOURCEADDRESS")]
        public string SourceAddress { get; set; }
        [Column("NEWSCONTENT")]
        public string NewsContent { get; set; }
        /// <summary>
        /// 浏览量
        /// </summary>
        /// <returns></returns>
        [Column("VP")]
        public int? VP { get; set; }
        /// <summary>
        /// 独立VP
        /// </summary>
        /// <returns></returns>
        [Column("IP")]
        public int? IP { get; set; }
        /// <summary>
        /// 点赞量
        /// </summary>
        /// <returns></returns>
        [Column("LIKES")]
        public int? Likes { get; set; }
        /// <summary>
        /// 分享量
        /// </summary>
        /// <returns></returns>
        [Column("SHARES")]
        public int? Shares { get; set; }
        /// <summary>
        /// Create sets EnabledMark 1 and DeleteMark 0; Modify does not change either flag.
        /// </summary>
        [Column("ENABLEDMARK")]
        public int? EnabledMark { get; set; }
        [Column("DELETEMARK")]
        public int? DeleteMark { get; set; }
        /// <summary>
        /// 排序码
        /// </summary>
        /// <returns></returns>
        [Column("SORTCODE")]
        public int? SortCode { get; set; }
        /// <summary>
        /// 发布时间
        /// </summary>
        /// <returns></returns>
        [Column("RELEASETIME")]
        public DateTime? ReleaseTime { get; set; }
        /// <summary>
        /// CreateDate, CreateUserId and CreateUserName are filled by Create; Modify leaves them as
        /// the caller set them.
        /// </summary>
        [Column("CREATEDATE")]
        public DateTime? CreateDate { get; set; }
        [Column("CREATEUSERID")]
        public string CreateUserId { get; set; }
        [Column("CREATEUSERNAME")]
        public string CreateUserName { get; set; }
        /// <summary>
        /// Filled by Modify with the current local time; Create does not set it.
        /// </summary>
        [Column("MODIFYDATE")]
        public DateTime? ModifyDate { get; set; }
        [Column("MODIFYUSERID")]
        public string ModifyUserId { get; set; }
        [Column("MODIFYUSERNAME")]
        public string ModifyUserName { get; set; }
        #endregion

        #region 拓展操作
        /// <summary>
        /// Prepares a new row with a fresh GUID key, the local creation time and the current user's
        /// id and real name. It also sets the defaults enabled 1, not deleted 0 and sort code 99.
        /// </summary>
        public void Create()
        {
            this.ShopNewsId = Guid.NewGuid().ToString();
            this.CreateDate = DateTime.Now;
            // The user is read once and both userId and realName are copied from it, so the two
            // stamps come from the same login.
            var userInfo = LoginUserInfo.Get();
            this.CreateUserId = userInfo.userId;
            this.CreateUserName = userInfo.realName;
            this.EnabledMark = 1;
            this.DeleteMark = 0;
            this.SortCode = 99;
        }
        /// <summary>
        /// Stamps an existing row with keyValue, the local modify time and the current user's id
        /// and real name. The create fields, flags and sort code are left as they are.
        /// </summary>
        public void Modify(string keyValue)
        {
            this.ShopNewsId = keyValue;
            this.ModifyDate = DateTime.Now;
            var userInfo = LoginUserInfo.Get();
            this.ModifyUserId = userInfo.userId;
            this.ModifyUserName = userInfo.realName;
        }
        #endregion
    }

    /// <summary>
    /// Each method hands its arguments to the one service instance and returns its result
    /// unchanged.
    /// </summary>
    public class StoreShopNewsBLL : StoreShopNewsIBLL
    {
        #region 获取数据
        /// <summary>
        /// Created along with the BLL object and shared by all its calls.
        /// </summary>
        StoreShopNewsService storeShopNewsService = new StoreShopNewsService();

        public IEnumerable<ShopNewsEntity> GetList(string queryJson)
        {
            try
            {
                return storeShopNewsService.GetList(queryJson);
            }
            catch (Exception ex)
            {
                // An ExceptionEx from the service is passed on as it is, and any other exception
                // is wrapped by ThrowBusinessException. Every method below uses the same pattern.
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
        /// Paging and any filtering from queryJson are left to the service.
        /// </summary>
        public IEnumerable<ShopNewsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                return storeShopNewsService.GetPageList(pagination, queryJson);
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
        /// Returns the service's entity for keyValue.
        /// </summary>
        public ShopNewsEntity GetEntity(string keyValue)
        {
            try
            {
                return storeShopNewsService.GetEntity(keyValue);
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
        /// Hands the removal of the news row with key keyValue to the service.
        /// </summary>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                storeShopNewsService.DeleteEntity(keyValue);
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
        /// Passes keyValue and the entity to the service unchanged; this method sets no key, dates
        /// or user fields itself.
        /// </summary>
        public void SaveEntity(string keyValue, ShopNewsEntity entity)
        {
            try
            {
                storeShopNewsService.SaveEntity(keyValue, entity);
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
