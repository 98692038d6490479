using System.Collections.Generic;
using Obmevex.Util;
using Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 创建日期：2020-03-06 18:14
    /// 描  述：用户访问统计日志表
    /// </summary>
    public interface StoreConsumerRecordSummaryIBLL
    {
        #region 获取数据
        /// <summary>
        /// 获取列表数据
        /// </summary>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        IEnumerable<ConsumerRecordEntity> GetList(string queryJson);
        /// <summary>
        /// 获取客户行为日志表数据——》【———享投数据服务自定义函数———】
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        IEnumerable<ConsumerRecordEntity> GetPageList(Pagination pagination, string queryJson);
        /// <summary>
        /// 获取实体信息数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        ConsumerRecordEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        void SaveEntity(string keyValue, ConsumerRecordEntity entity);
        #endregion

    }
}
