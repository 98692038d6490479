/*
 * Carries one functional configuration row linking a FunctionalConfigId to a ModuleConfigId and
 * codes, with nullable integer marks and sort values.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreFunctionalConfigService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class FunctionalModule
    {
        public string FunctionalConfigId { get; set; }
        public string ModuleConfigId { get; set; }
        public string FunctionalCode { get; set; }
        public string ModuleCode { get; set; }
        public string ModuleName { get; set; }
        public int? AppProjectId { get; set; }
        public int? FunctionalMode { get; set; }
        public string FunctionalValue { get; set; }
        public string PictureUrl { get; set; }
        public int? PlusMark { get; set; }
        public int? SystemMark { get; set; }
        /// <summary>
        /// EnableMark and EnabledMark are separate properties. A value set on one is not seen
        /// through the other.
        /// </summary>
        public int? EnableMark { get; set; }
        public int? SortCode { get; set; }
        public int? EnabledMark { get; set; }
        public int? FlexWidth { get; set; }
    }
}
