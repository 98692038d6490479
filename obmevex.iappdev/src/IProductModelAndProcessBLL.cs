/*
 * Declares async access to Dl_bm_productmodelandprocessEntity records. Saving is keyed on a
 * Dl_cm_technolgyEntity, which is written together with its list of model-and-process rows, and a
 * query returns those rows by technology id.
 */
using evtelio.autofac.extension;
using obmevex.util;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace obmevex.iappdev
{
    ////描述：产品型号与工序关系表业务处理
    public interface IProductModelAndProcessBLL : IBLL
    {
        #region App获取数据
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productmodelandprocessEntity>> GetList(string queryJson);
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productmodelandprocessEntity>> GetPageList(Pagination pagination, string queryJson);
        Task<Dl_bm_productmodelandprocessEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        Task Delete(string keyValue);
        /// <summary>
        /// Takes a technology entity and its full list of model-and-process rows, so the parent and
        /// its child rows are saved in one call.
        /// </summary>
        Task<string> SaveEntity(string keyValue, Dl_cm_technolgyEntity dl_cm_technolgyEntity, IEnumerable<Dl_bm_productmodelandprocessEntity> dl_bm_productmodelandprocessEntityList);
        #endregion
        /// <summary>
        /// Filters by the c_TechnologyID_FK value instead of by queryJson.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<Dl_bm_productmodelandprocessEntity>> GetTModelAndprocessList(string c_TechnologyID_FK);
    }
}
