/*
 * Reads and writes store client price-markup rows in Store_ClientAddPrice through the WSDataLink
 * connection. The read methods start from the shared column list in fieldSql, add an AND clause
 * and a Dapper parameter for each non-empty key in the JSON query, and hand the SQL to the
 * repository, paged when a Pagination is given. Single-row saves choose insert or update from the
 * key. The two batch saves open one transaction, write each item's shop search preset, markup row
 * and batch rows in turn, and commit once at the end or roll back on any exception. Errors outside
 * ExceptionEx are wrapped with ExceptionEx.ThrowServiceException.
 */
using Dapper;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using Obmevex.Application.Organization;
using Obmevex.DataBase.Repository;
using Obmevex.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 描 述：门店加价比例
    /// </summary>
    public class StoreClientAddPriceService : RepositoryFactory
    {
        #region 构造函数和属性
        /// <summary>
        /// Column list shared by GetList, GetPageList and GetResAddPriceList, all of which alias
        /// the table as t; it is set once in the constructor and only read afterwards, so a change
        /// here affects all three queries.
        /// </summary>
        private string fieldSql;
        public StoreClientAddPriceService()
        {
            fieldSql = @"
                t.ClientAddPriceId,
                t.CustomerId,
                t.PriceAddId,
                t.CategoryId,
                t.PriceAddName,
                t.AddPriceModel,
                t.AddPriceCategory,
                t.AddPriceValue,
                t.AddPriceRuleMark,
                t.AddPriceRuleValue,
                t.GoldPriceCategory,
                t.GoldPriceUnitA,
                t.GoldPriceUnitB,
                t.BatchMark,
                t.SortCode,
                t.CreateDate,
                t.CreateUserId,
                t.CreateUserName,
                t.ModifyDate,
                t.ModifyUserId,
                t.ModifyUserName,
                t.GroupGoldWeight,
                t.AccessoryAddPrice
                ,t.WorkFeeCategory,
                t.AddWorkFeeValue,
                t.CustomMark
            ";
        }
        #endregion


        #region 获取数据


        /// <summary>
        /// 获取门店加价比例列表
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClientAddPriceEntity> GetList(string queryJson)
        {
            try
            {
                var dp = new DynamicParameters();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                // The constant 1=1 lets every optional filter below begin with "and", whatever
                // subset of keys is present; with(nolock) reads the table without taking shared
                // locks.
                strSql.Append(" FROM Store_ClientAddPrice t with(nolock)  where 1=1 ");
                // An empty queryJson skips every filter and returns all rows; otherwise each
                // present key adds its own condition and they combine with AND, so CustomerId and
                // CustomerIds given together must both match.
                if (queryJson.IsNotEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ClientAddPriceId"].IsNotEmpty())
                    {
                        string ClientAddPriceId = queryParam["ClientAddPriceId"].ToString();
                        strSql.Append(" and ClientAddPriceId =@ClientAddPriceId ");
                        dp.Add("ClientAddPriceId", ClientAddPriceId);
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and CustomerId =@CustomerId ");
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["CustomerIds"].IsNotEmpty())
                    {
                        // CustomerIds is a comma-separated string and each piece becomes its own
                        // numbered parameter, so "a,b" yields in (@CustomerIds0,@CustomerIds1),
                        // with the values bound rather than written into the SQL text.
                        List<string> CustomerIds = queryParam["CustomerIds"].ToString().ToString().Split(',').ToList();
                        strSql.Append(" and CustomerId in (" + GetWhereParams(CustomerIds, "CustomerIds", dp) + ") ");
                    }
                    if (queryParam["PriceAddId"].IsNotEmpty())
                    {
                        strSql.Append(" and PriceAddId =@PriceAddId ");
                        dp.Add("PriceAddId", queryParam["PriceAddId"].ToString());
                    }
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        strSql.Append(" and CategoryId =@CategoryId ");
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString());
                    }
                    if (queryParam["ClientAddPriceIds"].IsNotEmpty())
                    {
                        // Same expansion as CustomerIds, but with its own prefix so the parameter
                        // names of the two IN lists never collide.
                        List<string> ClientAddPriceIds = queryParam["ClientAddPriceIds"].ToString().Split(',').ToList();
                        strSql.Append(" and ClientAddPriceId in (" + GetWhereParams(ClientAddPriceIds, "ClientAddPriceIds", dp) + ") ");
                    }
                }
                return this.BaseRepository("WSDataLink").FindList<ClientAddPriceEntity>(strSql.ToString(), dp);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex,"");
                }
            }
        }
        /// <summary>
        /// 获取门店加价比例分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ClientAddPriceEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                var dp = new DynamicParameters();
                // Unlike GetList, the text is parsed with no emptiness check first, so callers
                // pass a JSON object here.
                var queryParam = queryJson.ToJObject();
                string sqlWhere = " 1=1 ";
                if (!queryParam["keyword"].IsEmpty())
                {
                    string keyword = queryParam["keyword"].ToString();
                    sqlWhere += " and t.PriceAddName like @keyword";
                    // The keyword is wrapped in % on both sides for a substring match, so "gold"
                    // matches any PriceAddName containing gold; it is bound as a parameter, not
                    // concatenated.
                    dp.Add("keyword", "%" + keyword + "%");
                }
                if (!queryParam["ClientId"].IsEmpty())
                {
                    string clientId = queryParam["ClientId"].ToString();
                    // ClientId in the query maps to the CustomerId column.
                    sqlWhere += " and t.CustomerId =@ClientId";
                    dp.Add("ClientId", clientId);

                }
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // Adds the customer's LoginName, aliased as ClientName, to the shared columns.
                strSql.Append(fieldSql+",m.LoginName ClientName  ");
                strSql.Append(" FROM Store_ClientAddPrice t with(nolock) ");
                // The left join keeps markup rows whose CustomerId has no row in
                // Client_CustomerMain, and their ClientName comes back null; sqlWhere holds only
                // fixed text, while the user values sit in dp.
                strSql.Append("  left join Client_CustomerMain m on(t.CustomerId=m.CustomerId) where "+ sqlWhere);
                // The FindList overload that takes pagination returns one page of this query.
                return this.BaseRepository("WSDataLink").FindList<ClientAddPriceEntity>(strSql.ToString(), dp, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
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
        /// 获取门店加价比例实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public ClientAddPriceEntity GetEntity(string keyValue)
        {
            try
            {
                // Looks up one row by primary key in the WSDataLink database.
                return this.BaseRepository("WSDataLink").FindEntity<ClientAddPriceEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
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
        /// Builds the same filtered query as GetList without the CustomerIds filter and reads the
        /// rows into ResClientAddPriceEntity.
        /// </summary>
        public IEnumerable<ResClientAddPriceEntity> GetResAddPriceList(string queryJson, Pagination pagination=null)
        {
            try
            {
                var dp = new DynamicParameters();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_ClientAddPrice t with(nolock)  where 1=1 ");
                if (!queryJson.IsEmpty())
                {
                    var queryParam = queryJson.ToJObject();
                    if (queryParam["ClientAddPriceId"].IsNotEmpty())
                    {
                        string ClientAddPriceId = queryParam["ClientAddPriceId"].ToString();
                        strSql.Append(" and ClientAddPriceId =@ClientAddPriceId ");
                        dp.Add("ClientAddPriceId", ClientAddPriceId);
                    }
                    if (queryParam["CustomerId"].IsNotEmpty())
                    {
                        strSql.Append(" and CustomerId =@CustomerId ");
                        dp.Add("CustomerId", queryParam["CustomerId"].ToString());
                    }
                    if (queryParam["PriceAddId"].IsNotEmpty())
                    {
                        strSql.Append(" and PriceAddId =@PriceAddId ");
                        dp.Add("PriceAddId", queryParam["PriceAddId"].ToString());
                    }
                    if (queryParam["CategoryId"].IsNotEmpty())
                    {
                        strSql.Append(" and CategoryId =@CategoryId ");
                        dp.Add("CategoryId", queryParam["CategoryId"].ToString());
                    }
                    if (queryParam["ClientAddPriceIds"].IsNotEmpty())
                    {
                        List<string> ClientAddPriceIds = queryParam["ClientAddPriceIds"].ToString().Split(',').ToList();
                        strSql.Append(" and ClientAddPriceId in (" + GetWhereParams(ClientAddPriceIds, "ClientAddPriceIds", dp) + ") ");
                    }
                }
                // A null pagination, the default, returns every matching row; otherwise only the
                // requested page comes back.
                if (pagination != null)
                {
                    return this.BaseRepository("WSDataLink").FindList<ResClientAddPriceEntity>(strSql.ToString(), dp, pagination);
                }
                else
                {
                    return this.BaseRepository("WSDataLink").FindList<ResClientAddPriceEntity>(strSql.ToString(), dp);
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
                    throw ExceptionEx.ThrowServiceException(ex,"");
                }
            }
        }
        /// <summary>
        /// 获取门店加价比例实体
        /// </summary>
        /// <param name="expression">查询条件</param>
        /// <returns></returns>
        public IEnumerable<ClientAddPriceEntity> GetEntitysByField(System.Linq.Expressions.Expression<Func<ClientAddPriceEntity, bool>> expression)
        {
            try
            {
                // The caller's predicate goes straight to the repository's IQueryable, so no SQL
                // is built here.
                return this.BaseRepository("WSDataLink").IQueryable<ClientAddPriceEntity>(expression);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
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
        /// 生成IN条件的参数列表
        /// </summary>
        /// <param name="ids">值列表</param>
        /// <param name="name">参数名前缀</param>
        /// <param name="dp">参数集合</param>
        /// <returns></returns>
        private static string GetWhereParams(List<string> ids, string name, DynamicParameters dp)
        {
            // Builds one named parameter per value and returns the placeholder list for an IN
            // clause: for ids ["x","y"] and name "ClientAddPriceIds" it adds ClientAddPriceIds0
            // and ClientAddPriceIds1 to dp and returns "@ClientAddPriceIds0,@ClientAddPriceIds1".
            // Callers pass lists split from non-empty strings, so there is at least one entry.
            List<string> names = new List<string>();
            for (int i = 0; i < ids.Count; i++)
            {
                names.Add("@" + name + i);
                dp.Add(name + i, ids[i]);
            }
            return string.Join(",", names);
        }
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        public void DeleteEntity(string keyValue)
        {
            try
            {
                // Removes the rows whose ClientAddPriceId equals keyValue.
                this.BaseRepository("WSDataLink").Delete<ClientAddPriceEntity>(t=>t.ClientAddPriceId == keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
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
        /// 保存门店加价比例
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">门店加价比例实体</param>
        /// <returns></returns>
        public void SaveEntity(string keyValue, ClientAddPriceEntity entity)
        {
            try
            {
                // A non-empty key means an existing row, so Modify receives that key before Update
                // runs; a null or empty key takes the Create path followed by Insert.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<ClientAddPriceEntity>(entity);
                }
                else
                {
                   
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<ClientAddPriceEntity>(entity);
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
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        #endregion

        /// <summary>
        /// 批量保存加价设置
        /// </summary>
        /// <param name="data"></param>
        public void SaveAddPriceBatch(List<EditAddPriceModel> data)
        {
            // Opens a new repository with its own transaction instead of using
            // this.BaseRepository, so every write below goes through db and is committed or rolled
            // back together.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                foreach(var item in data)
                {
                    // AddPriceEntity is read without a null check; a null value throws inside the
                    // try, which rolls back everything already written for earlier items.
                    ClientAddPriceEntity EntityAdd = item.AddPriceEntity;
                    ClientShopSearchEntity EntitySearch = item.ShopSearchEntity;
                    List<ClientAddPriceBatchEntity> batchList = new List<ClientAddPriceBatchEntity>();

                    //新增预设项
                    if (EntitySearch != null)
                    {
                        // The optional shop search preset is inserted after Create when it has no
                        // id yet; otherwise its ModifyDate is set to now and it is updated.
                        if (EntitySearch.CustomerShopSearchId.IsEmpty())
                        {
                            EntitySearch.Create();
                            db.Insert(EntitySearch);
                        }
                        else
                        {
                            EntitySearch.ModifyDate = DateTime.Now;
                            db.Update(EntitySearch);
                        }
                    }

                    // An empty ClientAddPriceId marks a new markup row; Create runs first, so each
                    // batch below copies EntityAdd.ClientAddPriceId as it stands after Create.
                    if (EntityAdd.ClientAddPriceId.IsEmpty())
                    {
                        EntityAdd.Create();
                        if (item.AddPriceBatchList != null&& item.AddPriceBatchList.Count()>0)
                        {
                                foreach(ClientAddPriceBatchEntity batch in item.AddPriceBatchList)
                                {
                                    // The caller's batch objects are changed in place: each is
                                    // linked to the parent and stamped by Create before being
                                    // queued.
                                    batch.ClientAddPriceId = EntityAdd.ClientAddPriceId;
                                    batch.Create();
                                    batchList.Add(batch);
                                }                                
                        }
                        // The parent markup row is inserted and SaveChanges is called before the
                        // batch rows are inserted, so the parent is written ahead of the rows that
                        // point at it.
                        db.Insert(EntityAdd);
                        db.SaveChanges();

                        //新增批次设置
                        if(batchList!=null && batchList.Count() > 0)
                        {
                            db.Insert(batchList);
                        }
                    }
                    else
                    {
                        // An existing markup is updated under its own id, and the whole batch list
                        // is passed to Update unchanged; this path neither adds nor removes batch
                        // rows.
                        EntityAdd.Modify(EntityAdd.ClientAddPriceId);
                        db.Update(EntityAdd);

                        //更新批次设置
                        if (item.AddPriceBatchList != null && item.AddPriceBatchList.Count() > 0)
                        {
                            db.Update(item.AddPriceBatchList);
                        }
                    }
                }
                // Commit runs only after every item has been written; an empty data list commits a
                // transaction with no writes.
                db.Commit();
            }
            catch (Exception ex)
            {
                // Any failure undoes all items in the transaction before the exception is passed
                // on, wrapped when it is not an ExceptionEx.
                db.Rollback();
                if (ex is ExceptionEx)
                {
                    throw ex;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
        /// <summary>
        /// 批量保存加价设置
        /// </summary>
        /// <param name="data"></param>
        public void SaveAddPriceBatchModel(List<EditAddPriceModel> data)
        {
            // Same transaction scheme as SaveAddPriceBatch: one repository transaction covers all
            // items, with one commit at the end.
            IRepository db = new RepositoryFactory().BaseRepository("WSDataLink").BeginTrans();
            try
            {
                foreach (var item in data)
                {
                    ClientAddPriceEntity EntityAdd = item.AddPriceEntity;
                    ClientShopSearchEntity EntitySearch = item.ShopSearchEntity;
                    // batchList collects copies to insert and batchList2 collects existing batch
                    // rows to update; both lists start fresh for each item.
                    List<ClientAddPriceBatchEntity> batchList = new List<ClientAddPriceBatchEntity>();
                    List<ClientAddPriceBatchEntity> batchList2 = new List<ClientAddPriceBatchEntity>();

                    //新增预设项
                    if (EntitySearch != null)
                    {
                        if (EntitySearch.CustomerShopSearchId.IsEmpty())
                        {
                            EntitySearch.Create();
                            db.Insert(EntitySearch);
                        }
                        else
                        {
                            EntitySearch.ModifyDate = DateTime.Now;
                            db.Update(EntitySearch);
                        }
                    }

                    if (EntityAdd.ClientAddPriceId.IsEmpty())
                    {
                        EntityAdd.Create();
                        // For a new markup every incoming batch is copied, so the caller's objects
                        // are not the ones inserted.
                        if (item.AddPriceBatchList.IsNotEmptyList())
                        {
                            ClientAddPriceBatchEntity batchAdd = new ClientAddPriceBatchEntity();
                            foreach (ClientAddPriceBatchEntity batch in item.AddPriceBatchList)
                            {
                                // Mapper fills batchAdd from batch, and the copy is then linked to
                                // the new parent and stamped by Create.
                                Obmevex.Util.Common.CommonMethod.Mapper<ClientAddPriceBatchEntity, ClientAddPriceBatchEntity>(batch, ref batchAdd);
                                batchAdd.ClientAddPriceId = EntityAdd.ClientAddPriceId;
                                batchAdd.Create();
                                batchList.Add(batchAdd);
                                // A new instance is needed on each pass; reusing batchAdd would
                                // add the same object repeatedly, leaving every entry with the
                                // last batch's values.
                                batchAdd = new ClientAddPriceBatchEntity();
                            }
                        }
                        // As in SaveAddPriceBatch, the parent is inserted and saved before its
                        // batch rows.
                        db.Insert(EntityAdd);
                        db.SaveChanges();

                        //新增批次设置
                        if (batchList != null && batchList.Count() > 0)
                        {
                            db.Insert(batchList);
                        }
                    }
                    else
                    {
                        EntityAdd.Modify(EntityAdd.ClientAddPriceId);
                        db.Update(EntityAdd);

                        //更新批次设置
                        if (item.AddPriceBatchList.IsNotEmptyList())
                        {
                            ClientAddPriceBatchEntity batchAdd = new ClientAddPriceBatchEntity();
                            foreach (ClientAddPriceBatchEntity batch in item.AddPriceBatchList)
                            {
                                // A batch without an id is new, so it is copied, linked to this
                                // markup and inserted; a batch with an id is updated as sent. For
                                // three batches where one lacks an id, that gives one insert and
                                // two updates.
                                if (batch.ClientAddPriceBatchId.IsEmpty())
                                {
                                    Obmevex.Util.Common.CommonMethod.Mapper<ClientAddPriceBatchEntity, ClientAddPriceBatchEntity>(batch, ref batchAdd);
                                    batchAdd.ClientAddPriceId = EntityAdd.ClientAddPriceId;
                                    batchAdd.Create();
                                    batchList.Add(batchAdd);
                                    batchAdd = new ClientAddPriceBatchEntity();
                                }
                                else
                                {
                                    batchList2.Add(batch);
                                }
                            }

                            // Inserts run before updates, and both run before the deletes below.
                            if (batchList.IsNotEmptyList())
                            {
                                db.Insert(batchList);
                            }
                            if (batchList2.IsNotEmptyList())
                            {
                                db.Update(batchList2);
                            }
                        }

                        // Rows listed in DelAddPriceBatchList are deleted only on this
                        // existing-markup path; a new markup ignores that list.
                        if (item.DelAddPriceBatchList.IsNotEmptyList())
                        {
                            db.Delete(item.DelAddPriceBatchList);
                        }
                    }
                }
                db.Commit();
            }
            catch (Exception ex)
            {
                // A failure in any item rolls back every write made through db, for all items,
                // before the exception is rethrown.
                db.Rollback();
                if (ex is ExceptionEx)
                {
                    throw ex;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex, "");
                }
            }
        }
    }
}
