/*
 * Declares an inheritable class attribute that holds one configId object, set by the constructor
 * and writable afterwards.
 */
using System;

namespace obmevex.database
{
    /// <summary> 
    /// 特性标签
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TenantAttribute : System.Attribute
    {
        public object configId { get; set; }

        public TenantAttribute(object configId)
        {
            this.configId = configId;
        }
    }
}
