namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 信号表导入方式：新增、更新、单列、全量
    /// </summary>
    public enum ImportMode { add, update, single, full }

    /// <summary>
    /// 信号表导出格式（报表格式的值即 WireGroupApi 的 version）
    /// </summary>
    public enum ExportMode { UpdateList, Report1642, Report8600 }
}
