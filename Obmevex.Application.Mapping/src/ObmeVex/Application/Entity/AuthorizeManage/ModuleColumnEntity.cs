namespace ObmeVex.Application.Entity.AuthorizeManage
{
    /// <summary>
    /// 模块视图列（表 Base_ModuleColumn；EF 映射只用其主键）
    /// </summary>
    public class ModuleColumnEntity
    {
        /// <summary>主键</summary>
        public string ModuleColumnId { get; set; }
    }
}
