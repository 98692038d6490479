using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Obmevex.Util;
using System.Web;
using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
	/// 描 述：Store_CommonAPPSkin业务类
	/// </summary>
    public interface CommonAPPSkinIBLL
    {
        #region 获取数据

        /// <summary>
        /// 获取列表
        /// </summary>
        /// <param name="queryJson">查询条件，如name='1'等</param>
        /// <returns></returns>
        IEnumerable<CommonAPPSkinEntity> GetList(string queryJson);
        /// <summary>
        /// Returns all skin style rows; queryJson is not used.
        /// </summary>
        IEnumerable<object> GetStyleList(string queryJson);
        /// <summary>
        /// Returns the ThemeColor detail rows ordered by SortCode; queryJson is not used.
        /// </summary>
        IEnumerable<object> GetStyleColorList(string queryJson);
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        IEnumerable<CommonAPPSkinEntity> GetPageList(Pagination pagination, string queryJson);

        /// <summary>
        /// 获取CommonAPPSkin表实体数据
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <returns></returns>
        CommonAPPSkinEntity GetEntity(string keyValue);
        /// <summary>
        /// Returns the skins linked to the store in queryJson plus each missing category's system
        /// default skin; pagination may be null.
        /// </summary>
        IEnumerable<ResCommonAPPSkin> GetResAPPSkins(string queryJson, Pagination pagination);
        /// <summary>
        /// 获取系统应用皮肤
        /// </summary>
        /// <param name="queryJson"></param>
        /// <param name="pagination"></param>
        /// <returns></returns>
        IEnumerable<ResCommonAPPSkin> GetSysAPPSkins(string queryJson, Pagination pagination);
        /// <summary>
        /// Returns the enabled skins whose link to the store in StoreCustomerId is enabled.
        /// </summary>
        IEnumerable<ResCommonAPPSkin> GetCustomerAPPSkin(string queryJson);
        /// <summary>
        /// Returns the skin rows that match the given expression.
        /// </summary>
        IEnumerable<CommonAPPSkinEntity> GetEntityByField(Expression<Func<CommonAPPSkinEntity, bool>> expression);
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <returns></returns>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// Soft-deletes the comma-separated skin ids, marking them deleted and disabled.
        /// </summary>
        void DeleteEntityFlag(string keyValue);
        /// <summary>
        /// 添加应用皮肤
        /// </summary>
        /// <param name="commonAPPSkin">皮肤实体</param>
        /// <param name="commonAPPSkinDetails">皮肤明细</param>
        /// <param name="saveMark">保存类型0：编辑，1：新增</param>
        void SaveAPPSkinModel(CommonAPPSkinEntity commonAPPSkin, List<CommonAPPSkinDetailEntity> commonAPPSkinDetails, int saveMark = 0);
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="KeyValue">主键</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        void SaveEntity(string keyValue, CommonAPPSkinEntity entity);
        #endregion
    }
}
