using System.Collections.Generic;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：数据字典
    /// </summary>
    public interface DataItemIBLL
    {
        /// <summary>分类编码下的有效明细，按排序码</summary>
        List<DataItemDetailEntity> GetDetailList(string itemCode);
    }
}
