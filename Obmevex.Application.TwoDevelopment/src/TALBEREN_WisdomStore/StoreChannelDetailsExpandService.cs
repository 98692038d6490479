/*
 * Data access for the Store_ChannelDetailsExpand table on the WSDataLink connection, whose rows
 * link a channel detail and an ActiveDataId to a ParamKey/ParamValue pair. Reads use Dapper
 * parameters with raw SQL or repository lookups. Writes go through the repository's entity methods
 * or, for deletion by channel detail, through explicit SQL in a transaction. Before insertion,
 * entities get a new GUID key and creation time from Create, and updates take their key from the
 * caller through Modify. Most methods rethrow ExceptionEx unchanged and wrap other exceptions with
 * ThrowServiceException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Dapper;
using Obmevex.DataBase.Repository;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 功能：门店端多条数据扩展接口底层
    /// 日期：2023/2/24
    /// </summary>
    public class StoreChannelDetailsExpandService : RepositoryFactory
    {
        /// <summary>
        /// Column list for the SELECT built in GetPageList. Dapper maps result columns to entity
        /// properties by name, so a property left out here comes back unset.
        /// </summary>
        private string fieldSql;
        public StoreChannelDetailsExpandService()
        {
            fieldSql = @"
                t.ChannelDetailsExpandId,
                t.ActiveDataId,
                t.ChannelDetailId,
                t.ParamId,
                t.ParamKey,
                t.ParamValue,
                t.CreateDate
            ";

        }

        #region 获取数据

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ChannelDetailsExpandEntity> GetList(string queryJson)
        {
            try
            {
                // Both filters start as empty strings and are always bound. A query without one of
                // the keys therefore still compares that column against the empty value rather
                // than dropping the condition.
                var specialMainId = string.Empty;
                var customerId = string.Empty;
                if (queryJson.IsNotEmpty())
                {
                    // Each key is read only when it is present and non-empty in the parsed JSON
                    // object.
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["SpecialMainId"].IsNotEmpty())
                    {
                        specialMainId = queryParam["SpecialMainId"].ToString();
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        customerId = queryParam["CustomerId"].ToString();
                    }
                }
                var dp = new DynamicParameters(new { });
                dp.Add("customerId", customerId, DbType.String);
                dp.Add("specialMainId", specialMainId, DbType.String);
                // A row must belong to a channel detail whose active channel has the given
                // CustomerId, and its ActiveDataId must equal SpecialMainId. Because the WHERE
                // clause tests b.CustomerId, rows with no matching detail or channel are excluded
                // even though the joins are LEFT joins.
                var sql = @"select t.* from Store_ChannelDetailsExpand t
left join Store_ChannelDetails a on a.ChannelDetailId = t.ChannelDetailId
left join Store_ActiveChannels b on b.ActiveChannelId = a.ActiveChannelId
where b.CustomerId = @customerId and t.ActiveDataId = @specialMainId";
                return this.BaseRepository("WSDataLink").FindList<ChannelDetailsExpandEntity>(sql, dp);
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
        /// 获取数据
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        public IEnumerable<ChannelDetailsExpandEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                //组合SQL查询
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(this.fieldSql);
                strSql.Append(" FROM Store_ChannelDetailsExpand t ");
                // The always-true 1=1 lets each optional filter be appended with a leading and,
                // whether or not an earlier filter was added.
                strSql.Append(" where 1=1 ");
                var dp = new DynamicParameters(new { });
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    // The ChannelDetailId filter is bound as a parameter rather than concatenated
                    // into the SQL. Without it, every row in the table is selected.
                    if (queryParam["ChannelDetailId"].IsNotEmpty())
                    {
                        dp.Add("ChannelDetailId", queryParam["ChannelDetailId"].ToString(), DbType.String);
                        strSql.Append(" and ChannelDetailId=@ChannelDetailId");
                    }
                }

                // With no pagination the whole filtered set is returned. Otherwise the repository
                // applies the paging described by the Pagination object.
                if (pagination == null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ChannelDetailsExpandEntity>(strSql.ToString(), dp);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ChannelDetailsExpandEntity>(strSql.ToString(), dp, pagination);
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
        /// 获取实体
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public ChannelDetailsExpandEntity GetEntity(string keyValue)
        {
            try
            {
                // FindEntity looks the row up by its primary key value.
                return this.BaseRepository("WSDataLink").FindEntity<ChannelDetailsExpandEntity>(keyValue);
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
        /// 删除
        /// </summary>
        /// <param name="keyValue"></param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The row whose primary key ChannelDetailsExpandId matches keyValue is removed.
                this.BaseRepository("WSDataLink").Delete<ChannelDetailsExpandEntity>(t => t.ChannelDetailsExpandId == keyValue);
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
        /// 保存
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        public void SaveEntity(string keyValue, ChannelDetailsExpandEntity entity)
        {
            try
            {
                // keyValue decides the path. For example, "abc" calls Modify, which sets
                // ChannelDetailsExpandId to "abc" before Update. A null or empty key calls Create,
                // which assigns a new GUID and the current time before Insert.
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


        /// <summary>
        /// 批量添加
        /// </summary>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public bool InsertEntity(List<ChannelDetailsExpandEntity> entitys)
        {
            try
            {
                // Create runs on every item first, replacing any id already set with a new GUID
                // and stamping CreateDate. The batch therefore inserts new rows and never reuses
                // incoming keys.
                entitys.ForEach(item =>
                {
                    item.Create();
                });

                // True when the repository reports more than zero inserted rows.
                return this.BaseRepository("WSDataLink").Insert(entitys) > 0;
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
        /// 根据渠道详情id删除配置
        /// </summary>
        /// <param name="channelDetailId"></param>
        /// <returns></returns>
        public bool DeleteEntityByChannelDetailId(string channelDetailId)
        {
            bool result = false;
            // A separate repository is created with its own transaction, so this delete commits or
            // rolls back on its own, apart from the service's other calls.
            var repository = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                var dp = new DynamicParameters(new { });
                dp.Add("channelDetailId", channelDetailId, DbType.String);
                var sql = @"delete from Store_ChannelDetailsExpand where ChannelDetailId = @channelDetailId";
                // Every row with the given ChannelDetailId is removed, and result is true if at
                // least one was. When none matched, result is false and the empty delete is still
                // committed.
                result = repository.ExecuteBySql(sql, dp) > 0;
                repository.Commit();
            }
            catch (Exception ex)
            {
                // On failure the transaction is rolled back before rethrowing. Unlike the other
                // methods here, the exception is not wrapped as a service exception.
                repository.Rollback();
                throw ex;
            }

            return result;
        }


        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public bool DeleteEntityByEntityList(List<ChannelDetailsExpandEntity> entitys)
        {
            try
            {
                // Returns true when the repository reports at least one deleted row for the given
                // list.
                return this.BaseRepository("WSDataLink").Delete(entitys) > 0;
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
