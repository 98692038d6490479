using System;

namespace obmevex.database
{
    /// <summary>
    /// 表名特性: the table an entity maps to (SqlSugar's EntityNameService reads it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class MyTableAttribute : Attribute
    {
        public MyTableAttribute(string name = null)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string TableDescription { get; set; }
    }
}
