using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// ConsumerTagMainService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ResStatisticConsumerModel
    {
    }
}
