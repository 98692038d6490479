/*
 * Data access for Store_SpecialType rows and, inside SaveModel, for the related detail rows
 * handled by StoreSpecialDetailsService. Read methods build a SELECT from the fieldSql column list
 * plus optional filter clauses taken from a JSON query, and run it on "WSDBRead"; deletes and
 * saves run on "WSDataLink". SaveModel first reads the stored row, then in one transaction updates
 * or inserts the type and adjusts its detail rows. How it adjusts them depends on whether
 * DataCategory changed and whether the new or old category is 1. Errors leave as ExceptionEx, with
 * other exceptions wrapped by ThrowServiceException, and SaveModel also rolls back its
 * transaction.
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
    /// 描 述：专题专馆分类
    /// </summary>
    public class StoreSpecialTypeService : RepositoryFactory
    {
        #region 获取数据

        /// <summary>
        /// Only these eight columns are selected, so other properties of SpecialTypeEntity or
        /// ResSpecialTypeModel, such as DataId, are not read by these queries.
        /// </summary>
        private string fieldSql;
        public StoreSpecialTypeService()
        {
            fieldSql = @"
                t.SpecialTypeId,
                t.SpecialMainId,
                t.TypeName,
                t.DataCategory,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate
            ";
        }

        /// <summary>
        /// Filters on SpecialMainId, EnabledMark, SpecialMainIds and SpecialTypeId, each applied
        /// only when present and all ANDed together. An empty queryJson returns every row, unpaged.
        /// </summary>
        public IEnumerable<SpecialTypeEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                // "where 1=1" lets each filter start with " and". with(nolock) can return rows
                // from uncommitted transactions.
                strSql.Append(" FROM Store_SpecialType t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString());
                        strSql.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    if (queryParam["SpecialMainIds"].IsNotEmpty())
                    {
                        // "m1,m2" becomes the list ["m1","m2"], which Dapper expands into one "in"
                        // parameter per item; Split does not trim spaces or drop empty entries.
                        var ids = queryParam["SpecialMainIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialMainIds", ids);
                        strSql.Append(" and t.SpecialMainId in @SpecialMainIds ");
                    }
                    if (queryParam["SpecialTypeId"].IsNotEmpty())
                    {
                        string id = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", id);
                        strSql.Append(" and t.SpecialTypeId = @SpecialTypeId ");
                    }
                }
                var data = this.BaseRepository("WSDBRead").FindList<SpecialTypeEntity>(strSql.ToString(), dp);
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
        /// Same filters as GetList, with the pagination object passed on so that only one page is
        /// returned.
        /// </summary>
        public IEnumerable<SpecialTypeEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_SpecialType t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString());
                        strSql.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    if (queryParam["SpecialMainIds"].IsNotEmpty())
                    {
                        var ids = queryParam["SpecialMainIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialMainIds", ids);
                        strSql.Append(" and t.SpecialMainId in @SpecialMainIds ");
                    }
                    if (queryParam["SpecialTypeId"].IsNotEmpty())
                    {
                        string id = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", id);
                        strSql.Append(" and t.SpecialTypeId = @SpecialTypeId ");
                    }
                }
                var data = this.BaseRepository("WSDBRead").FindList<SpecialTypeEntity>(strSql.ToString(), dp, pagination);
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
        /// Selects fieldSql for the given key on the read connection and takes the first row, or
        /// null if none. A null keyValue compares as SQL "= NULL", matches nothing and also yields
        /// null.
        /// </summary>
        public SpecialTypeEntity GetEntity(string keyValue)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_SpecialType t with(nolock) where 1=1 and SpecialTypeId=@keyValue ");
                // FirstOrDefault makes the result null, not an exception, when no row matches.
                var data = this.BaseRepository("WSDBRead").FindList<SpecialTypeEntity>(strSql.ToString(), new { keyValue = keyValue }).FirstOrDefault();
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

        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Deletes only the type row with this key; detail rows pointing at it are left in
                // place.
                this.BaseRepository("WSDataLink").Delete<SpecialTypeEntity>(t => t.SpecialTypeId == keyValue);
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
        /// Uses the same filters as GetList but returns ResSpecialTypeModel objects; a null
        /// pagination gives all matches, otherwise only the requested page.
        /// </summary>
        public IEnumerable<ResSpecialTypeModel> GetWcfList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_SpecialType t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString());
                        strSql.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["EnabledMark"].IsNotEmpty())
                    {
                        dp.Add("EnabledMark", queryParam["EnabledMark"].ToString());
                        strSql.Append(" and t.EnabledMark = @EnabledMark ");
                    }
                    if (queryParam["SpecialMainIds"].IsNotEmpty())
                    {
                        var ids = queryParam["SpecialMainIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialMainIds", ids);
                        strSql.Append(" and t.SpecialMainId in @SpecialMainIds ");
                    }
                    if (queryParam["SpecialTypeId"].IsNotEmpty())
                    {
                        string id = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", id);
                        strSql.Append(" and t.SpecialTypeId = @SpecialTypeId ");
                    }
                }
                if (pagination != null)
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSpecialTypeModel>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDBRead").FindList<ResSpecialTypeModel>(strSql.ToString(), dp);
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

        /// <summary>
        /// Unlike the list methods, this has no EnabledMark filter, so disabled rows can be
        /// returned.
        /// </summary>
        public ResSpecialTypeModel GetEntityByQuery(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_SpecialType t with(nolock) where 1=1  ");
                var dp = new DynamicParameters(new { });
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        dp.Add("SpecialMainId", queryParam["SpecialMainId"].ToString());
                        strSql.Append(" and t.SpecialMainId = @SpecialMainId ");
                    }
                    if (queryParam["SpecialMainIds"].IsNotEmpty())
                    {
                        var ids = queryParam["SpecialMainIds"].ToString().Split(',').ToList();
                        dp.Add("SpecialMainIds", ids);
                        strSql.Append(" and t.SpecialMainId in @SpecialMainIds ");
                    }
                    if (queryParam["SpecialTypeId"].IsNotEmpty())
                    {
                        string id = queryParam["SpecialTypeId"].ToString();
                        dp.Add("SpecialTypeId", id);
                        strSql.Append(" and t.SpecialTypeId = @SpecialTypeId ");
                    }
                }
                // All matching rows are fetched, then sorted by SortCode in memory, and the first
                // is kept. For example, rows with SortCode 5, 2 and 9 return the one with 2; no
                // match returns null.
                var data = this.BaseRepository("WSDBRead").FindList<ResSpecialTypeModel>(strSql.ToString(), dp).OrderBy(t=>t.SortCode).FirstOrDefault();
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



        #endregion

        #region 提交数据
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, SpecialTypeEntity entity)
        {
            try
            {
                // A non-empty keyValue updates, after Modify stamps the key and modify fields;
                // otherwise Create prepares a new row for Insert. No detail rows are written here.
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


        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体</param>
        public void SaveModel(string keyValue, SpecialTypeEntity entity)
        {
            // The stored row is read before the transaction opens so that its old DataCategory can
            // be compared. When keyValue is empty this is null, and only the insert branch, which
            // never reads it, runs.
            SpecialTypeEntity oldEntity = this.GetEntity(keyValue);
            // Every write below goes through this transactional repository, so the type row and
            // its detail rows are committed or rolled back together.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify puts keyValue on the entity as its key before the update, so the
                    // detail lookups below use that key.
                    entity.Modify(keyValue);

                    db.Update(entity);

                    // 类型更改
                    if (oldEntity.DataCategory != entity.DataCategory)
                    {
                        // 图片类型更换 或者 由其他类型更改为图片类型
                        if (entity.DataCategory == 1 || oldEntity.DataCategory == 1)
                        {
                            // Runs when DataCategory changed and the new or old value is 1; for
                            // example 2→1 or 1→3 takes this path, while 2→3 leaves the details
                            // alone. All detail rows of the type are found by SpecialTypeId,
                            // passed as a JSON query.
                            var listDetails = new StoreSpecialDetailsService().GetList(new
                            {
                                SpecialTypeId = entity.SpecialTypeId
                            }.ToJson()).ToList();
                            // SaveChanges is called after the deletes and before the replacement
                            // insert, so the old detail rows are removed first within the same
                            // transaction.
                            db.Delete(listDetails);
                            db.SaveChanges();
                            // The single replacement detail row takes its DataId from the type, is
                            // linked to it by SpecialTypeId, and uses TypeName as its DataName.
                            SpecialDetailsEntity detailsEntity = new SpecialDetailsEntity()
                            {
                                DataId = entity.DataId,
                                SpecialTypeId = entity.SpecialTypeId,
                                DataName = entity.TypeName
                            };
                            detailsEntity.Create();
                            db.Insert(detailsEntity);
                        }
                    }
                    // 类型未更改，且当前类型不为图片类型
                    else if (entity.DataCategory != 1 && entity.DataId.IsNotEmpty())
                    {
                        // Runs when DataCategory is unchanged and not 1 and a DataId is given.
                        // Only the first detail row found for the type is considered, and no row
                        // is inserted if none exists.
                        var dbEntity = new StoreSpecialDetailsService().GetList(new
                        {
                            SpecialTypeId = entity.SpecialTypeId
                        }.ToJson()).FirstOrDefault();
                        // The row is rewritten only when its DataId differs. For example, with the
                        // category staying 2 and DataId changing from "x" to "y", that row gets
                        // "y" and the current TypeName.
                        if (dbEntity != null && dbEntity.DataId != entity.DataId)
                        {
                            dbEntity.DataId = entity.DataId;
                            dbEntity.DataName = entity.TypeName;
                            db.Update(dbEntity);
                        }
                    }
                }
                else
                {
                    // Create gives the new type its key, and SaveChanges writes the type row
                    // before its detail row, which refers to that key through SpecialTypeId.
                    entity.Create();
                    db.Insert(entity);
                    db.SaveChanges();
                    // A new type gets a detail row only when a DataId was supplied.
                    if (entity.DataId.IsNotEmpty())
                    {
                        SpecialDetailsEntity detailsEntity = new SpecialDetailsEntity()
                        {
                            DataId = entity.DataId,
                            SpecialTypeId = entity.SpecialTypeId,
                            DataName = entity.TypeName
                        };
                        detailsEntity.Create();
                        db.Insert(detailsEntity);
                    }
                }
                // Commit makes the type change and all of its detail-row changes visible together.
                db.Commit();
            }
            catch (Exception ex)
            {
                // Rollback undoes every write made through db, including writes already passed to
                // SaveChanges, before the exception is rethrown or wrapped.
                db.Rollback();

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
    }
}
