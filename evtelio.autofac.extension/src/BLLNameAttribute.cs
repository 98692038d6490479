using System;

namespace evtelio.autofac.extension
{
    //
    // 摘要:
    //     BLL名字特性
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class BLLNameAttribute : Attribute
    {
        //
        // 摘要:
        //     BLL名字
        public string BLLName { get; set; }

        //
        // 摘要:
        //     初始化类 BLLNameAttribute
        public BLLNameAttribute()
        {
        }

        //
        // 摘要:
        //     初始化类 BLLNameAttribute
        //
        // 参数:
        //   bLLName:
        //     BLL名字
        public BLLNameAttribute(string bLLName)
        {
            // A null or empty name is stored as given; it becomes the registration key for the
            // marked type.
            BLLName = bLLName;
        }
    }
}
