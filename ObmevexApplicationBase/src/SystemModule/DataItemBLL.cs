/*
 * Looks up dictionary details for a category code in two queries: first the undeleted category,
 * then its detail rows.
 */
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Base.SystemModule
{
    /// <summary>
    /// 描 述：数据字典
    /// </summary>
    public class DataItemBLL : DataItemIBLL
    {
        public List<DataItemDetailEntity> GetDetailList(string itemCode)
        {
            DataItemEntity item = SqlSugarHelper.Db.Queryable<DataItemEntity>().First(x => x.F_ItemCode == itemCode && x.F_DeleteMark == 0);
            // An unknown or deleted code gives an empty list, never null.
            if (item == null)
            {
                return new List<DataItemDetailEntity>();
            }
            string itemId = item.F_ItemId;
            // Keeps only details that are undeleted and enabled (mark exactly 1), then sorts them
            // in memory by F_SortCode.
            return SqlSugarHelper.Db.Queryable<DataItemDetailEntity>()
                .Where(x => x.F_ItemId == itemId && x.F_DeleteMark == 0 && x.F_EnabledMark == 1).ToList()
                .OrderBy(x => x.F_SortCode).ToList();
        }
    }
}
