/*
 * Reads and writes Store_ProductTops rows through repositories that RepositoryFactory picks by
 * connection name. The constructor fills fieldSql once, and each list query is built as SELECT
 * fieldSql FROM Store_ProductTops t, so a column is only filled by these queries if it is named
 * there. GetList, GetPageList and GetWcfPageList use the WSDBRead connection, while GetEntity,
 * DeleteEntity and SaveEntity use WSDataLink. Each method lets an ExceptionEx pass through and
 * wraps any other exception with ExceptionEx.ThrowServiceException before throwing it.
 */
using Dapper;
using Obmevex.DataBase.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Obmevex.Util;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：推荐商品     
    /// </summary>
    public class StoreProductTopsService : RepositoryFactory
    {
        #region 获取数据

        /// <summary>
        /// Column list shared by every SELECT in this class; each column is prefixed with the alias
        /// t, so any query that appends it must give the table that alias.
        /// </summary>
        private string fieldSql;
        /// <summary>
        /// The list is set here once per instance and never changed afterwards, so every query
        /// built by this instance selects the same columns.
        /// </summary>
        public StoreProductTopsService()
        {
            fieldSql = @"
                t.ProductTopId,
                t.EnCode,
                t.ChannelCode,
                t.CategoryId,
                t.TopTitle,
                t.TopSubTitle,
                t.NavCategroyId,
                t.NavPicture,
                t.NavPictureSelect,
                t.TopNums,
                t.RandomMark,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName
            ";
        }
        /// <summary>
        /// 获取推荐商品列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ProductTopsEntity> GetList(string queryJson)
        {
            // Returns every row of Store_ProductTops with no WHERE clause and no paging.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ProductTops t ");
                return this.BaseRepository("WSDBRead").FindList<ProductTopsEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                // An ExceptionEx is rethrown with throw;, which keeps its original stack trace, so
                // an error wrapped lower down is not wrapped a second time; any other exception
                // goes to ThrowServiceException, and the exception it returns is thrown.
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
        /// 获取推荐商品分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ProductTopsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            // Builds the same unfiltered SELECT as GetList, but hands pagination to the repository
            // so only the requested page comes back.
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ProductTops t ");
                return this.BaseRepository("WSDBRead").FindList<ProductTopsEntity>(strSql.ToString(), pagination);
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
        /// 获取推荐商品实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ProductTopsEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks the row up by key through WSDataLink rather than through the WSDBRead
                // connection that the list queries use.
                return this.BaseRepository("WSDataLink").FindEntity<ProductTopsEntity>(keyValue);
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
        /// 获取推荐商品分页列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public IEnumerable<ResProductTopsModel> GetWcfPageList(Pagination pagination, string queryJson)
        {
            // Each recognised JSON key that holds a value adds one AND condition with a Dapper
            // parameter, so caller values are bound rather than pasted into the SQL text;
            // {"EnabledMark":"1","ChannelCode":"C1"} gives where 1=1 and t.EnabledMark
            // =@EnabledMark and t.ChannelCode =@ChannelCode.
            try
            {
                StringBuilder strSql = new StringBuilder();
                var dp = new DynamicParameters(new { });
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // with(Nolock) reads without taking shared locks, so rows from uncommitted
                // transactions can be seen; where 1=1 lets every filter below start with and.
                strSql.Append(" FROM Store_ProductTops t with(Nolock)  where 1=1 ");
                // When queryJson is empty, no filter is added and the whole table is selected.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // 有效标志
                    if (!queryParam["EnabledMark"].IsEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark =@EnabledMark ");
                    }
                    if (!queryParam["ChannelCode"].IsEmpty())
                    {
                        string channelCode = queryParam["ChannelCode"].ToString();
                        dp.Add("ChannelCode", channelCode);
                        strSql.Append(" and t.ChannelCode =@ChannelCode ");
                    }
                    // EnCode and EnCodes can both be given; each adds its own condition, so a row
                    // must pass both.
                    if (!queryParam["EnCode"].IsEmpty())
                    {
                        string enCode = queryParam["EnCode"].ToString();
                        dp.Add("EnCode", enCode);
                        strSql.Append(" and t.EnCode =@EnCode ");
                    }
                    if (!queryParam["EnCodes"].IsEmpty())
                    {
                        // EnCodes is a single comma-separated string split without trimming: A1,B2
                        // becomes two values that Dapper expands into an IN list of separate
                        // parameters, while A1, B2 keeps the leading space in " B2".
                        var codes = queryParam["EnCodes"].ToString().Split(',').ToList();
                        dp.Add("EnCodes", codes);
                        strSql.Append(" and t.EnCode in @EnCodes ");
                    }
                    // 专题ID
                    if (!queryParam["CategoryId"].IsEmpty())
                    {
                        string categoryId = queryParam["CategoryId"].ToString();
                        dp.Add("CategoryId", categoryId);
                        strSql.Append(" and t.CategoryId =@CategoryId ");
                    }
                }

                // If pagination counts as empty, every matching row is returned in one list;
                // otherwise the repository pages the same query and its parameters.
                if (pagination.IsEmpty())
                {
                    // Rows are read as ResProductTopsModel rather than ProductTopsEntity, from the
                    // same fieldSql columns.
                    return this.BaseRepository("WSDBRead").FindList<ResProductTopsModel>(strSql.ToString(), dp);
                }

                return this.BaseRepository("WSDBRead").FindList<ResProductTopsModel>(strSql.ToString(), dp, pagination);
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
        /// 删除推荐商品
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes by ProductTopId, with exactly one key per call.
                this.BaseRepository("WSDataLink").Delete<ProductTopsEntity>(t => t.ProductTopId == keyValue);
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
        /// 保存推荐商品表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ProductTopsEntity entity)
        {
            try
            {
                // A non-empty keyValue means update: Modify sets ProductTopId to keyValue and
                // stamps ModifyDate, so the argument overrides any key already in the entity.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    // If the caller leaves EnCode empty, it is filled from Str.GenUniqueText()
                    // here and again in the insert branch.
                    if (entity.EnCode.IsEmpty())
                    {
                        entity.EnCode = Str.GenUniqueText();
                    }
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create sets a new GUID key, CreateDate, EnabledMark 1 and DeleteMark 0,
                    // replacing whatever the caller put in those fields.
                    entity.Create();
                    if (entity.EnCode.IsEmpty())
                    {
                        entity.EnCode = Str.GenUniqueText();
                    }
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
    }
}
