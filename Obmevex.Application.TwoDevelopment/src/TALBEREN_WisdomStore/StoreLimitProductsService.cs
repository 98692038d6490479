/*
 * Stores the product entries of a limited-sale activity in Store_LimitProducts, each row tied to
 * its activity by SpecialMainId, through the repository named WSDataLink. Reads build SQL from a
 * shared column list, writes go through the repository's entity methods, and every insert path
 * calls the entity's Create first so id, creation time, enabled flag and sort code are filled in.
 * EditEntityList keeps an activity's stored rows in step with a submitted list by deleting those
 * not in it and updating the rest. Errors other than ExceptionEx are converted through
 * ExceptionEx.ThrowServiceException.
 */
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dapper;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    public class StoreLimitProductsService : RepositoryFactory
    {
        /// <summary>
        /// Column list under alias t, set once in the constructor and shared by GetList and
        /// GetPageList.
        /// </summary>
        private string fieldSql;

        public StoreLimitProductsService()
        {
            fieldSql = @"
                t.LimitProductId,
                t.SpecialMainId,
                t.DataCategory,
                t.DataId,
                t.DiscountType,
                t.PriceValue,
                t.EnabledMark,
                t.MarketPrice,
                t.SortCode,
                t.CreateDate
            ";

        }


        public IEnumerable<LimitProductsEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                DynamicParameters dynamicParameters = new DynamicParameters();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_LimitProducts t where 1=1");

                // 添加查询条件
                if ( queryJson.IsNotEmpty() )
                {
                    // 转为 JObject 类方便操作
                    var queryParam = queryJson.ToJObject();
                    // The JSON key is specialMainId with a lowercase s; without it every row of
                    // the table is returned, newest first.
                    if (queryParam["specialMainId"].IsNotEmpty())
                    {
                        strSql.Append(" and t.SpecialMainId =@SpecialMainId ");
                        dynamicParameters.Add("@SpecialMainId", queryParam["specialMainId"].ToString());
                    }
                }
                strSql.Append(" order by t.CreateDate desc ");
                return this.BaseRepository("WSDataLink").FindList<LimitProductsEntity>(strSql.ToString(), dynamicParameters);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public IEnumerable<LimitProductsEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_LimitProducts t ");
                // Selects the whole table with no filter; paging and any ordering are left to
                // FindList.
                return this.BaseRepository("WSDataLink").FindList<LimitProductsEntity>(strSql.ToString(), pagination);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public LimitProductsEntity GetEntity(string keyValue)
        {
            try
            {
                return this.BaseRepository("WSDataLink").FindEntity<LimitProductsEntity>(keyValue);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public void DeleteEntity(string keyValue)
        {
            try
            {
                this.BaseRepository("WSDataLink").Delete<LimitProductsEntity>(t => t.LimitProductId == keyValue);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public void DeleteEntityList(List<string> list)
        {
            try
            {
                // Deletes every row whose LimitProductId appears in the list, in a single
                // repository call.
                this.BaseRepository("WSDataLink").Delete<LimitProductsEntity>(t => list.Contains( t.LimitProductId));
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public void SaveEntity(string keyValue, LimitProductsEntity entity)
        {
            try
            {
                if ( !string.IsNullOrEmpty(keyValue) )
                {
                    // A non-empty keyValue is written onto the entity as its LimitProductId before
                    // Update; a null or empty one leads to Create and Insert.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<LimitProductsEntity>(entity);
                }
                else
                {
                    // Create sets a new GUID, the current time, EnabledMark 1 and SortCode 99,
                    // overwriting any of these the caller filled in.
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<LimitProductsEntity>(entity);
                }
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 批量插入
        /// </summary>
        /// <param name="list"></param>
        public void InsertEntityList(List<LimitProductsEntity> list)
        {
            try
            {
                // Each item gets its own Create call before the single batch Insert, so every row
                // receives a distinct GUID and SortCode 99 even if the caller set ids or sort
                // codes.
                foreach ( var item in list )
                {
                    item.Create();
                }
                this.BaseRepository("WSDataLink").Insert<LimitProductsEntity>(list);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }

        public void EditEntityList(List<LimitProductsEntity> list, string specialMainId)
        {
            try
            {
                //先删除原来的数据
                string sql = "delete from Store_LimitProducts where SpecialMainId = @SpecialMainId and LimitProductId not in @LimitProductIds";
                // The delete must run before the update: it removes rows of this activity whose
                // ids are not in the list. For an activity holding A, B and C and a list of A and
                // C, B is deleted and then A and C are updated. Dapper expands the id list into
                // the IN clause.
                this.BaseRepository("WSDataLink").ExecuteBySql(sql, new { SpecialMainId = specialMainId, LimitProductIds = list.Select(n => n.LimitProductId).ToList() });
                // Only Update is called, so each item is written under the LimitProductId it
                // already carries; nothing here calls Create, and the delete above is scoped by
                // the specialMainId argument, not by the items' own SpecialMainId.
                this.BaseRepository("WSDataLink").Update<LimitProductsEntity>(list);
            }
            catch ( Exception ex )
            {
                if ( ex is ExceptionEx )
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
    }
}
