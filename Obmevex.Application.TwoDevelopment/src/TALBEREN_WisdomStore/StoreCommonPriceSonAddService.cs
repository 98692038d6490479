/*
 * Rows of Store_CommonPriceSonAdd, each tied by PriceAddId to a row of Store_CommonPriceAdd, are
 * read and written through the repository that RepositoryFactory.BaseRepository returns for
 * WSDataLink. The list queries are built as SQL text from the shared fieldSql column list plus a
 * base WHERE. Each non-empty key of the queryJson object appends one AND condition, and its value
 * travels as a Dapper parameter. GetPageList joins Store_CommonPriceAdd to add the parent's
 * PriceAddName, while the other queries read the child table alone. Saves rely on
 * CommonPriceSonAddEntity.Create and Modify to set ids, dates and flags before the repository
 * writes.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Text;
using Dapper;
using Obmevex.Util;
using Obmevex.DataBase.Repository;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描    述：常规附加费设置记录
    /// </summary>
    public class StoreCommonPriceSonAddService : RepositoryFactory
    {
        #region 构造函数和属性

        /// <summary>
        /// This is the child-table column list, aliased t and ending in whitespace so more columns
        /// or a FROM clause can be appended. PriceAddName is not in it; only GetPageList adds that
        /// column.
        /// </summary>
        private string fieldSql;

        public StoreCommonPriceSonAddService()
        {
            // The list holds the fourteen Column-mapped properties of CommonPriceSonAddEntity and
            // leaves out the NotMapped PriceAddName.
            fieldSql = @"
                t.PriceSonAddId,
                t.PriceAddId,
                t.PriceSonAddEnCode,
                t.PriceSonAddName,
                t.AddPriceCategory,
                t.StartSearch,
                t.EndSearch,
                t.AddPriceValue,
                t.Note,
                t.EnableMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.ModifyDate
            ";
        }
        #endregion

        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<CommonPriceSonAddEntity> GetList(string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // The parameter set starts empty. Each condition below adds its parameter together
                // with its text, so every name used in the SQL has a value.
                var dp = new DynamicParameters(new { });
                sb.Append("SELECT ");
                sb.Append(fieldSql);
                // with(nolock) reads without shared locks, and the 1=1 lets each optional
                // condition start with and. DeleteMark=0 keeps only rows whose mark is exactly 0,
                // which is the value Create sets on new entries.
                sb.Append(" FROM Store_CommonPriceSonAdd t with(nolock) where 1=1 and  DeleteMark=0 ");
                // With an empty queryJson, every row whose DeleteMark is 0 is returned.
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (!queryParam["PriceAddId"].IsEmpty())
                    {
                        string PriceAddId = queryParam["PriceAddId"].ToString();
                        dp.Add("PriceAddId", PriceAddId);
                        sb.Append(" and PriceAddId =@PriceAddId ");
                    }
                    if (!queryParam["keyword"].IsEmpty())
                    {
                        string keyword = queryParam["keyword"].ToString();
                        // The keyword becomes a substring match on the child name; for example, ab
                        // becomes %ab%.
                        dp.Add("keyword", "%" + keyword + "%");
                        sb.Append(" and t.PriceSonAddName like @keyword ");
                    }
                    if (!queryParam["PriceAddIds"].IsEmpty())
                    {
                        // The ids are split on commas into a list, which Dapper expands into one
                        // IN parameter per item; for example, "p1,p2" gives t.PriceAddId in two
                        // parameters. Items are not trimmed and empty items stay, so "p1," also
                        // adds an empty-string id.
                        List<string> PriceAddIds = queryParam["PriceAddIds"].ToString().Split(',').ToList();
                        dp.Add("PriceAddIds", PriceAddIds);
                        sb.Append(" and t.PriceAddId in @PriceAddIds ");
                    }
                    if (!queryParam["PriceSonAddId"].IsEmpty())
                    {
                        string PriceSonAddId = queryParam["PriceSonAddId"].ToString();
                        dp.Add("PriceSonAddId", PriceSonAddId);
                        // If both PriceSonAddId and PriceSonAddIds are given, the two conditions
                        // are joined with AND, so the single id must also be in the list for a row
                        // to match.
                        sb.Append(" and PriceSonAddId =@PriceSonAddId ");
                    }
                    if (!queryParam["PriceSonAddIds"].IsEmpty())
                    {
                        List<string> PriceSonAddIds = queryParam["PriceSonAddIds"].ToString().Split(',').ToList();
                        dp.Add("PriceSonAddIds", PriceSonAddIds);
                        sb.Append(" and PriceSonAddId in @PriceSonAddIds ");
                    }
                }
                // No ORDER BY is added, so the database decides the row order.
                return this.BaseRepository("WSDataLink").FindList<CommonPriceSonAddEntity>(sb.ToString(), dp);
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
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回分页列表</returns>
        public IEnumerable<CommonPriceSonAddEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                var dp = new DynamicParameters(new { });
                sb.Append("SELECT ");
                // Because fieldSql ends in whitespace, the comma-prefixed parent column attaches
                // cleanly. s.PriceAddName is the value meant for the entity's NotMapped
                // PriceAddName.
                sb.Append(fieldSql+ ",s.PriceAddName ");
                // The left join keeps child rows whose PriceAddId has no parent row, and
                // PriceAddName is NULL for them. No EnableMark or DeleteMark condition is applied,
                // and the parent table has no nolock hint.
                sb.Append(" FROM Store_CommonPriceSonAdd t(nolock) left join Store_CommonPriceAdd s on(t.PriceAddId=s.PriceAddId)  where 1=1 ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (!queryParam["PriceAddId"].IsEmpty())
                    {
                        string PriceAddId = queryParam["PriceAddId"].ToString();
                        dp.Add("PriceAddId", PriceAddId);
                        // The t. prefix is needed because PriceAddId exists in both joined tables,
                        // and an unqualified name would be ambiguous.
                        sb.Append(" and t.PriceAddId =@PriceAddId ");
                    }
                    if (!queryParam["PriceSonAddId"].IsEmpty())
                    {
                        string PriceSonAddId = queryParam["PriceSonAddId"].ToString();
                        dp.Add("PriceSonAddId", PriceSonAddId);
                        sb.Append(" and t.PriceSonAddId =@PriceSonAddId ");
                    }
                    if (!queryParam["PriceSonAddIds"].IsEmpty())
                    {
                        List<string> PriceSonAddIds = queryParam["PriceSonAddIds"].ToString().Split(',').ToList();
                        dp.Add("PriceSonAddIds", PriceSonAddIds);
                        sb.Append(" and t.PriceSonAddId in @PriceSonAddIds ");
                    }
                }
                // The FindList overload that takes the Pagination applies the paging.
                return this.BaseRepository("WSDataLink").FindList<CommonPriceSonAddEntity>(sb.ToString(), dp, pagination);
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
        /// 获取实体数据
        /// </summary>
        /// <param name="keyValue">记录主键</param>
        /// <returns>返回实体</returns>
        public CommonPriceSonAddEntity GetEntity(string keyValue)
        {
            try
            {
                // The repository does the key lookup, and no DeleteMark filter applies.
                return this.BaseRepository("WSDataLink").FindEntity<CommonPriceSonAddEntity>(keyValue);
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
        ///  获取实体数据
        /// </summary>
        /// <param name="expression">条件表达式</param>
        /// <returns>返回列表</returns>
        public IEnumerable<CommonPriceSonAddEntity> GetEntitysByField(Expression<Func<CommonPriceSonAddEntity, bool>> expression)
        {
            try
            {
                // The repository evaluates the predicate as given, without the SQL conditions of
                // the list methods.
                return this.BaseRepository("WSDataLink").IQueryable(expression);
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
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">记录主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // The predicate is on PriceSonAddId only, so entries that share its PriceAddId are
                // not part of the condition.
                this.BaseRepository("WSDataLink").Delete<CommonPriceSonAddEntity>(t => t.PriceSonAddId == keyValue);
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
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">记录主键</param>
        /// <param name="entity">实体数据</param>
        public void SaveEntity(string keyValue, CommonPriceSonAddEntity entity)
        {
            try
            {
                // A null or empty keyValue means insert, and any other value means update.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    // Modify sets PriceSonAddId to keyValue and stamps ModifyDate. It must run
                    // before Update so the write targets that key, and it leaves CreateDate as the
                    // caller set it.
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update(entity);
                }
                else
                {
                    // Create replaces PriceSonAddId with a new GUID and sets CreateDate to now,
                    // EnableMark to 1, DeleteMark to 0 and SortCode to 99, overwriting caller
                    // values. As a result, GetList's DeleteMark=0 filter sees the row right after
                    // the Insert.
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
        #region 服务接口方法
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询条件Json</param>
        /// <returns>返回列表</returns>
        public IEnumerable<ResCommonPriceSonAddEntity> GetResCommonPriceSonAddList(string queryJson)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                var dp = new DynamicParameters(new { });
                sb.Append("SELECT ");
                sb.Append(fieldSql);
                // This query has no DeleteMark condition and does not read the keyword or
                // PriceAddIds keys. Rows are read into ResCommonPriceSonAddEntity.
                sb.Append(" FROM Store_CommonPriceSonAdd t(nolock)  where 1=1 ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();

                    if (!queryParam["PriceAddId"].IsEmpty())
                    {
                        string PriceAddId = queryParam["PriceAddId"].ToString();
                        dp.Add("PriceAddId", PriceAddId);
                        sb.Append(" and PriceAddId =@PriceAddId ");
                    }
                    if (!queryParam["PriceSonAddId"].IsEmpty())
                    {
                        string PriceSonAddId = queryParam["PriceSonAddId"].ToString();
                        dp.Add("PriceSonAddId", PriceSonAddId);
                        sb.Append(" and PriceSonAddId =@PriceSonAddId ");
                    }
                    if (!queryParam["PriceSonAddIds"].IsEmpty())
                    {
                        // The ids are split as in GetList: entries are not trimmed, empty entries
                        // are kept, and Dapper expands the list into one parameter per item.
                        List<string> PriceSonAddIds = queryParam["PriceSonAddIds"].ToString().Split(',').ToList();
                        dp.Add("PriceSonAddIds", PriceSonAddIds);
                        sb.Append(" and PriceSonAddId in @PriceSonAddIds ");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<ResCommonPriceSonAddEntity>(sb.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    // The error is converted by ThrowServiceException and the returned value is
                    // thrown. In the BLL it then meets the ExceptionEx check again.
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
        #endregion
    }
}
