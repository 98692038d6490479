/*
 * Issues browser upload credentials for Alibaba Cloud OSS and performs server-side uploads,
 * listing, deletion and lookups, all through one endpoint and one access key pair read from
 * configuration into static fields. GetOssPolicyParam builds one signed POST policy per file name,
 * so a client can upload straight to the bucket; the policy is signed with the same secret the
 * OssClient uses. The upload methods store objects under date-based paths and return a public URL
 * made from the "aliossUrl" setting, logging failures to the console instead of throwing. Each
 * method builds its own OssClient, and the bucket name is read from configuration on every call.
 */
using Aliyun.OSS;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Obmevex.Util.Aliyun
{
    /// <summary>
    /// Oss凭证发放
    /// </summary>
    public class AliOssCode
    {
        #region 阿里上传图片
        //可以访问sts的用户accessKeyId 和accessKeySecret
        private static string webaccessKeyId = Config.GetValue("webaccessKeyId");
        //1、STS AccessKey credentials，可以分别修改成登录RAM的AccessKey ID和AccessKey Secret；
        private static string websecret = Config.GetValue("websecret");

        //阿里云"对象存储OSS"里对象访问域名Endpoint
        private static string endpoint = Config.GetValue("endpoint");
        
        // 获取上传直传key的时候 保证前端间隔5秒左传按照不同的key上传，确保图片上传完整性
        public List<AliOssWebPolicy> GetOssPolicyParam(string[] files, string firstKey)
        {
            // Read on each call, unlike the credentials and endpoint, which are read once into
            // static fields.
            string bucketName = Config.GetValue("bucketName");
            
            var ossClient = new OssClient(endpoint, webaccessKeyId, websecret);
            // Every generated key starts with dir, so the exact-key condition and the StartWith
            // condition below always agree.
            string dir = firstKey;
            List<AliOssWebPolicy> WebPolicy = new List<AliOssWebPolicy>();
            try
            {
                foreach (var item in files)
                {
                    // The extension is whatever follows the last dot, lower-cased: "a.JPG" gives
                    // "jpg". With no dot, LastIndexOf returns -1 and the whole name becomes the
                    // extension, so "photo" gives a key ending ".photo". A name ending in a dot
                    // yields an empty extension and a key ending in ".".
                    var fileType = item.Substring(item.LastIndexOf('.') + 1);
                    if (!string.IsNullOrEmpty(fileType))
                    {
                        fileType = fileType.ToLower();
                    }
                    // The key keeps only the extension of the input name, so with dir "img/" and
                    // "a.PNG" the key is "img/" + new id + ".png"; OldFileName below is what links
                    // the key back to the input.
                    string key = dir + Str.GetNewId() + "." + fileType;    //上传文件的唯一标识
                    

                    // 到期时间 (30分钟)
                    DateTime expiration = DateTime.Now.AddMinutes(30);
                    
                    // The browser's POST must satisfy every condition: this bucket, exactly this
                    // key, the dir prefix, an x-oss-meta-tag form field starting with
                    // "dummy_etag", and a body size in range.
                    PolicyConditions policyConds = new PolicyConditions();
                    // 限制bucket的条件
                    policyConds.AddConditionItem("bucket", bucketName);
                    // 限制上传Object名字必须是 key
                    policyConds.AddConditionItem(MatchMode.Exact, "key", key);
                    // 限制上传Object名字的前缀
                    policyConds.AddConditionItem(MatchMode.StartWith, "key", dir);
                    policyConds.AddConditionItem(MatchMode.StartWith, "x-oss-meta-tag", "dummy_etag");
                    // Allowed size is 1 to 1048576000 bytes, which is 1000 × 1048576, so 1000 MiB;
                    // an empty file is rejected.
                    policyConds.AddConditionItem(PolicyConditions.CondContentLengthRange, 1, 1048576000);
                    
                    // GeneratePostPolicy yields the policy JSON, including the 30-minute
                    // expiration; it is then base64-encoded because the form carries, and the
                    // signature covers, the encoded text rather than the raw JSON.
                    string json = ossClient.GeneratePostPolicy(expiration, policyConds);
                    string policy = Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
                    string requestUri = BuildRequestUri(endpoint, bucketName);
                    // Must run after the base64 step: signing the raw JSON would not match the
                    // policy field the browser sends.
                    string signature = ComputeSignature(websecret, policy);

                    AliOssWebPolicy collection = new AliOssWebPolicy();
                    collection.AccessKeyId = webaccessKeyId;
                    collection.Key = key;       // 返回唯一标识key
                    collection.Policy = policy;
                    collection.RequestUri = requestUri;
                    collection.Signature = signature;
                    // Lets the caller pair each returned policy with the file name it was made
                    // for, since the key holds a generated id instead.
                    collection.OldFileName = item;
                    collection.ResponseUri = "https://img.files-host.example";

                    WebPolicy.Add(collection);
                }
            }
            catch (Exception)
            {
                
                throw;
            }

            return WebPolicy;
        }

        private static string ComputeSignature(string key, string data)
        {
            // The name is upper-cased to "HMACSHA1", the algorithm name .NET recognises for
            // HMAC-SHA1.
            using (var algorithm = KeyedHashAlgorithm.Create("HmacSHA1".ToUpperInvariant()))
            {
                algorithm.Key = Encoding.UTF8.GetBytes(key.ToCharArray());
                // The secret and the data are both taken as UTF-8 bytes; the 20-byte digest is
                // returned base64-encoded.
                return Convert.ToBase64String(algorithm.ComputeHash(Encoding.UTF8.GetBytes(data.ToCharArray())));
            }
        }

        private static string BuildRequestUri(string endpoint, string bucketName)
        {
            var bulider = new StringBuilder();
            if (endpoint.StartsWith("http://"))
            {
                bulider.Append("http://");
                bulider.Append(bucketName);
                bulider.Append(".");
                bulider.Append(endpoint.Substring("http://".Length));
            }
            else if (endpoint.StartsWith("https://"))
            {
                bulider.Append("https://");
                bulider.Append(bucketName);
                bulider.Append(".");
                bulider.Append(endpoint.Substring("https://".Length));
            }
            else
            {
                bulider.Append("http://");
                bulider.Append(bucketName);
                bulider.Append(".");
                bulider.Append(endpoint);
            }
            return bulider.ToString();
        }

        

        #endregion

        #region 富文本上传图片
        /// <summary>
        /// error is only set to 0 after a 200 response. On a failure the exception is only written
        /// to the console, and the caller gets a KindResult with error 1 and a null url.
        /// </summary>
        public static KindResult PutObject(AliOssStream stream, string url = "", string name = "")
        {
            KindResult kindResult = new KindResult { error = 1 };
            var bucketName = Config.GetValue("bucketName");
            var ossClient = new OssClient(endpoint, webaccessKeyId, websecret);
            try
            {
                if (stream != null)
                {
                    string year = DateTime.Now.ToString("yyyyMM");
                    string day = DateTime.Now.ToString("dd");
                    string filetype = string.Empty;
                    // The extension taken from name has no leading dot and is lower-cased; a
                    // non-empty stream.ext then replaces it and is appended as given.
                    if (!string.IsNullOrEmpty(name))
                    {
                        filetype = name.Substring(name.LastIndexOf('.') + 1);
                        if (!string.IsNullOrEmpty(filetype))
                        {
                            filetype = filetype.ToLower();
                        }
                    }
                    if (Extensions.IsNotEmpty(stream.ext))
                    {
                        filetype = stream.ext;
                    }
                    string fileName;
                    if (string.IsNullOrEmpty(url))
                    {
                        // With no url the object goes under "adminKindImg"; otherwise url is used
                        // as the top folder. Either way the key is
                        // folder/yyyyMM/dd/name_<Str.DttoInt()> followed directly by filetype, so
                        // name "a.PNG" with no ext gives a key ending "a.PNG_" + number + "png".
                        fileName = "adminKindImg/" + year + "/" + day + "/" + name + "_" + Str.DttoInt() + filetype;
                    }
                    else
                    {
                        fileName = url + "/" + year + "/" + day + "/" + name + "_" + Str.DttoInt() + filetype;
                    }

                    // The whole stream is read into a buffer sized from stream.Length, so the
                    // stream must report its length; it is then rewound so the caller can read it
                    // again.
                    byte[] bytes = new byte[stream.stream.Length];
                    stream.stream.Read(bytes, 0, bytes.Length);
                    stream.stream.Seek(0, SeekOrigin.Begin);

                    using (var memStream = new MemoryStream(bytes))
                    {
                        var objectMeta = new ObjectMetadata();
                        objectMeta.ContentLength = memStream.Length;
                        // The content type is always image/jpeg, whatever the extension.
                        objectMeta.ContentType = "image/jpeg";
                        var result = ossClient.PutObject(bucketName, fileName, memStream, objectMeta);
                        if (result.HttpStatusCode == HttpStatusCode.OK)
                        {
                            // The "aliossUrl" setting is joined to the key with no separator
                            // added.
                            kindResult.url = Config.GetValue("aliossUrl") + fileName;
                            kindResult.error = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Create dir failed, {0}", ex.Message);
            }
            return kindResult;
        }
        #endregion

        #region apk安装文件上传
        public static KindResult PutFileObject(AliOssStream stream)
        {
            KindResult kindResult = new KindResult { error = 1 };
            var bucketName = Config.GetValue("bucketName");
            var ossClient = new OssClient(endpoint, webaccessKeyId, websecret);
            try
            {
                if (stream != null)
                {
                    string year = DateTime.Now.ToString("yyyyMM");
                    string day = DateTime.Now.ToString("dd");
                    // stream.ext is appended right after the GUID with no dot added, so it is
                    // expected to carry its own dot, e.g. ".apk".
                    string fileName = "AppWisdomStore/APPVersion/" + year + "/" + day + "/" + Guid.NewGuid().ToString() + stream.ext;
                    byte[] bytes = new byte[stream.stream.Length];
                    stream.stream.Read(bytes, 0, bytes.Length);
                    stream.stream.Seek(0, SeekOrigin.Begin);
                    using (var memStream = new MemoryStream(bytes))
                    {
                        var objectMeta = new ObjectMetadata();
                        objectMeta.ContentLength = memStream.Length;
                        // Stored as a generic binary type so the file downloads as-is.
                        objectMeta.ContentType = "application/octet-stream";
                        var result = ossClient.PutObject(bucketName, fileName, memStream, objectMeta);
                        if (result.HttpStatusCode == HttpStatusCode.OK)
                        {
                            kindResult.url = Config.GetValue("aliossUrl") + fileName;
                            kindResult.error = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Create dir failed, {0}", ex.Message);
            }
            return kindResult;
        }
        #endregion

        #region 获取文件列表
        public static KindFiles GetObject()
        {
            string bucketName = Config.GetValue("bucketName");
            var ossClient = new OssClient(endpoint, webaccessKeyId, websecret);
            KindFiles kindfiles = new KindFiles();
            try
            {
                ObjectListing result = null;
                string nextMarker = string.Empty;
                do
                {
                    // Each page's NextMarker becomes the next request's Marker, so the loop walks
                    // every key under "adminKindImg" in pages of up to 1000 and stops when
                    // IsTruncated is false.
                    var listObjectsRequest = new ListObjectsRequest(bucketName)
                    {
                        Marker = nextMarker,
                        MaxKeys = 1000,
                        Prefix = "adminKindImg"
                    };

                    // 列出文件。
                    result = ossClient.ListObjects(listObjectsRequest);
                    nextMarker = result.NextMarker;
                } while (result.IsTruncated);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Create dir failed, {0}", ex.Message);
            }
            return kindfiles;
        }
        #endregion

        #region 公众号素材资源添加
        /// <summary>
        /// Uploads a local file by its path. The object key is name plus the lower-cased extension
        /// of urlpath, at the bucket root: "/tmp/x.PNG" with name "m1" gives "m1.png". Returns an
        /// empty string when urlpath is empty or the upload does not return 200.
        /// </summary>
        public static string PutObject(string urlpath, string name)
        {
            string url = string.Empty;
            var bucketName = Config.GetValue("bucketName");
            var aliossUrl = Config.GetValue("aliossUrl");
            var ossClient = new OssClient(endpoint, webaccessKeyId, websecret);
            try
            {
                if (!string.IsNullOrEmpty(urlpath))
                {
                    var file = Path.GetExtension(urlpath).ToLower();
                    var filename = name + file;

                    var objectMeta = new ObjectMetadata();
                    objectMeta.ContentType = "image/jpeg";
                    var result = ossClient.PutObject(bucketName, filename, urlpath, objectMeta);
                    if (result.HttpStatusCode == HttpStatusCode.OK)
                    {
                        url = aliossUrl + filename;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Create dir failed, {0}", ex.Message);
            }
            return url;
        }

        /// <summary>
        /// Deletes in batches of 12 keys: 25 keys make Math.Ceiling(25/12.0) = 3 requests of 12, 12
        /// and 1. An empty list sends nothing. Each batch has its own try, so a failed batch is
        /// logged and later batches still run.
        /// </summary>
        public static void DelObject(List<string> imgs)
        {
            var bucketName = Config.GetValue("bucketName");
            var ossClient = new OssClient(endpoint, webaccessKeyId, websecret);
            if (imgs.Count > 0)
            {
                for (int i = 0; i < Math.Ceiling((imgs.Count * 1.0 / 12)); i++)
                {
                    List<string> imgitem = new List<string>();
                    imgitem = imgs.Skip(i * 12).Take(12).ToList();
                    try
                    {
                        // With quiet off, OSS reports each deleted key in the result, which the
                        // loop below prints.
                        bool quiet = false;
                        //设置指定的Object文件名key和是否开启quiet模式
                        DeleteObjectsRequest request = new DeleteObjectsRequest(bucketName, imgitem, quiet);
                        DeleteObjectsResult result = ossClient.DeleteObjects(request);

                        //返回response中的内容
                        if (!quiet && result.Keys != null)
                        {
                            foreach (DeleteObjectsResult.DeletedObject deleted in result.Keys)
                            {
                                Console.WriteLine("Delete successfully : {0} ", deleted.Key);
                            }
                        }

                        Console.WriteLine("Delete objects succeeded");
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Delete objects failed. {0}", ex.Message);
                    }
                }
            }
        }
        #endregion

        #region 文件是否存在
        /// <summary>
        /// There is no try here, so errors from DoesObjectExist reach the caller, unlike the upload
        /// methods.
        /// </summary>
        public static bool doesObjectExist(string remoteFileName)
        {
            var bucketName = Config.GetValue("bucketName");
            OssClient client = new OssClient(endpoint, webaccessKeyId, websecret);
            // 判断Object是否存在 
            bool exist = client.DoesObjectExist(bucketName, remoteFileName);

            return exist;
        }
        #endregion

        /// <summary>
        /// The bucket comes from the caller rather than configuration, and any error from GetObject
        /// is rethrown to the caller.
        /// </summary>
        public static OssObject GetObject(string _bucketName, string _key)
        {
            try
            {
                OssClient ossClient = new OssClient(endpoint, webaccessKeyId, websecret);
                var result = ossClient.GetObject(_bucketName, _key);
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
    /// <summary>
    /// Values a browser needs to post one file to OSS. Policy and Signature belong together:
    /// changing one without recomputing the other makes the upload fail.
    /// </summary>
    public class AliOssWebPolicy
    {
        public string AccessKeyId { get; set; }
        public string Policy { get; set; }
        public string Signature { get; set; }
        public string RequestUri { get; set; }
        public string ResponseUri { get; set; }
        public string Key { get; set; }
        public string OldFileName { get; set; }
        
    }
    /// <summary>
    /// Input to the server-side uploads: stream must report its Length, and ext is appended to the
    /// object key verbatim.
    /// </summary>
    public class AliOssStream
    {
        public Stream stream { get; set; }
        public string ext { get; set; }
    }
    /// <summary>
    /// error is 0 on success with url set, and 1 on any failure with url left null.
    /// </summary>
    public class KindResult
    {
        public int error { get; set; }
        public string url { get; set; }
    }

    /// <summary>
    /// Result shape for a file listing; the lower-case property names are kept as they are, so any
    /// serialized field names match them.
    /// </summary>
    public class KindFiles
    {
        public string moveup_dir_path { get; set; }
        public string current_dir_path { get; set; }
        public string current_url { get; set; }
        public int total_count { get; set; }
        public Kindfile_list file_list { get; set; }
    }

    public class Kindfile_list
    {
        public bool is_dir { get; set; }
        public bool has_file { get; set; }
        public bool is_photo { get; set; }
        public string filetype { get; set; }
        public decimal filesize { get; set; }
        public string dir_path { get; set; }
        public string filename { get; set; }
        public string datetime { get; set; }
    }
}
