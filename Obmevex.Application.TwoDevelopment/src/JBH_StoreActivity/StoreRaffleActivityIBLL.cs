using Obmevex.Util;
using System.Collections.Generic;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_StoreActivity
{
    /// <summary>
    /// 活动标识
    ///Store_RaffleActivity
    /// </summary>
    public interface StoreRaffleActivityIBLL
    {
        /// <summary>
        /// This returns every activity that matches the JSON filters, with no paging.
        /// </summary>
        IEnumerable<RaffleActivityEntity> GetList(string queryJson);
        /// <summary>
        /// 分页数据
        /// </summary>
        /// <param name="pagination">分页对象</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns>返回数据列表</returns>
        IEnumerable<RaffleActivityEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取数据实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns>返回对象</returns>
        RaffleActivityEntity GetEntity(string keyValue);

        /// <summary>
        /// This returns activities with their computed status text and code. A null pagination
        /// returns all matches.
        /// </summary>
        IEnumerable<TALBEREN.Application.ToolEntity.WisdomStoreWcfService.ResRaffleActivityModel> GetEntitiesByQuery(string queryJson, Pagination pagination);
        /// <summary>
        /// 删除实体
        /// </summary>
        /// <param name="keyValue">keyValue</param>
        /// <returns></returns>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">数据实体</param>
        /// <returns></returns>
        void SaveEntity(string keyValue, RaffleActivityEntity entity);

        /// <summary>
        /// An empty keyValue inserts the activity and its children; otherwise it updates them.
        /// Everything runs in one transaction.
        /// </summary>
        void SaveModel(string keyValue, ResRaffleActivityEntity resRaffleActivityEntity);

        /// <summary>
        /// This inserts entities whose key is empty and updates the rest. Activities and redemption
        /// logs are saved in one transaction.
        /// </summary>
        void UpdateBatch(List<RaffleActivityEntity> updateActivityEntities, List<RedemptionLogEntity> redemptionLogEntities = null);
    }
}
