using obmevex.database;

namespace cd.dapper.extension
{
    /// <summary>
    /// 表名: the entity's table, as the repository maps it.
    /// </summary>
    public class TableAttribute : MyTableAttribute
    {
        public TableAttribute(string name) : base(name)
        {
        }
    }

    /// <summary>
    /// 主键 (a value the code sets, e.g. a Guid text).
    /// </summary>
    public class KeyAttribute : Column
    {
        public KeyAttribute()
        {
            IsPrimaryKey = true;
        }
    }

    /// <summary>
    /// 自增主键: the database numbers it, so inserts leave it out.
    /// </summary>
    public class IKeyAttribute : Column
    {
        public IKeyAttribute()
        {
            IsPrimaryKey = true;
            IsIdentity = true;
        }
    }

    /// <summary>
    /// 不写入: a property read from joined queries only, never inserted or updated.
    /// </summary>
    public class NotWritedAttribute : Column
    {
        public NotWritedAttribute()
        {
            IsIgnore = true;
        }
    }
}
