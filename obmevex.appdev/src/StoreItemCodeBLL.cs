/*
 * Serves RFID-tag-to-product-code bindings to IStoreItemCodeBLL callers. Each read, delete and
 * save is forwarded to a StoreItemCodeService, and that service's task is returned as is, so this
 * layer holds no rules of its own.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：电子标签与产品编码绑定
    /// </summary>
    public class StoreItemCodeBLL : BLLBase, IStoreItemCodeBLL
    {
        /// <summary>
        /// One service instance per BLL instance, set by the field initializer and used by every
        /// method.
        /// </summary>
        private readonly StoreItemCodeService storeItemCodeService = new StoreItemCodeService();

        #region 获取数据
        public Task<IEnumerable<Dl_om_storeitemcodeEntity>> GetList(string queryJson)
        {
            return storeItemCodeService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_om_storeitemcodeEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return storeItemCodeService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_om_storeitemcodeEntity> GetEntity(string keyValue)
        {
            return storeItemCodeService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await storeItemCodeService.Delete(keyValue);
        }
        /// <summary>
        /// The returned string is whatever key StoreItemCodeService.SaveEntity reports for the
        /// saved row.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_om_storeitemcodeEntity dl_om_storeitemcodeEntity)
        {
            return await storeItemCodeService.SaveEntity(keyValue, dl_om_storeitemcodeEntity);
        }
        #endregion
    }
}
