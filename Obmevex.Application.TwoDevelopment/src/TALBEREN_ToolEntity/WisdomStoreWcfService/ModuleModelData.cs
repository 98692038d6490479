/*
 * Carries one module configuration row: its ids, code, texts, type, background image, tips, and
 * nullable integer FunctionalMode, EnableMark and SortCode. It has no logic.
 */
using System;

namespace TALBEREN.Application.ToolEntity.WisdomStoreWcfService
{
    /// <summary>
    /// StoreModuleConfigService 查询结果的一行（成员取自查询的列与调用处）
    /// </summary>
    public class ModuleModelData
    {
        public string ModuleConfigId { get; set; }
        public string ParentId { get; set; }
        public string ModuleCode { get; set; }
        public string ModuleModelName { get; set; }
        public string ModuleModelSubTitle { get; set; }
        public string ModuleType { get; set; }
        public string ModuleModelMsg { get; set; }
        public int? FunctionalMode { get; set; }
        public string BackgroundImage { get; set; }
        public string TipsType { get; set; }
        public string TipsValue { get; set; }
        public int? EnableMark { get; set; }
        public int? SortCode { get; set; }
    }
}
