/*
 * Static helpers for the rest of the program: MD5 hex digests, Unix-time conversions, blocking
 * HTTP GET and POST calls (form body, multipart upload) plus one async JSON POST, file logging,
 * countdown calculations for orders against a daily hour window, JPEG header parsing, a
 * Redis-backed barcode guard, a cached access-token fetch, and distance and coordinate
 * conversions. Most methods stand alone. The shared paths are these: both WriteLog overloads
 * append through MutexExec, which serializes writers on a named OS mutex keyed by the log file
 * path; the token methods fetch through GetFunction and cache in StackRedisCache; and GetWxaCode
 * posts through the first HttpPost overload. The time helpers measure from the Unix epoch
 * converted to local time. The countdown methods read DateTime.Now, so their results depend on the
 * machine's zone and the moment of the call.
 */
using Obmevex.Cache.Redis;
using LitJson2 = LitJson;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Obmevex.Util
{
    /// <summary>
    /// Utils：内部工具类
    /// </summary>
    public static class Utils
    {
        static ReaderWriterLockSlim lockSlim;

        /// <summary>
        /// Utils：静态构造函数，初始化时调用
        /// </summary>
        static Utils()
        {
            lockSlim = new ReaderWriterLockSlim();
        }

        /// <summary>
        /// MD5加秘
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string MD5(string input)
        {
            // Delegates to MD5Encrypt with UTF-8, so it returns the same 32-character lowercase
            // hex string as GetJSMD5 for the same input.
            return MD5Encrypt(input, Encoding.UTF8);
        }


        /// <summary>
        /// MD5加秘
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string MD5Encrypt(string input, Encoding encode)
        {
            // An MD5 digest is always 16 bytes, which is why the builder is sized for 32
            // characters.
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] output = md5.ComputeHash(encode.GetBytes(input));
            StringBuilder sb = new StringBuilder(32);
            for (int i = 0; i < output.Length; i++)
            {
                // "x" alone drops the leading zero of small bytes, so PadLeft restores it: 0x0A
                // formats as "a" and becomes "0a", keeping exactly two characters per byte.
                sb.Append(output[i].ToString("x").PadLeft(2, '0'));
            }

            return sb.ToString();
        }


        /// <summary>
        /// MD5加秘（小写）
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string GetJSMD5(string inputString)
        {            
            using (var md5 = new MD5CryptoServiceProvider())
            {
                // Hashes the UTF-8 bytes of the input; a null inputString fails in GetBytes before
                // any hashing happens.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(inputString);

                var hash = md5.ComputeHash(bytes);
                var stringBuilder = new StringBuilder();
                foreach (var b in hash)
                {
                    // "x2" gives exactly two lowercase hex digits per byte, the same text
                    // MD5Encrypt gets through PadLeft.
                    stringBuilder.AppendFormat("{0:x2}", b);
                }
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// 时间戳转为C#格式时间
        /// </summary>
        /// <param name="timeStamp">Unix时间戳格式</param>
        /// <returns>C#格式时间</returns>
        public static DateTime GetTime(string timeStamp)
        {
            // The epoch is converted from UTC to the machine's local zone, so on a UTC+8 machine
            // dtStart is eight hours past midnight of the epoch and the returned value is a local
            // time.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Appending seven zeros multiplies the seconds by 10,000,000, turning them into
            // 100-nanosecond ticks: "1600000000" becomes 16000000000000000 ticks, which is
            // 1,600,000,000 seconds. A 13-digit millisecond stamp grows to 20 digits, past the
            // range of long, and long.Parse throws OverflowException; text with non-digits throws
            // FormatException.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        /// <summary>
        /// 时间转为int
        /// </summary>
        /// <param name="time">C#格式时间</param>
        /// <returns>Unix时间戳格式</returns>
        public static int CDtoInt(DateTime time)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Seconds are counted from the same local-time epoch as GetTime, and the cast
            // truncates any fraction, so 10.9 seconds becomes 10; feeding the result back to
            // GetTime as a string returns the input time without its sub-second part.
            return (int)(time - dtStart).TotalSeconds;
        }

        /// <summary>
        /// http网络请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string param)
        {
            // Sends param as an already encoded form body and returns the reply read as UTF-8;
            // param is written exactly as given, so any URL encoding has to be done by the caller.
            HttpWebRequest request = null;
            StreamWriter streamWriter = null;
            WebResponse response = null;
            string result = null;

            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "*/*";
                // Timeout is in milliseconds, so the call gives up after 30 seconds and throws a
                // WebException.
                request.Timeout = 30000;
                // Redirects are not followed; a 3xx reply is read as the result instead of the
                // page it points to.
                request.AllowAutoRedirect = false;

                // StreamWriter's default encoding is UTF-8 without a byte-order mark; closing the
                // writer also closes the request stream, which completes the body before
                // GetResponse waits for the reply.
                streamWriter = new StreamWriter(request.GetRequestStream());
                streamWriter.Write(param);
                streamWriter.Close();

                // Status codes of 400 and above make GetResponse throw a WebException instead of
                // returning, so only success and redirect bodies reach the reader.
                response = request.GetResponse();
                if (response != null)
                {
                    StreamReader streamReader = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                    result = streamReader.ReadToEnd();
                    streamReader.Close();
                }


            }
            catch (Exception)
            {
                // The bare rethrow keeps the original stack trace, and the finally block only
                // clears locals, so every failure reaches the caller unchanged and no partial
                // result is returned.
                throw;
            }
            finally
            {
                request = null;
                streamWriter = null;
                response = null;
            }


            return result;
        }

        /// <summary>
        /// http网络请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="param"></param>
        /// <param name="encod"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string param, Encoding encod, int timeout)
        {
            // Same request as the two-argument overload, except that the caller picks the timeout
            // in milliseconds and the encoding used to decode the reply.
            HttpWebRequest request = null;
            StreamWriter streamWriter = null;
            WebResponse response = null;
            string result = null;

            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Accept = "*/*";
                request.Timeout = timeout;
                request.AllowAutoRedirect = false;

                // The request body is still written with StreamWriter's default UTF-8; encod is
                // applied only when reading the response.
                streamWriter = new StreamWriter(request.GetRequestStream());
                streamWriter.Write(param);
                streamWriter.Flush();
                streamWriter.Close();


                response = request.GetResponse();
                if (response != null)
                {
                    StreamReader streamReader = new StreamReader(response.GetResponseStream(), encod);
                    result = streamReader.ReadToEnd();
                    streamReader.Close();
                }


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                request = null;
                streamWriter = null;
                response = null;
            }


            return result;
        }

        /// <summary>
        /// 文件上传
        /// </summary>
        /// <param name="url"></param>
        /// <param name="file"></param>
        /// <param name="values"></param>
        /// <returns></returns>
        public static string HttpPost(string url, string file, NameValueCollection values)
        {

            // The boundary is the current tick count in hex; the Content-Type header carries it
            // bare, while every delimiter inside the body gets the "--" prefix added further down.
            string boundary = DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.Method = "POST";
            request.Accept = "*/*";
            request.KeepAlive = true;
            request.Headers.Add("Accept-Language", "zh-cn");
            request.Headers.Add("Accept-Encoding", "gzip, deflate");
            // Gzip and deflate replies are decompressed before the reader sees them, matching the
            // Accept-Encoding header added above.
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            // DefaultCredentials supplies the credentials of the current security context when the
            // server asks for integrated authentication.
            request.Credentials = CredentialCache.DefaultCredentials;

            string responseContent = "";



            // The whole body is assembled in memory first, so ContentLength can be set to its
            // exact size before GetRequestStream is called; HttpWebRequest does not accept a new
            // ContentLength once the request stream has been obtained.
            Stream newStream = new MemoryStream();

            // With no file path, nothing is built or written, not even the form values, and the
            // request goes straight to GetResponse.
            if (!string.IsNullOrEmpty(file))
            {
                //头信息
                boundary = "--" + boundary;
                //表单值
                if (values != null)
                {
                    // Each form value becomes one part: delimiter line, a Content-Disposition
                    // header naming the key, a blank line, then the value and CRLF. A key holding
                    // several values is sent once, because the NameValueCollection indexer joins
                    // them with commas.
                    string fromBoundary = boundary + "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}\r\n";
                    foreach (string key in values.Keys)
                    {
                        string formitem = string.Format(fromBoundary, key, values[key]);
                        byte[] ss = Encoding.UTF8.GetBytes(formitem);
                        newStream.Write(ss, 0, ss.Length);
                    }
                }

                //文件头
                string headerTemplate = boundary + "\r\nContent-Disposition: form-data; name=\"{0}\";filename=\"{1}\"\r\nContent-Type:application/octet-stream\r\n\r\n";
                // The file part is always named "Filedata", and only the file name from the local
                // path is sent, not its directories.
                string header = string.Format(headerTemplate, "Filedata", Path.GetFileName(file));
                byte[] headerbytes = Encoding.UTF8.GetBytes(header);
                newStream.Write(headerbytes, 0, headerbytes.Length);

                //写入文件
                FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read);
                // The file is copied in 1 KB chunks, and only the bytes actually read are written,
                // so the last partial chunk is not padded.
                byte[] bytes = new byte[1024];
                int size = 0;
                while ((size = fileStream.Read(bytes, 0, bytes.Length)) != 0)
                {
                    newStream.Write(bytes, 0, size);
                }
                fileStream.Close();

                //Submit
                byte[] footer = Encoding.UTF8.GetBytes("\r\n" + boundary + "\r\nContent-Disposition: form-data; name=\"Upload\"\r\n\nSubmit Query\r\n" + boundary + "--");
                // The closing bytes add one more part named "Upload" holding "Submit Query", then
                // the final delimiter with the trailing "--" that ends the multipart body.
                newStream.Write(footer, 0, footer.Length);
                request.ContentLength = newStream.Length;

                //获取请求流
                Stream requestStream = request.GetRequestStream();
                // The memory stream sits at its end after the writes, so it is rewound before its
                // bytes are copied into one array and sent.
                newStream.Position = 0;
                byte[] ts = new byte[newStream.Length];
                newStream.Read(ts, 0, ts.Length);
                newStream.Close();
                requestStream.Write(ts, 0, ts.Length);
                requestStream.Close();


            }
            // Request senden und Antwort vom Server lesen


            WebResponse response = request.GetResponse();
            // The reply text is decoded as UTF-8 after any decompression; HTTP error statuses
            // throw from GetResponse before this point.
            if (response != null)
            {
                StreamReader stream2 = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                responseContent = stream2.ReadToEnd();
                stream2.Close();
            }


            return responseContent;
        }

        /// <summary>
        /// 取Http网页内容
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string HttpGet(string url)
        {
            // Defaults to UTF-8 decoding and no cookie container.
            return HttpGet(url, Encoding.UTF8, null);
        }

        /// <summary>
        /// 取网页内容
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string HttpGet(string url, Encoding ecod, CookieContainer cc)
        {
            HttpWebRequest request = null;
            WebResponse response = null;
            string result = null;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.Accept = "*/*";
                // Gives up after 15 seconds with a WebException, half the fixed timeout of the
                // first POST helper; redirects are returned as they are, as in the POST helpers.
                request.Timeout = 15000;
                request.AllowAutoRedirect = false;

                // When a container is passed, the cookies it holds are sent and cookies set by the
                // response are stored back into it, so one container can carry a session across
                // calls.
                if (cc != null)
                {
                    request.CookieContainer = cc;
                }

                response = request.GetResponse();
                if (response != null)
                {
                    StreamReader streamReader = new StreamReader(response.GetResponseStream(), ecod);
                    result = streamReader.ReadToEnd();
                    streamReader.Close();
                }


            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                request = null;
                response = null;
            }


            return result;
        }



        /// <summary>
        /// HTTP POST异步请求接口。
        /// </summary>
        /// <param name="url">url</param>
        /// <param name="body">请求正文</param>
        /// <param name="headers">请求header</param>
        /// <returns></returns>
        public static async Task<string> HttpPostAsync(string url, string body, Dictionary<string, string> headers = null)
        {
            // HttpClientFactory.Create builds a new client on each call, so the headers added to
            // DefaultRequestHeaders below apply only to this request.
            var client = HttpClientFactory.Create();
            if (headers.IsNotEmptyList())
            {
                foreach (KeyValuePair<string,string> x in headers)
                {
                    client.DefaultRequestHeaders.Add(x.Key,x.Value);
                }
            }
            // StringContent sets the content type to application/json with a utf-8 charset; the
            // next line replaces it with the bare media type, so the header goes out as plain
            // application/json while the body is still UTF-8.
            var httpContent = new StringContent(body, Encoding.UTF8, "application/json");
            httpContent.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse("application/json");

            // PostAsync does not throw on error statuses, so the body of a 4xx or 5xx reply is
            // returned just like a success; network failures and timeouts still raise exceptions.
            var response = await client.PostAsync(url, httpContent);
            string responseContent = await response.Content.ReadAsStringAsync();
            return responseContent;
        }




        /// <summary>
        /// 日志记录
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteLog(String msg, bool IsLog = false)
        {
            // Appends one raw line to log\yyyyMMdd\log.txt under the application base directory;
            // unlike the three-argument overload it adds no timestamp, level or class name.
            String file_path;
            String path;

            try
            {
                // Passing IsLog as true forces the write; otherwise the IsLog config value
                // decides. A failure while reading it ends in the empty catch, so nothing is
                // logged and the caller never sees an error.
                if (!IsLog && !Config.GetValue("IsLog").ToBool())
                {
                    return;
                }

                //判断文件夹是否存在
                file_path = "log\\" + DateTime.Now.ToString("yyyyMMdd");
                path = AppDomain.CurrentDomain.BaseDirectory + file_path + "\\log.txt";

                // Backslash separates namespaces in kernel object names, so it is removed to form
                // a plain mutex name; the name still differs for each day's file, so writers of
                // different files do not wait on each other.
                string mutexKey = path.Replace("\\", "");
                // The folder check, the folder creation and the append all run while the mutex is
                // held, and the writer is closed before the mutex is released.
                MutexExec(mutexKey, () =>
                {
                    if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory + file_path))
                    {
                        Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + file_path);
                    }

                    using (StreamWriter sw = new StreamWriter(path, true))
                    {
                        sw.WriteLine(msg);
                        sw.Close();
                    }
                });
            }
            catch (Exception)
            {
            }
        }


        #region 中台服务调用日志

        /// <summary>
        /// 业务日志 [INFO]
        /// </summary>
        /// <param name="className"></param>
        /// <param name="content"></param>
        public static void Info(string className, string content)
        {
            // Shorthand for the three-argument WriteLog with the level fixed to "INFO".
            WriteLog("INFO", className, content);
        }

        /// <summary>
        /// 记录调用日志，按照[时间] [type] [className][msg]
        /// </summary>
        /// <param name="type">log类型：INFO, WARN, DEBUG</param>
        /// <param name="className">当前类名</param>
        /// <param name="content">日志内容</param>
        public static void WriteLog(string type, string className, string content)
        {
            try
            {
                // Each line reads: timestamp with milliseconds, level, class name, a colon, then
                // the content.
                string timeStr = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string write_content = timeStr + " " + type + " " + className + ": " + content;
                string dataPath = AppDomain.CurrentDomain.BaseDirectory + "log\\" + DateTime.Now.ToString("yyyyMMdd");
                // One file per hour inside the day's folder, named yyyyMMddHH.txt, so entries
                // written at 09:59 and at 10:00 go to different files.
                string filepath = dataPath + "\\" + DateTime.Now.ToString("yyyyMMddHH") + ".txt";
                // Both kinds of separator are removed, because a backslash in a mutex name is read
                // as a namespace separator; the remaining text still identifies one hourly file.
                string mutexKey = filepath.Replace("\\", "").Replace("/", "");
                // Any failure, whether creating the lock, the folder or the file, is swallowed by
                // the catch below, so logging never disturbs the caller.
                MutexExec(mutexKey, () =>
                {
                    if (!Directory.Exists(dataPath))
                    {
                        Directory.CreateDirectory(dataPath);
                    }

                    using (StreamWriter sw = new StreamWriter(filepath, true))
                    {
                        sw.WriteLine(write_content);
                        sw.Close();
                    }
                });
            }
            catch (Exception ex)
            {
                
            }

        }
        #endregion

        /// <summary>
        /// Runs action while holding the OS-wide named mutex mutexKey, so threads and processes
        /// using the same key run it one at a time; WaitOne waits with no timeout. If the previous
        /// owner ended without releasing it, WaitOne throws AbandonedMutexException but the thread
        /// still owns the mutex. The retry takes it again, since a named mutex is re-entrant for
        /// its owner, runs action once, and the ReleaseMutex calls in the inner and outer finally
        /// blocks undo both acquisitions. A second abandonment during the retry is rethrown.
        /// </summary>
        private static void MutexExec(string mutexKey, Action action, bool recursive = false)
        {
            // The false argument opens or creates the mutex without owning it; ownership comes
            // only from WaitOne.
            using (Mutex mutexObj = new Mutex(false, mutexKey))
            {
                try
                {
                    mutexObj.WaitOne();
                    action.Invoke();
                }
                catch (AbandonedMutexException ex)
                {
                    if (recursive)
                    {
                        throw ex;
                    }

                    // When the exception comes from WaitOne, action has not run yet, so running it
                    // in the recursive call executes it once.
                    MutexExec(mutexKey, action, true);
                }
                finally
                {
                    mutexObj.ReleaseMutex();
                }
            }
        }

        #region GQFJ
        /*
         * 验证订单倒计时
         * @param DateTime start：创建时间
         * @param double DifferMinutes 距离关闭真实时间
         * @param double startH 时间开始区间
         * @param double endH 时间结束区间
         * @param integer OrderMark：1：正常订单  2：非正常订单
         * @return RtCountdown
        */
        public static RtCountdown CheckCountdown(DateTime start, double DifferMinutes, double startH, double endH, int OrderMark)
        {
            // Works out how much of a DifferMinutes allowance is left for an order created at
            // start. Mark 1 with 0 minutes means the allowance is used up, and Mark 0 means time
            // is still running. Mark 2 is set whenever the current moment is outside the counted
            // time, meaning a configured holiday range or outside startH to endH; CountdownMinutes
            // is then computed against a close time rather than the current moment. Paths that
            // match no branch, such as a start on a later day than today, return the RtCountdown
            // as constructed.
            RtCountdown result = new RtCountdown();
            DateTime NowDate = DateTime.Now;

            DateTime StartTime = new DateTime();
            DateTime EndTime = new DateTime();

            try
            {
                // If reading or converting either setting fails, both bounds are replaced by the
                // built-in dates in the catch, never just one of them.
                StartTime = Config.GetValue("GQFJStartTime").ToDate();
                EndTime = Config.GetValue("GQFJEndTime").ToDate();
            }
            catch (Exception ex)
            {
                //默认国庆假期
                StartTime = "2021-10-01".ToDate();
                EndTime = "2021-10-06".ToDate();
            }


            // Both bounds are inclusive and compared as full date-times. Inside the range, the
            // next test compares only day-of-month numbers: for a range from the 30th to the 3rd,
            // a current day of 31 fails 31 <= 3 and drops to the Sunday branch.
            if (NowDate >= StartTime && NowDate <= EndTime)
            {
                //国庆假期
                result.Mark = 2;
                //当日
                if (NowDate.Day >= StartTime.Day && NowDate.Day <= EndTime.Day)
                {
                    //订单时间为更前一天
                    if (start.Date < StartTime.Date)
                    {
                        //时间关闭时间
                        DateTime CloseTime = StartTime.Date.AddDays(-1).AddHours(endH);
                        //退单时间 距离关闭时间
                        if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            // Example with endH 22 and DifferMinutes 30: an order at 21:50 on the
                            // day before the holiday start had 10 minutes before that day's close,
                            // so 20 minutes remain and Mark stays 2.
                            result.CountdownMinutes = DifferMinutes - (CloseTime - start).TotalMinutes;
                        }
                    }
                    else
                    {
                        // Orders placed on or after the holiday's first date get the full
                        // allowance, with Mark 2.
                        result.CountdownMinutes = DifferMinutes;
                    }
                }
                else
                {
                    // Reached only when the day-of-month test fails; on any day other than Sunday
                    // nothing more is set, so Mark 2 comes back with CountdownMinutes as
                    // constructed.
                    if ((int)NowDate.DayOfWeek == 0)
                    {
                        //订单时间为周六
                        if (start.Date.DayOfWeek == DayOfWeek.Saturday)
                        {
                            //时间关闭时间
                            DateTime CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                            //退单时间 距离关闭时间
                            if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                            {
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                // A Saturday order is charged only the minutes it had before
                                // Saturday's close at endH; orders placed on other days get the
                                // full allowance.
                                result.CountdownMinutes = DifferMinutes - (CloseTime - start).TotalMinutes;
                            }
                        }
                        else
                        {
                            result.CountdownMinutes = DifferMinutes;
                        }
                    }
                }
            }
            else
            {
                // The hour fraction ignores seconds: 21:59:59 counts as 21 + 59/60, about 21.98.
                // startH is inclusive and endH exclusive here, so at exactly endH the current
                // moment is outside the window.
                if (NowDate.Hour + (NowDate.Minute / 60.0) >= startH
                && NowDate.Hour + (NowDate.Minute / 60.0) < endH)
                {
                    //当前时间处于允许区间
                    if (start.Date < NowDate.Date)
                    {
                        //时间关闭时间
                        DateTime CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                        //退单时间 距离关闭时间
                        if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            // Time the order spent before yesterday's close counts toward the
                            // allowance; an order placed after that close would give a negative
                            // span, which is clamped to 0.
                            double CloseMinutes = (CloseTime - start).TotalMinutes < 0 ? 0 : (CloseTime - start).TotalMinutes;
                            // Counting resumes at startH on the day after the order's date, which
                            // is today only when the order was placed yesterday. Example with
                            // startH 9, endH 22 and DifferMinutes 30: an order at 21:50 yesterday
                            // with now at 09:15 uses 10 + 15 = 25 minutes, giving Mark 0 with 5
                            // minutes left.
                            DateTime CreateTime = start.Date.AddDays(1).AddHours(startH);
                            //加上上面超出的时间
                            double TotalMinutes = CloseMinutes + (NowDate - CreateTime).TotalMinutes;

                            if (TotalMinutes >= DifferMinutes)
                            {
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                result.Mark = 0;
                                result.CountdownMinutes = DifferMinutes - (TotalMinutes);
                            }
                        }
                    }
                    else if (start.Date == NowDate.Date)
                    {
                        //订单时间在开始时间之前
                        if ((start.Hour + (start.Minute / 60.0)) < startH)
                        {
                            // An order placed before the window opens starts counting at today's
                            // startH: with an order at 08:00, startH 9, now at 09:20 and
                            // DifferMinutes 30, 10 minutes are left.
                            DateTime CreateTime = start.Date.AddHours(startH);
                            if ((NowDate - CreateTime).TotalMinutes >= DifferMinutes)
                            {
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                result.Mark = 0;
                                result.CountdownMinutes = DifferMinutes - (NowDate - CreateTime).TotalMinutes;
                            }
                        }
                        else
                        if ((start.Hour + (start.Minute / 60.0)) >= startH && (start.Hour + (start.Minute / 60.0)) <= endH)
                        {
                            //订单时间在允许时间
                            if ((NowDate - start).TotalMinutes >= DifferMinutes)
                            {
                                // Used up once the minutes since the order itself reach
                                // DifferMinutes; this branch takes order times from startH to endH
                                // inclusive, while the current-time test above excludes endH.
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                result.Mark = 0;
                                result.CountdownMinutes = DifferMinutes - (NowDate - start).TotalMinutes;
                            }
                        }
                    }
                }
                else
                {
                    // Outside the window the remainder is measured against the most recent close,
                    // not the current moment, so it does not shrink while the window is shut.
                    result.Mark = 2;
                    //响应时间已超出允许范围（已过关闭时间）
                    DateTime CloseTime = NowDate.Date.AddHours(endH);
                    // Before startH the most recent close was yesterday at endH; after endH it is
                    // today's. For example, with endH 22 and now at 06:00, the close is yesterday
                    // at 22:00.
                    if ((NowDate.Hour + (NowDate.Minute / 60.0)) < startH)
                    {
                        CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                    }
                    // Orders placed after that close have used nothing and keep the whole
                    // DifferMinutes.
                    if ((start - CloseTime).TotalMinutes > 0)
                    {
                        //在关闭时间之后下单
                        result.CountdownMinutes = DifferMinutes;
                    }
                    else
                    {
                        //计算退单 （响应时间与关闭时间距离）
                        if ((CloseTime - start).TotalMinutes > DifferMinutes)
                        {
                            // A span exactly equal to DifferMinutes takes the else branch and also
                            // gives 0, so the two branches agree at the boundary.
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            // Example: endH 22, an order at 21:45, now at 23:00 and DifferMinutes
                            // 30; 15 minutes were used before the close, so 15 remain with Mark 2.
                            result.CountdownMinutes = (DifferMinutes - (CloseTime - start).TotalMinutes);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 退单倒计时验证
        /// </summary>
        /// <param name="start"></param>
        /// <param name="DifferMinutes"></param>
        /// <param name="startH"></param>
        /// <param name="endH"></param>
        /// <param name="OrderMark"></param>
        /// <returns></returns>
        public static RtCountdown CheckAllCountdown(DateTime start, double DifferMinutes, double startH, double endH, int OrderMark)
        {
            // Applies the same rules as the non-holiday part of CheckCountdown, without reading
            // the holiday settings or treating Sunday specially; Mark 0, 1 and 2 carry the same
            // meaning here.
            RtCountdown result = new RtCountdown();
            DateTime NowDate = DateTime.Now;

            if (NowDate.Hour + (NowDate.Minute / 60.0) >= startH
               && NowDate.Hour + (NowDate.Minute / 60.0) < endH)
            {
                //当前时间处于允许区间
                if (start.Date < NowDate.Date)
                {
                    //时间关闭时间
                    DateTime CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                    //退单时间 距离关闭时间
                    if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                    {
                        result.Mark = 1;
                        result.CountdownMinutes = 0;
                    }
                    else
                    {
                        double CloseMinutes = (CloseTime - start).TotalMinutes < 0 ? 0 : (CloseTime - start).TotalMinutes;
                        DateTime CreateTime = start.Date.AddDays(1).AddHours(startH);
                        //加上上面超出的时间
                        double TotalMinutes = CloseMinutes + (NowDate - CreateTime).TotalMinutes;

                        if (TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            result.Mark = 0;
                            result.CountdownMinutes = DifferMinutes - (TotalMinutes);
                        }
                    }
                }
                else if (start.Date == NowDate.Date)
                {
                    //订单时间在开始时间之前
                    if ((start.Hour + (start.Minute / 60.0)) < startH)
                    {
                        DateTime CreateTime = start.Date.AddHours(startH);
                        if ((NowDate - CreateTime).TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            result.Mark = 0;
                            result.CountdownMinutes = DifferMinutes - (NowDate - CreateTime).TotalMinutes;
                        }
                    }
                    else
                    if ((start.Hour + (start.Minute / 60.0)) >= startH && (start.Hour + (start.Minute / 60.0)) <= endH)
                    {
                        //订单时间在允许时间
                        if ((NowDate - start).TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            result.Mark = 0;
                            result.CountdownMinutes = DifferMinutes - (NowDate - start).TotalMinutes;
                        }
                    }
                }
            }
            else
            {
                result.Mark = 2;
                //响应时间已超出允许范围（已过关闭时间）
                DateTime CloseTime = NowDate.Date.AddHours(endH);
                if ((NowDate.Hour + (NowDate.Minute / 60.0)) < startH)
                {
                    CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                }
                if ((start - CloseTime).TotalMinutes > 0)
                {
                    //在关闭时间之后下单
                    result.CountdownMinutes = DifferMinutes;
                }
                else
                {
                    //计算退单 （响应时间与关闭时间距离）
                    if ((CloseTime - start).TotalMinutes > DifferMinutes)
                    {
                        result.CountdownMinutes = 0;
                    }
                    else
                    {
                        result.CountdownMinutes = (DifferMinutes - (CloseTime - start).TotalMinutes);
                    }
                }
            }


            return result;
        }

        /// <summary>
        /// Chooses rules by OrderMark. With 1, a Sunday or a moment inside the configured holiday
        /// range uses the holiday and Saturday-order rules and returns at once; on other days it
        /// falls through to the window rules at the bottom. With 2, the current moment is never
        /// checked against the window, and only the order's date and time decide. Any other value
        /// goes straight to the window rules, which match CheckAllCountdown.
        /// </summary>
        public static RtCountdown CheckCountdown_20210521(DateTime start, double DifferMinutes, double startH, double endH, int OrderMark)
        {
            RtCountdown result = new RtCountdown();
            DateTime NowDate = DateTime.Now;

            DateTime StartTime = new DateTime();
            DateTime EndTime = new DateTime();

            try
            {
                StartTime = Config.GetValue("GQFJStartTime").ToDate();
                EndTime = Config.GetValue("GQFJEndTime").ToDate();
            }
            catch (Exception ex)
            {
                //默认国庆假期
                StartTime = "2021-10-01".ToDate();
                EndTime = "2021-10-06".ToDate();
            }

            if (OrderMark == 1)
            {
                NowDate = DateTime.Now;
                // Unlike CheckCountdown, the holiday test here uses the full date-time range, and
                // the holiday rule takes precedence: a Sunday inside the range uses the holiday
                // rule.
                if ((int)(NowDate.DayOfWeek) == 0 || (NowDate >= StartTime && NowDate <= EndTime))
                {
                    result.Mark = 2;
                    //当日
                    if (NowDate >= StartTime && NowDate <= EndTime)
                    {
                        //订单时间为更前一天
                        if (start.Date < StartTime.Date)
                        {
                            //时间关闭时间
                            DateTime CloseTime = StartTime.Date.AddDays(-1).AddHours(endH);
                            //退单时间 距离关闭时间
                            if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                            {
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                result.CountdownMinutes = DifferMinutes - (CloseTime - start).TotalMinutes;
                            }
                        }
                        else
                        {
                            result.CountdownMinutes = DifferMinutes;
                        }
                    }
                    else
                    {
                        if ((int)NowDate.DayOfWeek == 0)
                        {
                            //订单时间为周六
                            if (start.Date.DayOfWeek == DayOfWeek.Saturday)
                            {
                                //时间关闭时间
                                DateTime CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                                //退单时间 距离关闭时间
                                if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                                {
                                    result.Mark = 1;
                                    result.CountdownMinutes = 0;
                                }
                                else
                                {
                                    result.CountdownMinutes = DifferMinutes - (CloseTime - start).TotalMinutes;
                                }
                            }
                            else
                            {
                                result.CountdownMinutes = DifferMinutes;
                            }
                        }
                    }
                    return result;
                }
            }

            // This is not an else of the block above: an OrderMark of 1 on an ordinary day reaches
            // this test, fails it, and takes the window rules in the else branch.
            if (OrderMark == 2)
            {
                // For OrderMark 2, time keeps counting even outside startH to endH, except that an
                // order from an earlier day still resumes counting at startH of the next day.
                if (start.Date < NowDate.Date)
                {
                    //时间关闭时间
                    DateTime CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                    //退单时间 距离关闭时间
                    if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                    {
                        result.Mark = 1;
                        result.CountdownMinutes = 0;
                    }
                    else
                    {
                        double CloseMinutes = (CloseTime - start).TotalMinutes < 0 ? 0 : (CloseTime - start).TotalMinutes;
                        DateTime CreateTime = start.Date.AddDays(1).AddHours(startH);
                        //加上上面超出的时间
                        double TotalMinutes = CloseMinutes + (NowDate - CreateTime).TotalMinutes;

                        if (TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            result.Mark = 0;
                            result.CountdownMinutes = DifferMinutes - (TotalMinutes);
                        }
                    }
                }
                else if (start.Date == NowDate.Date)
                {
                    //订单时间在开始时间之前
                    if ((start.Hour + (start.Minute / 60.0)) < startH)
                    {
                        DateTime CreateTime = start.Date.AddHours(startH);
                        if ((NowDate - CreateTime).TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            result.Mark = 0;
                            result.CountdownMinutes = DifferMinutes - (NowDate - CreateTime).TotalMinutes;
                        }
                    }
                    else
                    if ((start.Hour + (start.Minute / 60.0)) >= startH)
                    {
                        //订单时间在允许时间
                        if ((NowDate - start).TotalMinutes >= DifferMinutes)
                        {
                            // Any same-day order at or after startH counts from its own time, with
                            // no upper bound at endH, so with endH 22 an order placed at 23:00
                            // still counts from 23:00.
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            result.Mark = 0;
                            result.CountdownMinutes = DifferMinutes - (NowDate - start).TotalMinutes;
                        }
                    }
                }
            }
            else
            {
                if (NowDate.Hour + (NowDate.Minute / 60.0) >= startH
                    && NowDate.Hour + (NowDate.Minute / 60.0) < endH)
                {
                    //当前时间处于允许区间
                    if (start.Date < NowDate.Date)
                    {
                        //时间关闭时间
                        DateTime CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                        //退单时间 距离关闭时间
                        if ((CloseTime - start).TotalMinutes >= DifferMinutes)
                        {
                            result.Mark = 1;
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            double CloseMinutes = (CloseTime - start).TotalMinutes < 0 ? 0 : (CloseTime - start).TotalMinutes;
                            DateTime CreateTime = start.Date.AddDays(1).AddHours(startH);
                            //加上上面超出的时间
                            double TotalMinutes = CloseMinutes + (NowDate - CreateTime).TotalMinutes;

                            if (TotalMinutes >= DifferMinutes)
                            {
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                result.Mark = 0;
                                result.CountdownMinutes = DifferMinutes - (TotalMinutes);
                            }
                        }
                    }
                    else if (start.Date == NowDate.Date)
                    {
                        //订单时间在开始时间之前
                        if ((start.Hour + (start.Minute / 60.0)) < startH)
                        {
                            DateTime CreateTime = start.Date.AddHours(startH);
                            if ((NowDate - CreateTime).TotalMinutes >= DifferMinutes)
                            {
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                result.Mark = 0;
                                result.CountdownMinutes = DifferMinutes - (NowDate - CreateTime).TotalMinutes;
                            }
                        }
                        else
                        if ((start.Hour + (start.Minute / 60.0)) >= startH && (start.Hour + (start.Minute / 60.0)) <= endH)
                        {
                            //订单时间在允许时间
                            if ((NowDate - start).TotalMinutes >= DifferMinutes)
                            {
                                result.Mark = 1;
                                result.CountdownMinutes = 0;
                            }
                            else
                            {
                                result.Mark = 0;
                                result.CountdownMinutes = DifferMinutes - (NowDate - start).TotalMinutes;
                            }
                        }
                    }
                }
                else
                {
                    result.Mark = 2;
                    //响应时间已超出允许范围（已过关闭时间）
                    DateTime CloseTime = NowDate.Date.AddHours(endH);
                    if ((NowDate.Hour + (NowDate.Minute / 60.0)) < startH)
                    {
                        CloseTime = NowDate.Date.AddDays(-1).AddHours(endH);
                    }
                    if ((start - CloseTime).TotalMinutes > 0)
                    {
                        //在关闭时间之后下单
                        result.CountdownMinutes = DifferMinutes;
                    }
                    else
                    {
                        //计算退单 （响应时间与关闭时间距离）
                        if ((CloseTime - start).TotalMinutes > DifferMinutes)
                        {
                            result.CountdownMinutes = 0;
                        }
                        else
                        {
                            result.CountdownMinutes = (DifferMinutes - (CloseTime - start).TotalMinutes);
                        }
                    }
                }
            }

            return result;
        }
        #endregion


        /// <summary>
        /// 下载指定网页图片到本地
        /// </summary>
        /// <param name="WebUrl"></param>
        /// <returns></returns>
        public static string DownWebFile(string WebUrl)
        {
            // Files go under Files\yyyyMMdd in the base directory, with one folder per day created
            // on first use.
            string path = AppDomain.CurrentDomain.BaseDirectory + "\\Files\\" + DateTime.Now.ToString("yyyyMMdd") + "\\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // A fresh GUID names each file, so downloads do not overwrite each other; the .jpg
            // extension is added whatever the content is. The path mixes backslash and slash
            // separators, both of which Windows accepts.
            path += "/" + Guid.NewGuid().ToString() + ".jpg";


            // WebRequest.Create picks the handler from the URL scheme; network failures and HTTP
            // error statuses throw out of GetResponse before the file is created.
            WebRequest request = WebRequest.Create(WebUrl);
            WebResponse response = request.GetResponse();
            Stream readStream = response.GetResponseStream();
            FileStream fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
            byte[] bytes = new byte[512];
            int size = 0;
            // Copies 512 bytes at a time until Read returns 0, writing only the count actually
            // read.
            while ((size = readStream.Read(bytes, 0, bytes.Length)) > 0)
            {
                fs.Write(bytes, 0, size);
            }
            fs.Close();
            fs.Dispose();
            readStream.Close();
            readStream.Dispose();
            response.Close();

            // Returns the full local path of the saved file.
            return path;
        }


        /// <summary>
        /// 获取图片dpi及像素
        /// </summary>
        /// <param name="FileName">图片路径</param>
        /// <param name="JpgSize">图片大小</param>
        /// <param name="Wpx">宽dpi</param>
        /// <param name="Hpx">高dpi</param>
        /// <returns></returns>
        public static int getJpgSize(string FileName, out Size JpgSize, out float Wpx, out float Hpx)
        {
            // Reads JPEG markers directly to find the frame size and pixel density without
            // decoding the image. The return value is a flag set: 0 means nothing was found, 1 the
            // size from a baseline SOF0 frame, 2 the density from a JFIF APP0 segment, and 3 both.
            // A missing file, or one not starting with FF D8, returns 0 with all outputs zeroed.
            JpgSize = new Size(0, 0);
            Wpx = 0;
            Hpx = 0;
            int success = 0;
            if (File.Exists(FileName) == false) return success;
            FileStream fs = File.OpenRead(FileName);
            int by, bLast, bType;
            long Pos = 0;
            by = fs.ReadByte(); bLast = fs.ReadByte();
            if (by != 0xFF || bLast != 0xD8) //不是JPG文件
            {
                fs.Close();
                return success;
            }
            while (true)
            {
                by = fs.ReadByte();
                // Reaching the end of the file returns whatever flags have been found so far.
                if (by < 0) { fs.Close(); return success; }
                // Only 0xFF starts a marker, so other bytes are skipped one at a time; repeated
                // 0xFF bytes are fill and are passed over to reach the marker type byte.
                if (by == 0xFF)
                {
                    do bType = fs.ReadByte();
                    while (bType == 0xFF);
                    // Pos starts just after the marker; for markers without a length field it
                    // stays there, so scanning simply continues.
                    Pos = fs.Position;
                    switch (bType)
                    {
                        case 0xC0://帧图像开始(baseline jpeg)
                            // Segment lengths are two big-endian bytes that count themselves; Pos
                            // is computed from them so the scan can jump past the segment body.
                            // fs.Position is read after the first length byte and before the
                            // second.
                            Pos = fs.ReadByte() * 256;
                            Pos = fs.Position + Pos + fs.ReadByte() - 2;
                            fs.ReadByte();//数据精度Data precision
                            // SOF0 stores a precision byte, then height and width as big-endian
                            // 16-bit values: bytes 01 E0 give 1*256 + 224 = 480.
                            JpgSize.Height = fs.ReadByte() * 256;
                            JpgSize.Height += fs.ReadByte();
                            JpgSize.Width = fs.ReadByte() * 256;
                            JpgSize.Width += fs.ReadByte();
                            // The guard lets this flag add only once: 0 becomes 1 and 2 becomes 3,
                            // while a second SOF0 leaves 1 or 3 unchanged.
                            if (success != 1 && success < 3) success += 1;
                            break;
                        case 0xE0: //jpeg/jfif标记的APP0字段
                            Pos = fs.ReadByte() * 256;
                            Pos = fs.Position + Pos + fs.ReadByte() - 2;
                            // Skips the five-byte JFIF identifier and the two-byte version to
                            // reach the density units byte.
                            fs.Seek(5, SeekOrigin.Current);
                            fs.Seek(2, SeekOrigin.Current);
                            int intUnits = fs.ReadByte();
                            Wpx = fs.ReadByte() * 256;
                            Wpx += fs.ReadByte();//获取图像横像素密度
                            // Units value 2 means dots per centimetre, so multiplying by 2.54
                            // gives dots per inch: 118 per cm becomes about 299.7. Other unit
                            // values are returned as stored.
                            if (intUnits == 2) Wpx = (float)(Wpx * 2.54);//转换为英寸
                            Hpx = fs.ReadByte() * 256;
                            Hpx += fs.ReadByte();//获取图像纵像素密度
                            if (intUnits == 2) Hpx = (float)(Hpx * 2.54);//转换为英寸
                            // Adds 2 only once: 0 becomes 2 and 1 becomes 3.
                            if (success != 2 && success < 3) success += 2;
                            break;
                        // Byte-stuffed 00 and TEM (01) carry no length, so nothing more is read
                        // for them.
                        case 0x00:
                        case 0x01:
                            break;
                        // The restart markers RST0 to RST7 carry no length either.
                        case 0xD0:
                        case 0xD1:
                        case 0xD2:
                        case 0xD3:
                        case 0xD4:
                        case 0xD5:
                        case 0xD6:
                        case 0xD7:
                            //RSTn无参数
                            break;
                        // Every other marker is skipped by its length field, including SOS (DA).
                        // Frame markers other than C0, such as progressive C2, also land here, so
                        // only baseline frames report a size.
                        default:
                            Pos = fs.ReadByte() * 256;
                            Pos = fs.Position + Pos + fs.ReadByte() - 2;
                            break;
                    }
                    //到文件尾
                    if (Pos + 1 >= fs.Length) { fs.Close(); return success; }
                    // Jumps past the segment body once the end-of-file check above has passed;
                    // after SOS the rest is compressed scan data, so the loop stops there instead
                    // of scanning it for markers.
                    fs.Position = Pos;
                    if (bType == 0xDA) break; //扫描线开始(表示压缩数据段开始),至文末
                }
            }
            fs.Close();
            return success;
        }


        /// <summary>
        /// 时间转为十六进制时间戳
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string TimeToHex(DateTime time)
        {
            StringBuilder data = new StringBuilder();
            // Uses the same local-time epoch as GetTime and CDtoInt.
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            TimeSpan toNow = time - dtStart;
            // Convert.ToUInt32 rounds to the nearest whole second, with ties to even, instead of
            // truncating; it throws OverflowException for times more than half a second before the
            // epoch or beyond the 32-bit range.
            UInt32 timeStamp = Convert.ToUInt32(toNow.TotalSeconds);
            if (timeStamp < 0)
            {
                return data.ToString();
            }
            // BitConverter yields the bytes in machine order, which is little-endian on x86 and
            // x64; reading them backwards prints the most significant byte first, so 256 seconds
            // gives "00000100". The result is always eight uppercase hex digits.
            byte[] arrTimeStamp = BitConverter.GetBytes(timeStamp);
            for (int i = arrTimeStamp.Length - 1; i >= 0; i--)
            {
                data.Append(arrTimeStamp[i].ToString("X2"));
            }
            return data.ToString();
        }


        /// <summary>
        /// 订单商品 防过号
        /// </summary>
        /// <param name="barcodes">订单商品条码</param>
        /// <param name="CacheName">缓存名称</param>
        public static string AddOrderBarocdeCache(List<string> barcodes, string CacheName)
        {
            // error is filled only on the path that throws, so a normal return is an empty string;
            // a barcode already in the hash surfaces as an InvalidCastException carrying the
            // message.
            string error = "";
            // A null or empty list touches no cache and sets no expiry.
            if (barcodes == null || barcodes.Count <= 0)
            {
                return "";
            }
            foreach (string barcode in barcodes)
            {
                // The hash named CacheName holds one entry per barcode. Hash_Set is false when the
                // barcode was already present, so of two orders setting it at once only one passes;
                // the other throws and reports it as sold. Barcodes earlier in the list that were
                // set before the throw stay in the cache.
                if (!StackRedisCache.Hash_Set<string>(CacheName, barcode, barcode))
                {
                    error += "此商品（" + barcode + "）已售||";
                    throw new InvalidCastException(error);
                }

            }
            // The expiry applies to the whole hash and is reset to ten minutes on every successful
            // call, so barcodes added earlier stay as long as further calls keep arriving.
            StackRedisCache.Hash_SetExpire(CacheName, DateTime.Now.AddMinutes(10));
            return error;
        }


        /// <summary>
        /// 小程序配置密钥Session
        /// </summary>
        /// <returns></returns>
        public static string JsCode2Session()
        {
            // One fixed key holds the token for the app named in the settings; a cached non-empty
            // value is returned without any request.
            string redisKey = "api_redisKey_MiniPrograms_acctoken";
            string accessToken = StackRedisCache.Get<string>(redisKey);
            if (!accessToken.IsEmpty())
            {
                return accessToken;
            }
            string appID = Config.GetValue("zjxcxAppID");

            string appSecret = Config.GetValue("zjxcxAppSecret");
            string url = "https://api.weixin.qq.com/cgi-bin/token?grant_type=client_credential&appid={0}&secret={1}";

            string jsonUrl = string.Format(url, appID, appSecret);
            // GetFunction runs outside the try, so network and HTTP errors reach the caller; bad
            // JSON or a reply without access_token returns an empty string and caches nothing.
            string json = GetFunction(jsonUrl);
            try
            {
                LitJson2.JsonData jsonData = LitJson2.JsonMapper.ToObject(json);

                string result = jsonData["access_token"].ToString();

                // The token is cached for 18 minutes, and callers within that time share it.
                StackRedisCache.Set<string>(redisKey, result, DateTime.Now.AddMinutes(18));

                return result;
            }
            catch (Exception e)
            {
                return "";
            }
        }

        /// <summary>
        /// 小程序配置密钥Session
        /// </summary>
        /// <param name="appid"></param>
        /// <param name="secret"></param>
        /// <returns></returns>
        public static string JsCode2Session(string appid, string secret)
        {
            // The key includes the appid, so tokens for different apps are cached separately; this
            // overload keeps them for 10 minutes instead of 18.
            string redisKey = "api_redisKey_MiniPrograms_acctoken_" + appid;

            string accessToken = StackRedisCache.Get<string>(redisKey);
            if (!accessToken.IsEmpty())
            {
                return accessToken;
            }

            string appID = appid;

            string appSecret = secret;
            string url = "https://api.weixin.qq.com/cgi-bin/token?grant_type=client_credential&appid={0}&secret={1}";

            string jsonUrl = string.Format(url, appID, appSecret);
            string json = GetFunction(jsonUrl);
            try
            {
                LitJson2.JsonData jsonData = LitJson2.JsonMapper.ToObject(json);

                string result = jsonData["access_token"].ToString();

                StackRedisCache.Set<string>(redisKey, result, DateTime.Now.AddMinutes(10));

                return result;
            }
            catch (Exception e)
            {
                return "";
            }
        }

        /// <summary>
        /// 返回页面
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static string GetFunction(string url)
        {
            // A plain GET using HttpWebRequest's default timeout and redirect handling; the body
            // is read as UTF-8, and error statuses throw WebException.
            var tempurl = url;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(tempurl);

            request.Method = "GET";

            request.ContentType = "textml;charset=UTF-8";

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();

            Stream myResponseStream = response.GetResponseStream();

            StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.UTF8);

            string retString = myStreamReader.ReadToEnd();
            myStreamReader.Close();
            myResponseStream.Close();
            return retString;
        }


        /// <summary>
        /// Posts path as the raw body through the 30-second form HttpPost, with the access token in
        /// the query string, and returns the reply decoded as UTF-8 text, or null when that text is
        /// empty or only whitespace.
        /// </summary>
        public static string GetWxaCode(string oauthAccessToken, string path)
        {
            string url = string.Format("https://api.weixin.qq.com/wxa/getwxacode?access_token={0}",
                oauthAccessToken);
            string json = Obmevex.Util.Utils.HttpPost(url, path);
            if (json.Trim() != "")
                return json;
            else
                return null;
        }


        /// <summary>
        /// 计算两经纬度距离
        /// </summary>
        /// <param name="lat1"></param>
        /// <param name="lng1"></param>
        /// <param name="lat2"></param>
        /// <param name="lng2"></param>
        /// <returns></returns>
        public static double GetDistance(double lat1, double lng1, double lat2, double lng2)
        {
            // Haversine formula on a sphere of radius EARTH_RADIUS metres, with inputs in degrees
            // and the result in metres. Example: two points one degree of latitude apart on the
            // same meridian give about 111,319 m.
            double radLat1 = Rad(lat1);
            double radLng1 = Rad(lng1);
            double radLat2 = Rad(lat2);
            double radLng2 = Rad(lng2);
            double a = radLat1 - radLat2;
            double b = radLng1 - radLng2;
            double result = 2 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin(a / 2), 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Pow(Math.Sin(b / 2), 2))) * EARTH_RADIUS;
            return result;
        }
        /// <summary>
        /// The radius in metres used by GetDistance; Distance uses a 6,371,000 m radius instead, so
        /// for the same central angle its result is about 0.11% smaller.
        /// </summary>
        private const double EARTH_RADIUS = 6378137;
        private static double Rad(double d)
        {
            return d * Math.PI / 180.0;
        }


        /// <summary>
        /// 百度坐标系(BD-09)转中国坐标系(GCJ-02)
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static Point Baidu2Mars(Point a)
        {
            // Subtracts the 0.0065 longitude and 0.006 latitude offsets, treats the point as polar
            // coordinates, and removes the small sine and cosine corrections on radius and angle.
            // The result is close to, but not exactly, the inverse of Mars2Baidu.
            Point Point = new Point();
            double x2 = a.longitude - 0.0065;
            double y2 = a.latitude - 0.006;

            var z = Math.Sqrt(x2 * x2 + y2 * y2) - 0.00002 * Math.Sin(y2 * Math.PI * 3000.0 / 180.0);
            var theta = Math.Atan2(y2, x2) - 0.000003 * Math.Cos(x2 * Math.PI * 3000.0 / 180.0);
            Point.longitude = z * Math.Cos(theta);
            Point.latitude = z * Math.Sin(theta);
            return Point;
        }

        /// <summary>
        /// 中国坐标系(GCJ-02)转百度坐标系(BD-09)
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static Point Mars2Baidu(Point a)
        {
            // Applies the corrections in the opposite direction: radius and angle are nudged up,
            // then the 0.0065 and 0.006 offsets are added back.
            Point Point = new Point();
            double x2 = a.longitude;
            double y2 = a.latitude;
            var z = Math.Sqrt(x2 * x2 + y2 * y2) + 0.00002 * Math.Sin(y2 * Math.PI * 3000.0 / 180.0);
            var theta = Math.Atan2(y2, x2) + 0.000003 * Math.Cos(x2 * Math.PI * 3000.0 / 180.0);
            Point.longitude = z * Math.Cos(theta) + 0.0065;
            Point.latitude = z * Math.Sin(theta) + 0.006;
            return Point;
        }

        /**
        * 
        * 将度转化为弧度
        * @param degree
        * @return
        */
        public static double Degree2Radian(double degree)
        {
            // Same conversion as the private Rad.
            double Radian = (degree * Math.PI) / 180.0;
            return Radian;
        }

        /**
         * 求两经纬度距离
         * @param a 第一点
         * @param b 第二点
         * @return 返回的距离，单位 米
         * */
        public static double Distance(Point a, Point b)
        {
            // Both points go through Mars2Baidu before measuring, so the distance is taken between
            // the converted coordinates rather than the ones passed in.
            a = Mars2Baidu(a);
            b = Mars2Baidu(b);

            double radLat1 = Degree2Radian(a.latitude);
            double radLat2 = Degree2Radian(b.latitude);

            double a2 = Degree2Radian((double)a.latitude - b.latitude);//两点纬度之差
            double b2 = Degree2Radian(a.longitude - b.longitude);//两点经度之差
            double R = 6371000;

            // Haversine in its atan2 form: d is the squared half-chord, c the central angle in
            // radians, and R * c the distance in metres.
            double d = Math.Sin(a2 / 2) * Math.Sin(a2 / 2) + Math.Cos(radLat1) * Math.Cos(radLat2) * Math.Sin(b2 / 2) * Math.Sin(b2 / 2);
            double c = 2 * Math.Atan2(Math.Sqrt(d), Math.Sqrt(1 - d));
            // 返回距离，单位 米

            return R * c;
        }







    }
}
