/*
 * Exposes item-code records (Dl_cm_itemcodelistEntity) and their product-model-and-process child
 * rows through IItemCodeListBLL. Each call goes straight to one ItemCodeListService and is
 * awaited. Nothing is validated or changed here; transactions, key generation and child
 * replacement are handled by the service.
 */
using obmevex.application;
using obmevex.iappdev;
using obmevex.util;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace obmevex.appdev
{
    public class ItemCodeListBLL : BLLBase, IItemCodeListBLL
    {
        /// <summary>
        /// Built when the BLL is constructed and used by every method in this class.
        /// </summary>
        private readonly ItemCodeListService itemCodeListService = new ItemCodeListService();

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_cm_itemcodelistEntity>> GetList(string queryJson)
        {
            return await itemCodeListService.GetList(queryJson);
        }
        /// <summary>
        /// 获取页面显示列表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询字符串</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_cm_itemcodelistEntity>> GetPageList(Pagination pagination, string queryJson)
        {
            return await itemCodeListService.GetPageList(pagination, queryJson);
        }
        /// <summary>
        /// 获取信息
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task<Dl_cm_itemcodelistEntity> GetEntity(string keyValue)
        {
            return await itemCodeListService.GetEntity(keyValue);
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public async Task Delete(string keyValue)
        {
            await itemCodeListService.Delete(keyValue);
        }
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="dl_cm_itemcodelistEntity">实体</param>
        /// <returns></returns>
        public async Task<string> SaveEntity(string keyValue, Dl_cm_itemcodelistEntity dl_cm_itemcodelistEntity,
            IEnumerable<Dl_bm_productmodelandprocessEntity> dl_bm_productmodelandprocessEntityList)
        {
            // The service saves the item and its child list in one transaction and rolls both back
            // if any write fails. It returns the item's i_itemId.
            return await itemCodeListService.SaveEntity(keyValue, dl_cm_itemcodelistEntity, dl_bm_productmodelandprocessEntityList);
        }


        /// <summary>
        /// 获取从表信息
        /// </summary>
        /// <param name="i_itemId">主键</param>
        /// <returns></returns>
        public async Task<IEnumerable<Dl_bm_productmodelandprocessEntity>> GetDL_productmodelAndprocessList(string i_itemId)
        {
            // Returns the child rows whose c_TechnologyID_FK equals the given i_itemId, the same
            // link SaveEntity sets on each child.
            return await itemCodeListService.GetDL_productmodelAndprocessList(i_itemId);
        }
    }
}
