/*
 * Serves product-model-to-process links to IProductModelAndProcessBLL callers by forwarding each
 * call to a ProductModelAndProcessService and returning its task unchanged. Besides the usual
 * list, page, entity, delete and save calls, it exposes a lookup by technology foreign key. Its
 * save takes a technology entity together with a list of link rows and hands both to the service
 * in one call.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：产品型号与工序关系表
    /// </summary>
    public class ProductModelAndProcessBLL : BLLBase, IProductModelAndProcessBLL
    {
        private readonly ProductModelAndProcessService productModelAndProcessService = new ProductModelAndProcessService();

        #region 获取数据
        public Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetList(string queryJson)
        {
            return productModelAndProcessService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return productModelAndProcessService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_bm_productmodelandprocessEntity> GetEntity(string keyValue)
        {
            return productModelAndProcessService.GetEntity(keyValue);
        }
        /// <summary>
        /// Passes c_TechnologyID_FK through unchanged; this layer does no filtering or validation
        /// of its own.
        /// </summary>
        public Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetTModelAndprocessList(string c_TechnologyID_FK)
        {
            return productModelAndProcessService.GetTModelAndprocessList(c_TechnologyID_FK);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await productModelAndProcessService.Delete(keyValue);
        }
        /// <summary>
        /// Both the technology entity and the full link list reach the service in one call, so
        /// their saving is handled there together.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_cm_technolgyEntity dl_cm_technolgyEntity, IEnumerable<Dl_bm_productmodelandprocessEntity> dl_bm_productmodelandprocessEntityList)
        {
            return await productModelAndProcessService.SaveEntity(keyValue, dl_cm_technolgyEntity, dl_bm_productmodelandprocessEntityList);
        }
        #endregion
    }
}
