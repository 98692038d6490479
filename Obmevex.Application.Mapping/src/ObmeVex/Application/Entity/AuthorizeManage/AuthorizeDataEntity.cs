namespace ObmeVex.Application.Entity.AuthorizeManage
{
    /// <summary>
    /// 数据权限（表 Base_AuthorizeData；EF 映射只用其主键）
    /// </summary>
    public class AuthorizeDataEntity
    {
        /// <summary>主键</summary>
        public string AuthorizeDataId { get; set; }
    }
}
