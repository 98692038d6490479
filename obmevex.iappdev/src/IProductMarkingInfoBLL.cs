/*
 * Declares async list, page, get, delete and save members for Dl_bm_productmarkinginfoEntity
 * records. This is the same entity type that IProductBOMInfoBLL's AddInMESData methods accept.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：产品销售标识业务处理-产品成品条形码成品表（物料成品清单表）
    public interface IProductMarkingInfoBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productmarkinginfoEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productmarkinginfoEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// Returns the marking record matching the given string key.
        /// </summary>
        Task<Dl_bm_productmarkinginfoEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_bm_productmarkinginfoEntity dl_bm_productmarkinginfoEntity);
    }
}
