/*
 * Reads and writes product BOM lines in dl_bm_productbominfo, keyed by b_id. BaseSql ends with an
 * always-true WHERE so GetList can append a productcode condition. WrapSearch then may wrap the
 * result in a searchWhere filter and add its values to the shared DynamicParameters. Multi-row
 * writes run through InTrans, where InsertAll fills missing keys and inserts BOM lines, then order
 * plans, then marking records, in one transaction.
 */
using Dapper;
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Text;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：产品bom信息表
    /// </summary>
    public class ProductBOMInfoService : ServiceBase
    {
        #region 获取数据
        /// <summary>
        /// The trailing where 1 = 1 lets GetList add " AND ..." without checking whether a WHERE
        /// already exists.
        /// </summary>
        private const string BaseSql = @"SELECT 
                            t.b_id,t.bomHeaderId,t.materialName,t.quanity,t.keyFlag,t.operationId,t.operationCode,t.assginedSupplierId,t.assginedSupplierCode,t.materialCode,t.materialId,t.productcode,t.scheduleJobId,t.param3,t.param4
                            FROM dl_bm_productbominfo t 
                             where 1 = 1";
        /// <summary>
        /// searchWhere（以 t 为别名的条件）与 searchParams（其参数）包在基础查询外
        /// </summary>
        private static string WrapSearch(string strSql, string queryJson, DynamicParameters dp)
        {
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                if (!queryParam["searchWhere"].IsEmpty())
                {
                    // The base query, including any productcode condition, becomes derived table
                    // t. SearchWhere.Check processes the searchWhere text before it follows the
                    // outer WHERE, so both filters apply together.
                    strSql = "SELECT * FROM (" + strSql + ") t WHERE " + SearchWhere.Check(queryParam["searchWhere"].ToString(), strSql);
                    // searchParams is read whenever searchWhere is non-empty, and its properties
                    // become named parameters, so {"m":"M01"} binds @m.
                    dp.AddDynamicParams(JsonConvert.DeserializeObject<ExpandoObject>(queryParam["searchParams"].ToString()));
                }
            }
            return strSql;
        }
        /// <summary>
        /// 列表：按 productcode（产品序列号）过滤，另可带 searchWhere
        /// </summary>
        public Task<IEnumerable<Dl_bm_productbominfoEntity>> GetList(string queryJson)
        {
            var strSql = new StringBuilder(BaseSql);
            var dp = new DynamicParameters(new { });
            if (!string.IsNullOrEmpty(queryJson))
            {
                var queryParam = queryJson.ToJObject();
                // The product code is bound as a string parameter rather than written into the
                // SQL. For example, {"productcode":"P100"} appends AND t.productcode =
                // @productcode with @productcode set to "P100".
                if (!queryParam["productcode"].IsEmpty())
                {
                    dp.Add("productcode", queryParam["productcode"].ToString(), DbType.String);
                    strSql.Append(" AND t.productcode = @productcode ");
                }
            }
            // WrapSearch gets the same queryJson and dp, so a single request can combine
            // productcode with searchWhere, with all values in one parameter set.
            return this.BaseRepository().FindList<Dl_bm_productbominfoEntity>(WrapSearch(strSql.ToString(), queryJson, dp), dp);
        }
        /// <summary>
        /// 列表：只按 searchWhere/searchParams 查询
        /// </summary>
        public Task<IEnumerable<Dl_bm_productbominfoEntity>> GetList1(string queryJson)
        {
            var dp = new DynamicParameters(new { });
            // Unlike GetList, this ignores a productcode key in queryJson.
            return this.BaseRepository().FindList<Dl_bm_productbominfoEntity>(WrapSearch(BaseSql, queryJson, dp), dp);
        }
        public Task<IEnumerable<Dl_bm_productbominfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            var dp = new DynamicParameters(new { });
            // Same query as GetList1, with paging left to FindList.
            return this.BaseRepository().FindList<Dl_bm_productbominfoEntity>(WrapSearch(BaseSql, queryJson, dp), dp, pagination);
        }
        public Task<Dl_bm_productbominfoEntity> GetEntity(string keyValue)
        {
            return this.BaseRepository().FindEntityByKey<Dl_bm_productbominfoEntity>(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await this.BaseRepository().DeleteAny<Dl_bm_productbominfoEntity>(new { b_id = keyValue });
        }
        public async Task<string> SaveEntity(string keyValue, Dl_bm_productbominfoEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                // Insert keeps a caller-supplied b_id; a null or empty one becomes a GUID string.
                if (string.IsNullOrEmpty(entity.b_id))
                {
                    entity.b_id = Guid.NewGuid().ToString();
                }
                await this.BaseRepository().Insert(entity);
            }
            else
            {
                // Update writes to the row named by keyValue, overriding the entity's b_id.
                entity.b_id = keyValue;
                await this.BaseRepository().Update(entity, true);
            }
            return entity.b_id;
        }
        /// <summary>
        /// 按主键批量删除（一个事务）
        /// </summary>
        public async Task DeleteInBatches(List<string> keyValue)
        {
            await InTrans(async db =>
            {
                // Keys are deleted one at a time on the transaction's repository. If any delete
                // throws, InTrans rolls back all the earlier ones; an empty list commits with
                // nothing deleted.
                foreach (var key in keyValue)
                {
                    await db.DeleteAny<Dl_bm_productbominfoEntity>(new { b_id = key });
                }
            });
        }
        /// <summary>
        /// 按产品序列号删除
        /// </summary>
        public async Task DeleteByProductCode(string ProductCode)
        {
            // Can remove several rows, one for each BOM line that carries the product code.
            await this.BaseRepository().DeleteAny<Dl_bm_productbominfoEntity>(new { productcode = ProductCode });
        }
        /// <summary>
        /// 批量写入BOM，未给主键的补上
        /// </summary>
        public async Task AddInBomDatas(List<Dl_bm_productbominfoEntity> boms)
        {
            // orders and marks are null here, so InsertAll writes only BOM lines.
            await InTrans(db => InsertAll(db, boms, null, null));
        }
        /// <summary>
        /// BOM 与订单计划一同写入（一个事务）
        /// </summary>
        public async Task AddInMESDatas(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders)
        {
            await InTrans(db => InsertAll(db, boms, orders, null));
        }
        /// <summary>
        /// BOM、订单计划与铭牌标识一同写入（一个事务）
        /// </summary>
        public async Task AddInMESData(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders, List<Dl_bm_productmarkinginfoEntity> marks)
        {
            await InTrans(db => InsertAll(db, boms, orders, marks));
        }
        /// <summary>
        /// 同 AddInMESData: BOM、订单计划与铭牌标识一同写入（一个事务）
        /// </summary>
        public async Task AddInMESData1(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders, List<Dl_bm_productmarkinginfoEntity> marks)
        {
            await InTrans(db => InsertAll(db, boms, orders, marks));
        }
        private static async Task InsertAll(obmevex.database.IRepository db, List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders, List<Dl_bm_productmarkinginfoEntity> marks)
        {
            // boms must not be null, unlike orders and marks. Missing keys are filled in place, so
            // the caller's entities carry the generated b_id afterwards.
            boms.ForEach(x => x.b_id = string.IsNullOrEmpty(x.b_id) ? Guid.NewGuid().ToString() : x.b_id);
            // An empty list skips the Inserts call entirely.
            if (boms.Count > 0) await db.Inserts(boms);
            // Order plans are inserted after BOM lines and before marks; a null list skips this
            // step.
            if (orders != null)
            {
                orders.ForEach(x => x.OrderPlanId = string.IsNullOrEmpty(x.OrderPlanId) ? Guid.NewGuid().ToString() : x.OrderPlanId);
                if (orders.Count > 0) await db.Inserts(orders);
            }
            if (marks != null)
            {
                // Marking records get MarkingInfoId filled the same way and are inserted last.
                marks.ForEach(x => x.MarkingInfoId = string.IsNullOrEmpty(x.MarkingInfoId) ? Guid.NewGuid().ToString() : x.MarkingInfoId);
                if (marks.Count > 0) await db.Inserts(marks);
            }
        }
        private async Task InTrans(Func<obmevex.database.IRepository, Task> work)
        {
            // work receives this transactional db and does its writes through it, so the commit
            // and rollback below cover them.
            var db = this.BaseRepository().BeginTrans();
            try
            {
                await work(db);
                // Commit runs only after work's task completes without an exception.
                db.Commit();
            }
            catch (Exception)
            {
                // Rollback undoes what work wrote, then the original exception is rethrown
                // unchanged.
                db.Rollback();
                throw;
            }
        }
        #endregion
    }
}
