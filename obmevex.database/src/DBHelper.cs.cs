using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;

namespace obmevex.database
{
    /// <summary>
    /// 数据连接对象
    /// </summary>
    public class DbModel
    {
        public string F_DBName { get; set; }

        /// <summary>
        /// Compared against the exact names handled by DBCommonHelper.GetDbType and
        /// SpliceConnection.
        /// </summary>
        public string F_DbType { get; set; }

        /// <summary>
        /// When F_DESEncrypt is 1, DbCaChe.SetValue decrypts this value before caching it.
        /// </summary>
        public string F_DbConnection { get; set; }

        public string F_TenantId { get; set; }

        public int? F_IsEdit { get; set; }
        public int? F_IsSlave { get; set; }
        public string F_SlaveJson { get; set; }

        /// <summary>
        /// 连接字符串是否加密
        /// </summary>
        public int? F_DESEncrypt { get; set; }

    }

    public class SlaveModel
    {
        public string DbConnection { get; set; }
        public int HitRate { get; set; }
    }

    /// <summary>
    /// 数据库变更日志
    /// </summary>
    public class DbDiffLog
    {
        /// <summary>
        /// 变更后数据集
        /// </summary>
        public List<DiffLogTableInfo> AfterData { get; set; }
        /// <summary>
        /// 变更前数据集
        /// </summary>
        public List<DiffLogTableInfo> BeforeData { get; set; }

        /// <summary>
        /// 变更时间
        /// </summary>
        public TimeSpan? Time { get; set; }

        /// <summary>
        /// 变更类型 新增、更新、删除
        /// </summary>
        public DiffType DiffType { get; set; }
    }


    /// <summary>
    /// 实体类生成对象-实体类
    /// </summary>
    public class EntitiesGen
    {
        public EntitiesGen()
        {
            // Used when the caller sets no namespace.
            this.NameSpace = "DefaultModels";
        }

        /// <summary>
        /// 命名空间
        /// </summary>
        public string NameSpace { get; set; }

        /// <summary>
        /// 类名
        /// </summary>
        public string ClassName { get; set; }
        /// <summary>
        /// 数据库表名
        /// </summary>
        public string TableName { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 自定义主键名称
        /// </summary>
        public string NewPkName { get; set; }
        /// <summary>
        /// 属性集合
        /// </summary>
        public List<PropertyGen> PropertyGens { get; set; }
    }

    /// <summary>
    /// 实体类生成对象-属性
    /// </summary>
    public class PropertyGen
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string PropertyName { get; set; }

        /// <summary>
        /// 数据库字段名称
        /// </summary>
        public string DbColumnName { get; set; }

        /// <summary>
        /// 主键
        /// </summary>
        public bool IsPrimaryKey { get; set; }

        /// <summary>
        /// 自增
        /// </summary>
        public bool IsIdentity { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 属性类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 是否可空
        /// </summary>
        public bool IsNullable { get; set; }
        /// <summary>
        /// 小数位数
        /// </summary>
        public int? DecimalDigits { get; set; }
        /// <summary>
        /// 长度
        /// </summary>
        public int? Length { get; set; }

        /// <summary>
        /// 数据库类型
        /// </summary>
        public string DbType { get; set; }

        /// <summary>
        /// 是否忽略
        /// </summary>
        public bool IsIgnore { get; set; }

        /// <summary>
        /// 是否是特殊类型
        /// </summary>
        public bool IsSpecialType { get; set; }
        /// <summary>
        /// 是否更新
        /// </summary>
        public bool IsNotUpdate { get; set; }
    }

    /// <summary>
    /// Pairs a repository with its Link. Lists of these are held per key by DbCaChe.SetTrans and
    /// GetTrans.
    /// </summary>
    public class IRepositoryWarper
    {
        public string Link { get; set; }
        public IRepository Db { get; set; }
    }
}
