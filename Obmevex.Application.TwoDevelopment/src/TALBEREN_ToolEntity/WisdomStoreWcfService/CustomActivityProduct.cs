/*
 * One Products entry of ReqCrCustomActivity: id, nullable category number, name.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// 自定义活动的一件商品
    /// </summary>
    public class CustomActivityProduct
    {
        public string DataId { get; set; }
        public int? DataCategory { get; set; }
        public string DataName { get; set; }
    }
}
