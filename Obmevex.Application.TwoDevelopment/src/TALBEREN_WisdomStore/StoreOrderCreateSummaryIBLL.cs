using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    /// <summary>
    /// 创建日期：2020-03-06 12:57
    /// 描  述：订单录入统计
    /// </summary>
    public interface StoreOrderCreateSummaryIBLL
    {
        #region 获取数据
        /// <summary>
        /// Returns every matching row with no paging.
        /// </summary>
        IEnumerable<OrderEntity> GetList( string queryJson );
        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询参数</param>
        /// <returns></returns>
        IEnumerable<OrderEntity> GetPageList( Pagination pagination, string queryJson );
        /// <summary>
        /// 订单处理统计表
        /// </summary>
        /// <param name="pagination">分页</param>
        /// <param name="queryJson">查询条件</param>
        /// <param name="promoterRelation">推广员-客户 关系</param>
        /// <returns></returns>
        IEnumerable<ConsumerEntity> GetCustomerPageList(Pagination pagination, string queryJson, PromoterRelationEntity promoterRelation);
        /// <summary>
        /// 获取实体信息数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        OrderEntity GetEntity(string keyValue);
        #endregion

        #region 提交数据
        /// <summary>
        /// 删除实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        void DeleteEntity(string keyValue);
        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        /// <returns></returns>
        void SaveEntity(string keyValue, OrderEntity entity);
        #endregion

    }
}
