using TALBEREN.Application.ToolEntity.WisdomStoreWcfService;
using System;
using System.Collections.Generic;
using Obmevex.Util;
using System.Linq.Expressions;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 日 期：2021-05-18 10:08
    /// 描 述：业务接口
    /// </summary>
    public interface CommonAPPADIBLL
    {
        #region 获取数据
        IEnumerable<CommonAPPADEntity> GetList(string queryJson);
        IEnumerable<CommonAPPADEntity> GetPageList(Pagination pagination, string queryJson);
        CommonAPPADEntity GetEntity(string keyValue);
        /// <summary>
        /// Binds the ad to machines. The machine ids come as one string, so the caller must format
        /// them as the implementation expects.
        /// </summary>
        void SaveBindCommonAPPAD(string keyValue, string MachineIds);
        #endregion

        #region 数据服务
        /// <summary>
        /// 获取通用app广告列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<ResCommonAPPAD> GetResCommonAPPAD(Pagination pagination,string queryJson);
        /// <summary>
        /// Takes an expression predicate and returns every matching ad.
        /// </summary>
        IEnumerable<CommonAPPADEntity> GetEntitiesByField(Expression<Func<CommonAPPADEntity, bool>> expression);
        #endregion

        #region 提交数据

        /// <summary>
        /// 删除广告
        /// </summary>
        /// <param name="keyValue"></param>
        void DeleteEntity(string keyValue);

        /// <summary>
        /// 保存通用app广告
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="entity"></param>
        void SaveEntity(string keyValue, CommonAPPADEntity entity);

        /// <summary>
        /// 删除通用app关联设备
        /// </summary>
        /// <param name="APPADId"></param>
        /// <param name="MachineId"></param>
        void DeleteGLMachine(string APPADId, string MachineId);

        
        /// <summary>
        /// Saves the ad from the combined model instead of an entity plus a key value.
        /// </summary>
        void SaveAPPADModel(CommonAPPADModel data);
        #endregion
    }
}
