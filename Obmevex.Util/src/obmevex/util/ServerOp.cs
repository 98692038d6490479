/*
 * Holds server-wide settings as plain auto-properties, with no logic, validation or defaults of
 * its own, so every value is whatever a caller or a configuration binder assigns. Unassigned
 * members keep the C# defaults: null for strings and the list, 0 for ints, false for bools and
 * null for the single nullable int. Regions group the storage-provider settings, but nothing ties
 * a chosen type string to the matching group of values.
 */
using System;
using System.Collections.Generic;

namespace obmevex.util
{
    /// <summary>
    /// Every property has a public setter, so any code holding an instance can change a setting
    /// later, and no check keeps related values such as dbType and dbConn consistent.
    /// </summary>
    public class ServerOp
    {
        public string SoftName { get; set; }
        /// <summary>
        /// 版本标记
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 主数据库连接
        /// </summary>
        public string dbConn { get; set; }
        /// <summary>
        /// 主数据库类型
        /// </summary>
        public string dbType { get; set; }

        /// <summary>
        /// A plain bool that reads false unless something sets it.
        /// </summary>
        public bool dbIsDev { get; set; }
        /// <summary>
        /// Redis链接前缀
        /// </summary>
        public string RedisPrev { get; set; }
        /// <summary>
        /// Redis交换区链接
        /// </summary>
        public string RedisExchangeHosts { get; set; }
        /// <summary>
        ///  Redis数据库编号
        /// </summary>
        public int RedisDbNum { get; set; }
        /// <summary>
        ///  缓存类型
        /// </summary>
        public string CacheType { get; set; }
        /// <summary>
        ///  路由前缀
        /// </summary>
        public string RoutePrefix { get; set; }
        /// <summary>
        /// UI主题
        /// </summary>
        public string UItheme { get; set; }
        /// <summary>
        /// IM websocket访问地址
        /// </summary>
        public string IMUrl { get; set; }
        /// <summary>
        /// 是否开启IM功能
        /// </summary>
        public bool IMOpen { get; set; }
        /// <summary>
        /// 主服务类型
        /// </summary>
        public string MainServerType { get; set; }
        /// <summary>
        /// 数据交换版本
        /// </summary>
        public string ExchangeVer { get; set; }

        /// <summary>
        /// SMTP邮箱发送服务器
        /// </summary>
        public string MailHost { get; set; }
        /// <summary>
        /// Reads 0 when not assigned, and no port number is filled in here.
        /// </summary>
        public int MailPort { get; set; }
        public string MailName { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string MailUserName { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string MailPassword { get; set; }

        /// <summary>
        /// 企业微信配置项目
        /// </summary>
        public string CorpId { get; set; }
        public string CorpSecret { get; set; }
        public string CorpAppId { get; set; }
        public string CorpContactsApiSecret { get; set; }

        public string UeditorImg { get; set; }

        public string JwtSecret { get; set; }
        /// <summary>
        /// This class fixes no unit for this int, and it reads 0 when left unassigned.
        /// </summary>
        public int JwtExp { get; set; }

        public string FilePath { get; set; }

        public string AReportsUrl { get; set; }

        public string AReportsPath { get; set; }

        public bool IsSwagger { get; set; }

        public string SmsType { get; set; }

        public string TencentSecretId { get; set; }
        public string TencentSecretKey { get; set; }
        public string TencentSmsAccessKeyId { get; set; }

        public string SmsSecret { get; set; }
        public string SmsAccessKeyId { get; set; }
        public string SmsSignName { get; set; }

        public string WeixinAppId { get; set; }
        public string WeixinAppSecret { get; set; }


        /// <summary>
        /// IsSass and IsSassTable are independent booleans, so either can be true without the
        /// other.
        /// </summary>
        public bool IsSass { get; set; }

        public bool IsSassTable { get; set; }

        public string AnnexesType { get; set; }

        public string OssBucketName { get; set; }

        public bool IsImgSaveDb { get; set; }

        public bool IsEnableDiffLog { get; set; }


		#region 存储配置

		#region 阿里云存储

		public string OssRegionId { get; set; }

        /// <summary>
        /// Declared as int?, unlike TencentOssDurationSeconds, so an unset value reads null here
        /// but 0 there, and code reading both must handle those two cases differently.
        /// </summary>
        public int? OssDurationSeconds { get; set; }

        public string OssAccessKeyId { get; set; }

        public string OssAccessKeySecret { get; set; }

        public string OssEndpoint { get; set; }

        public string OssPolicyResource { get; set; }

        public string OssRoleArn { get; set; }
        public string OssDf_endpoint { get; set; }
        #endregion

        #region 腾讯存储

        /// <summary>
        /// Reads 0 rather than null when not configured.
        /// </summary>
        public int TencentOssDurationSeconds { get; set; }

        public string TencentAppid { get; set; }

        public string TencentOssRegionId { get; set; }
        #endregion

        #region 华为云存储

        public string HuaWeiOssAK { get; set; }
        public string HuaWeiOssSK { get; set; }
        public string HuaWeiOssEndpoint { get; set; }

        #endregion

        #region minio存储

        public string MinIoOssEndpoint { get; set; }
        public string MinIoOssAccessKey { get; set; }
        public string MinIoOssSecretKey { get; set; }
        public string MinIoOssRegion { get; set; }
        /// <summary>
        /// False unless set, independent of whether MinIoOssEndpoint is filled in.
        /// </summary>
        public bool MinIoIsSSL { get; set; }

        #endregion



        #region 七牛云

        public string QiniuOssDomain { get; set; }

        public string QiniuZone { get; set; }

        public string QiniuOssAccessKey { get; set; }

        public string QiniuOssSecretKey { get; set; }
#endregion

#endregion

        public string OfficeToolPath { get; set; }

        public bool IsEncryptFile { get; set; }

        /// <summary>
        /// 是否开启数据库跨库访问
        /// </summary>
        public bool IsCrossDb { get; set; }

        /// <summary>
        /// The property shares its name with its element type, and in a type position the name
        /// resolves to the type. The list starts null, not empty, so enumerating it before
        /// assignment throws a NullReferenceException, and nothing links it to IsCrossDb.
        /// </summary>
        public List<CrossDbInfo> CrossDbInfo { get; set; }

        /// <summary>
        /// IsSlave and DbConnSlave are set separately, so the flag can be true while the connection
        /// string is still null.
        /// </summary>
        public bool IsSlave { get; set; }

        public string DbConnSlave { get; set; }

        public string OtherTokenKey { get; set; }

        public string OtherApi { get; set; }

        public string OtherWorkFlowApi { get; set; }
        public string OtherTokenAppId { get; set; }

        public bool IsSecretLevel { get; set; }

        public bool IsWFIndex { get; set; }

        public bool IsSSoLogin { get; set; }
        /// <summary>
        /// PgSqlIsAutoToLower
        /// </summary>
        public bool PgSqlIsAutoToLower { get; set; }

        public bool IsUpgradeQuery { get; set; }

        /// <summary>
        /// An int with no range check, so 0 or a negative number is accepted as stored.
        /// </summary>
        public int SaveLogDays { get; set; }

        public bool IsApiCheckUserAuth { get; set; }

        #region OCR

        public string OcrAccessKeyId { get; set; }
        public string OcrAccessKeySecret { get; set; }
        public string OcrEndpoint { get; set; }

        #endregion

        public bool GetIpNameClosed { get; set; }


        public string AppCode { get; set; }

        public bool OpenAppCodeFilter { get; set; }

        /// <summary>
        /// Only a flag, because no encryption takes place in this class.
        /// </summary>
        public bool ApiDataAes { get; set; }

        /// <summary>
        /// AiApi, AiKey and AiModel are independent strings, and none of them is checked for
        /// presence or format here.
        /// </summary>
        public string AiApi { get; set; }
        public string AiKey { get; set; }
        public string AiModel { get; set; }
    }
}
