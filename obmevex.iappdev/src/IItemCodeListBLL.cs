using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;
using evtelio.autofac.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// 描 述：物料编码维护
    /// </summary>
    public interface IItemCodeListBLL : IBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_cm_itemcodelistEntity>> GetList(string queryJson);
        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination">分页参数</param> 
        /// <param name="queryJson">查询参数</param>
        Task<IEnumerable<Dl_cm_itemcodelistEntity>> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task<Dl_cm_itemcodelistEntity> GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        Task Delete(string keyValue);
        /// <summary>
        /// 保存实体
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="dl_cm_itemcodelistEntity">物料编码维护实体</param>
        /// <param name="dl_bm_productmodelandprocessEntityList">生产工艺路径产品型号与生产工艺对应表列表</param>
        Task<string> SaveEntity(string keyValue, Dl_cm_itemcodelistEntity dl_cm_itemcodelistEntity, IEnumerable<Dl_bm_productmodelandprocessEntity> dl_bm_productmodelandprocessEntityList);

        /// <summary>
        /// Lists product model and process rows for one c_TechnologyID_FK value; SaveEntity takes
        /// the same row type as a list beside the item code.
        /// </summary>
        Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetDL_productmodelAndprocessList(string c_TechnologyID_FK);
        #endregion
    }
}
