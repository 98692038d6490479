using cd.dapper.extension;

namespace obmevex.iappdev
{
    /// <summary>
    /// Test 主表
    /// </summary>
    [Table("f_parent")]
    public class F_parentEntity
    {
        [Key]
        public string F_ParentId { get; set; }
    }

    /// <summary>
    /// Test 子表，F_ParentId 关联主表
    /// </summary>
    [Table("f_children")]
    public class F_childrenEntity
    {
        [Key]
        public string F_ChildrenId { get; set; }
        public string F_ParentId { get; set; }
    }
}
