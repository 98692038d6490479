/*
 * Reads the undeleted companies from lr_base_company through the shared SqlSugar client.
 */
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：公司数据访问
    /// </summary>
    public class CompanyService
    {
        /// <summary>未删除的公司，按排序码</summary>
        public IEnumerable<CompanyEntity> GetList()
        {
            // A null delete mark is not 0, so such rows are excluded. Sorting happens in memory
            // after loading.
            return SqlSugarHelper.Db.Queryable<CompanyEntity>().Where(x => x.F_DeleteMark == 0).ToList().OrderBy(x => x.F_SortCode).ToList();
        }
    }
}
