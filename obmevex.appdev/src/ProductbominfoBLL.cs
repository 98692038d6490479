/*
 * Exposes dl_bm_productbominfo operations through IProductBOMInfoBLL by forwarding every call to
 * one ProductBOMInfoService and awaiting it, with no validation or transformation here. Besides
 * the list, page, detail, delete and save calls, it passes through a second list query and deletes
 * by key list or by product code. It also relays several bulk-add calls that take BOM lists
 * together with order plan and marking lists.
 */
using obmevex.application;
using obmevex.database;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;


namespace obmevex.appdev
{
    /// <summary>
    /// Any change in behaviour, such as filtering or what the bulk calls write, belongs in
    /// ProductBOMInfoService. This class only relays its arguments in order.
    /// </summary>
    public class ProductBOMInfoBLL : BLLBase, IProductBOMInfoBLL
    {
        /// <summary>
        /// One service per BLL instance, shared by every method below.
        /// </summary>
        private readonly ProductBOMInfoService productBOMInfoService = new ProductBOMInfoService();

        #region 获取数据

        public async Task<IEnumerable<Dl_bm_productbominfoEntity>> GetList(string queryJson)
        {
            return await productBOMInfoService.GetList(queryJson);
        }
        /// <summary>
        /// Kept separate from GetList. The JSON is passed through untouched, and the service
        /// decides how this query differs.
        /// </summary>
        public async Task<IEnumerable<Dl_bm_productbominfoEntity>> GetList1(string queryJson)
        {
            return await productBOMInfoService.GetList1(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页数据</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_productbominfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await productBOMInfoService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取详情
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task<Dl_bm_productbominfoEntity> GetEntity(string keyValue)
        {
            return await productBOMInfoService.GetEntity(keyValue);
        }
        #endregion
        #region 提交数据
        /// <summary>
        /// 删除数据
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await productBOMInfoService.Delete(keyValue);
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">表主键</param>
        /// <param name="dl_bm_productbominfoEntity">实体对象</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_productbominfoEntity dl_bm_productbominfoEntity)
        {
            // Returns whatever key string the service reports for the saved entity.
            return await productBOMInfoService.SaveEntity(keyValue, dl_bm_productbominfoEntity);
        }
        /// <summary>
        /// 删除多个
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        public async Task DeleteInBatches(List<string> keyValue)
        {
            // The whole key list goes to the service in one call. An empty or null list is passed
            // on as it is, so handling it is up to the service.
            await productBOMInfoService.DeleteInBatches(keyValue);
        }

        /// <summary>
        /// 根据产品型号删除
        /// </summary>
        /// <param name="ProductCode"></param>
        /// <returns></returns>
        public async Task DeleteByProductCode(string ProductCode)
        {
            // Passes the product code as given, and the service decides which rows match it.
            await productBOMInfoService.DeleteByProductCode(ProductCode);
        }
        /// <summary>
        /// Add方法
        /// </summary>
        /// <param name="boms"></param>
        /// <returns></returns>
        public async Task AddInBomDatas(List<Dl_bm_productbominfoEntity> boms)
        {
            // Forwards the BOM list in one awaited call, so this method completes only when the
            // service's add has finished.
            await productBOMInfoService.AddInBomDatas(boms);
        }
        /// <summary>
        /// Add方法
        /// </summary>
        /// <param name="boms"></param>
        /// <param name="orders"></param>
        /// <returns></returns>
        public async Task AddInMESDatas(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders)
        {
            // Both lists are forwarded together in one call, so any pairing between BOM and order
            // records is decided by the service.
            await productBOMInfoService.AddInMESDatas(boms, orders);
        }

        /// <summary>
        /// add方法
        /// </summary>
        /// <param name="boms"></param>
        /// <param name="orders"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        public async Task AddInMESData(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders,List<Dl_bm_productmarkinginfoEntity> marks)
        {
            // Takes the same BOM and order lists as AddInMESDatas plus marking records, and relays
            // all three in one call.
            await productBOMInfoService.AddInMESData(boms, orders, marks);
        }

        /// <summary>
        /// add方法
        /// </summary>
        /// <param name="boms"></param>
        /// <param name="orders"></param>
        /// <param name="marks"></param>
        /// <returns></returns>
        public async Task AddInMESData1(List<Dl_bm_productbominfoEntity> boms, List<Dl_om_orderplanmanageEntity> orders,List<Dl_bm_productmarkinginfoEntity> marks)
        {
            // Takes the same parameters as AddInMESData but routes them to the service's
            // AddInMESData1. Here the two methods differ only in which service method they call.
            await productBOMInfoService.AddInMESData1(boms, orders, marks);
        }
        #endregion
    }
}
