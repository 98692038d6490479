/*
 * Maps a row of lr_base_company. Companies form a tree through F_ParentId, and CompanyService
 * lists only rows whose F_DeleteMark is 0, ordered by F_SortCode.
 */
using SqlSugar;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：公司（lr_base_company）
    /// </summary>
    [SugarTable("lr_base_company")]
    public class CompanyEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string F_CompanyId { get; set; }
        /// <summary>上级公司，顶级为 "0"</summary>
        public string F_ParentId { get; set; }
        public string F_EnCode { get; set; }
        /// <summary>公司全称</summary>
        public string F_FullName { get; set; }
        public int? F_SortCode { get; set; }
        public int? F_DeleteMark { get; set; }
        public int? F_EnabledMark { get; set; }
    }
}
