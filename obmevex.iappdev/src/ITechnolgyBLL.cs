/*
 * Declares async access to Dl_cm_technolgyEntity records. It also has a query returning the
 * Dl_bm_productmodelandprocessEntity rows that belong to one technology, which is the same entity
 * type IProductModelAndProcessBLL saves.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描    述：工艺产品制造信息表业务处理层
    public interface ITechnolgyBLL : IBLL
    {
        Task<System.Collections.Generic.IEnumerable<Dl_cm_technolgyEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_cm_technolgyEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_cm_technolgyEntity> GetEntity(string keyValue);
        Task Delete(string keyValue);
        Task<string> SaveEntity(string keyValue, Dl_cm_technolgyEntity dl_cm_technolgyEntity);

        /// <summary>
        /// Returns model-and-process rows, not technology rows, filtered by the c_TechnologyID_FK
        /// value.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productmodelandprocessEntity>> GetDL_productmodelAndprocessList(string c_TechnologyID_FK);
    }
}
