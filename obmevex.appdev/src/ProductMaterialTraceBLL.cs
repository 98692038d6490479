/*
 * Serves key-material trace records to IProductMaterialTraceBLL callers. Every read, delete and
 * save goes straight to a ProductMaterialTraceService, and that service's task is returned as is.
 * No checks are done here, so filtering, key and save rules all belong to the service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：关键物料追溯
    /// </summary>
    public class ProductMaterialTraceBLL : BLLBase, IProductMaterialTraceBLL
    {
        /// <summary>
        /// One service instance per BLL instance, set by the field initializer and shared by all
        /// methods below.
        /// </summary>
        private readonly ProductMaterialTraceService productMaterialTraceService = new ProductMaterialTraceService();

        #region 获取数据
        public Task<IEnumerable<Dl_om_materialtraceinfoEntity>> GetList(string queryJson)
        {
            return productMaterialTraceService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_om_materialtraceinfoEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return productMaterialTraceService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_om_materialtraceinfoEntity> GetEntity(string keyValue)
        {
            return productMaterialTraceService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await productMaterialTraceService.Delete(keyValue);
        }
        /// <summary>
        /// Returns the MatBindId chosen by the service: the supplied or new Guid on insert, or
        /// keyValue on update.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_om_materialtraceinfoEntity dl_om_materialtraceinfoEntity)
        {
            return await productMaterialTraceService.SaveEntity(keyValue, dl_om_materialtraceinfoEntity);
        }
        #endregion
    }
}
