/*
 * Serves product nameplate (marking) records to IProductMarkingInfoBLL callers. Every read, delete
 * and save is passed straight to a ProductMarkingInfoService, and that service's task is returned
 * unchanged. The BLL adds no checks, so all query, key and save rules are in the service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：产品销售标识（铭牌）
    /// </summary>
    public class ProductMarkingInfoBLL : BLLBase, IProductMarkingInfoBLL
    {
        /// <summary>
        /// Created once per BLL instance by the field initializer and used by every method below.
        /// </summary>
        private readonly ProductMarkingInfoService productMarkingInfoService = new ProductMarkingInfoService();

        #region 获取数据
        public Task<IEnumerable<Dl_bm_productmarkinginfoEntity>> GetList(string queryJson)
        {
            return productMarkingInfoService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_bm_productmarkinginfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return productMarkingInfoService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_bm_productmarkinginfoEntity> GetEntity(string keyValue)
        {
            return productMarkingInfoService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await productMarkingInfoService.Delete(keyValue);
        }
        /// <summary>
        /// The string returned is the service's key: the supplied or generated id on insert, or
        /// keyValue on update.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_bm_productmarkinginfoEntity dl_bm_productmarkinginfoEntity)
        {
            return await productMarkingInfoService.SaveEntity(keyValue, dl_bm_productmarkinginfoEntity);
        }
        #endregion
    }
}
