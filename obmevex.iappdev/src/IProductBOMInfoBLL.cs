/*
 * Declares async access to Dl_bm_productbominfoEntity records. Beyond the single-record members,
 * it offers bulk deletion by a key list or by product code, and several bulk inserts. Some of
 * those inserts also take Dl_om_orderplanmanageEntity order plans and
 * Dl_bm_productmarkinginfoEntity marking records, so related tables can be written in one call.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：产品bom信息表业务处理层
    public interface IProductBOMInfoBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productbominfoEntity>> GetList(string queryJson);
        /// <summary>
        /// Shares GetList's signature and return type but is declared as a separate query.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productbominfoEntity>> GetList1(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productbominfoEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_bm_productbominfoEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_bm_productbominfoEntity dl_bm_productbominfoEntity);

        // 批量操作
        Task DeleteInBatches(List<string> keyValue);
        /// <summary>
        /// Deletes by product code rather than by record key.
        /// </summary>
        Task DeleteByProductCode(string ProductCode);

        // app新方式
        Task AddInBomDatas(List<Dl_bm_productbominfoEntity> boms);
        /// <summary>
        /// Receives BOM rows and order plans together in one call.
        /// </summary>
        Task AddInMESDatas(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders);
        /// <summary>
        /// Extends AddInMESDatas with a list of marking records as a third input.
        /// </summary>
        Task AddInMESData(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders,
         List<Dl_bm_productmarkinginfoEntity> marks);
        /// <summary>
        /// Takes the same three lists as AddInMESData but is declared as a separate operation.
        /// </summary>
        Task AddInMESData1(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders,
         List<Dl_bm_productmarkinginfoEntity> marks);
    }
}
