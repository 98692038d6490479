/*
 * Reads and writes Store_SpecialStyleDetails rows through repositories that come from
 * RepositoryFactory. List queries run on the "WSDBRead" connection, while the single-entity
 * lookup, the delete and the save run on "WSDataLink". Each list method builds a SELECT from the
 * shared fieldSql column list. It then appends one "and" clause, plus a matching Dapper parameter,
 * for each filter key present in the JSON query. SaveEntity chooses insert or update by whether
 * keyValue is empty and calls the entity's Create or Modify first. Each method rethrows
 * ExceptionEx unchanged and wraps any other exception with ExceptionEx.ThrowServiceException.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：布局样式明细表
    /// </summary>
    public class StoreSpecialStyleDetailsService : RepositoryFactory
    {
        #region 获取数据

        /// <summary>
        /// Holds the columns that every list query selects; it is set once in the constructor and
        /// only read afterwards.
        /// </summary>
        private string fieldSql;
        public StoreSpecialStyleDetailsService()
        {
            fieldSql = @"
                t.StyleDetailsId,
                t.StyleMainId,
                t.DataCategory,
                t.DataName,
                t.DataValue,
                t.ForegroundImage,
                t.BackgroundImage,
                t.ForegroundColor,
                t.BackgroundColor,
                t.FontSize,
                t.FontColor,
                t.Note,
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
        /// Returns every row matching the filters in queryJson, without paging; a null or empty
        /// queryJson applies no filter and returns the whole table.
        /// </summary>
        public IEnumerable<SpecialStyleDetailsEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                // "where 1=1" lets each optional filter start with " and" whichever filters are
                // present. with(nolock) reads without shared locks, so rows from uncommitted
                // transactions may be returned.
                strSql.Append(" FROM Store_SpecialStyleDetails t with(nolock) where 1=1  ");
                // Filter values travel as Dapper parameters and are never pasted into the SQL
                // text.
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // Filters are ANDed in a fixed order. For example,
                    // {"StyleMainId":"a","DataCategory":"2"} appends the DataCategory clause and
                    // then the StyleMainId clause, so only rows matching both are returned.
                    if (queryParam["StyleDetailsId"].IsNotEmpty())
                    {
                        dp.Add("StyleDetailsId", queryParam["StyleDetailsId"].ToString());
                        strSql.Append(" and t.StyleDetailsId = @StyleDetailsId ");
                    }
                    if (queryParam["DataCategory"].IsNotEmpty())
                    {
                        dp.Add("DataCategory", queryParam["DataCategory"].ToString());
                        strSql.Append(" and t.DataCategory = @DataCategory ");
                    }
                    if (queryParam["StyleDetailsIds"].IsNotEmpty())
                    {
                        // The comma-separated ids become a list, which Dapper expands in "in
                        // @StyleDetailsIds" to one parameter per item. "a,b" gives two items,
                        // while "a, b" gives "a" and " b", because Split does not trim.
                        var ids = queryParam["StyleDetailsIds"].ToString().Split(',').ToList();
                        dp.Add("StyleDetailsIds", ids);
                        strSql.Append(" and t.StyleDetailsId in @StyleDetailsIds ");
                    }
                    if (queryParam["StyleMainId"].IsNotEmpty())
                    {
                        dp.Add("StyleMainId", queryParam["StyleMainId"].ToString());
                        strSql.Append(" and t.StyleMainId = @StyleMainId ");
                    }
                }
                // List reads go to the "WSDBRead" connection.
                var data = this.BaseRepository("WSDBRead").FindList<SpecialStyleDetailsEntity>(strSql.ToString(), dp);
                return data;
            }
            catch (Exception ex)
            {
                // An ExceptionEx from a lower layer is rethrown as it is, so it is not wrapped a
                // second time; any other exception is wrapped once here.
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
        /// Takes the same filters as GetList, but hands the pagination object to FindList so that
        /// only the requested page is returned.
        /// </summary>
        public IEnumerable<SpecialStyleDetailsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_SpecialStyleDetails t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["StyleDetailsId"].IsNotEmpty())
                    {
                        dp.Add("StyleDetailsId", queryParam["StyleDetailsId"].ToString());
                        strSql.Append(" and t.StyleDetailsId = @StyleDetailsId ");
                    }
                    if (queryParam["DataCategory"].IsNotEmpty())
                    {
                        dp.Add("DataCategory", queryParam["DataCategory"].ToString());
                        strSql.Append(" and t.DataCategory = @DataCategory ");
                    }
                    if (queryParam["StyleDetailsIds"].IsNotEmpty())
                    {
                        var ids = queryParam["StyleDetailsIds"].ToString().Split(',').ToList();
                        dp.Add("StyleDetailsIds", ids);
                        strSql.Append(" and t.StyleDetailsId in @StyleDetailsIds ");
                    }
                    if (queryParam["StyleMainId"].IsNotEmpty())
                    {
                        dp.Add("StyleMainId", queryParam["StyleMainId"].ToString());
                        strSql.Append(" and t.StyleMainId = @StyleMainId ");
                    }
                }
                var data = this.BaseRepository("WSDBRead").FindList<SpecialStyleDetailsEntity>(strSql.ToString(), dp, pagination);
                return data;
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
        /// Looks the row up by key on "WSDataLink", unlike the list methods, and does not use
        /// fieldSql.
        /// </summary>
        public SpecialStyleDetailsEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<SpecialStyleDetailsEntity>(keyValue);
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
        #region 公共方法
        /// <summary>
        /// 获取专题专馆布局样式明细表列表
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<ResSpecialStyleDetailsModel> GetWcfList(Pagination pagination, string queryJson)
        {
            try
            {
                // Returns the same columns as ResSpecialStyleDetailsModel objects. Unlike GetList,
                // it also accepts an EnabledMark filter.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_SpecialStyleDetails t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["StyleMainId"].IsNotEmpty())
                    {
                        dp.Add("StyleMainId", queryParam["StyleMainId"].ToString());
                        strSql.Append(" and t.StyleMainId = @StyleMainId ");
                    }
                    if (queryParam["StyleDetailsId"].IsNotEmpty())
                    {
                        dp.Add("StyleDetailsId", queryParam["StyleDetailsId"].ToString());
                        strSql.Append(" and t.StyleDetailsId = @StyleDetailsId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }

                    if (queryParam["DataCategory"].IsNotEmpty())
                    {
                        string type = queryParam["DataCategory"].ToString();
                        dp.Add("DataCategory", type);
                        strSql.Append(" and t.DataCategory = @DataCategory ");
                    }
                    if (queryParam["StyleDetailsIds"].IsNotEmpty())
                    {
                        var ids = queryParam["StyleDetailsIds"].ToString().Split(',').ToList();
                        dp.Add("StyleDetailsIds", ids);
                        strSql.Append(" and t.StyleDetailsId in @StyleDetailsIds ");
                    }
                }
                // A null pagination returns all matching rows; otherwise only the requested page
                // is returned.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSpecialStyleDetailsModel>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSpecialStyleDetailsModel>(strSql.ToString(), dp);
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
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes every row whose StyleDetailsId equals keyValue; a key that matches no
                // row deletes nothing and raises no error here.
                this.BaseRepository("WSDataLink").Delete<SpecialStyleDetailsEntity>(t => t.StyleDetailsId == keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, SpecialStyleDetailsEntity entity)
        {
            try
            {
                // A non-empty keyValue means update and a null or "" keyValue means insert. On
                // insert, Create replaces the entity's key with a new Guid.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify must run before Update so that the key and the modify audit fields
                    // are already on the entity when it is written.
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


    }
}
