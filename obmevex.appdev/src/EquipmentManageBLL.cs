/*
 * Business-layer front for equipment records. Every method passes its arguments unchanged to one
 * EquipmentManageService instance and returns that service's task or result. Query building, key
 * generation and persistence all happen in the service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    /// <summary>
    /// 描 述：设备管理信息
    /// </summary>
    public class EquipmentManageBLL : BLLBase, IEquipmentManageBLL
    {
        /// <summary>
        /// Created with the BLL object and used by every method below, which add no checks or
        /// transformation around it.
        /// </summary>
        private readonly EquipmentManageService equipmentManageService = new EquipmentManageService();

        #region 获取数据
        public Task<IEnumerable<Dl_em_equipmentmanageEntity>> GetList(string queryJson)
        {
            return equipmentManageService.GetList(queryJson);
        }
        public Task<IEnumerable<Dl_em_equipmentmanageEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return equipmentManageService.GetPageList(pagination, queryJson);
        }
        public Task<Dl_em_equipmentmanageEntity> GetEntity(string keyValue)
        {
            return equipmentManageService.GetEntity(keyValue);
        }
        #endregion

        #region 提交数据
        public async Task Delete(string keyValue)
        {
            await equipmentManageService.Delete(keyValue);
        }
        /// <summary>
        /// Returns the key the service saved under. That is keyValue for an update, or the entity's
        /// own or a newly generated id for an insert.
        /// </summary>
        public async Task<string> SaveEntity(string keyValue, Dl_em_equipmentmanageEntity dl_em_equipmentmanageEntity)
        {
            return await equipmentManageService.SaveEntity(keyValue, dl_em_equipmentmanageEntity);
        }
        #endregion
    }
}
