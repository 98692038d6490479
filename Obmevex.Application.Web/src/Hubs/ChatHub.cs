/*
 * Tracks which SignalR connections belong to which user and pushes notification summaries to them.
 * OnConnected and OnDisconnected add and remove user-to-connection pairs in a list kept in the
 * cache under "SinglaRConnect", guarded by a static lock. SendMsg and both Send overloads look up
 * the target user's connections in that list. They fetch IM project messages or workflow items,
 * then push the total count plus JSON of at most five items to client handlers through the hub
 * context. sendMessage builds the same summary for the logged-in user but returns it to the caller
 * instead of pushing it.
 */
using Obmevex.Application.IM;
using Obmevex.Application.WorkFlow;
using Obmevex.Cache.Base;
using Obmevex.Cache.Factory;
using Obmevex.Util;
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obmevex.Application.Web.Hubs
{
    /// <summary>
    /// 服 务 名:ChatHub 
    /// </summary>
    public class ChatHub : Hub
    {
        /// <summary>
        /// SignalR builds a new hub instance for each call, so these services and the cache handle
        /// are created anew each time; only connectLock is shared across instances.
        /// </summary>
        NWFProcessIBLL nWFProcessIBLL = new NWFProcessBLL();
        public ICache cache = CacheFactory.CaChe();
        /// <summary>
        /// Static so that every hub instance serializes the read-modify-write of the cached
        /// connection list in OnConnected and OnDisconnected.
        /// </summary>
        private static readonly object connectLock = new object();

        IMMsgIBLL iMMsgIBLL = new IMMsgBLL();

        /// <summary>
        /// 发送通讯消息
        /// </summary>
        /// <param name="userId">接收人</param>
        /// <param name="ProjectId">项目ID</param>
        public void SendMsg(string userId, string ProjectId = "")
        {
            // Null becomes an empty string so GetProjectMsg always receives a non-null project
            // filter.
            if (string.IsNullOrEmpty(ProjectId))
            {
                ProjectId = "";
            }
            // The cached list holds one entry per open connection; when it is absent or empty,
            // nothing is queried or sent.
            List<SinglaRConnect> login = cache.Read<List<SinglaRConnect>>("SinglaRConnect");
            if (login != null && login.Count > 0)
            {
                //每个PC客户端连接标示
                var userSinglaRId = login.Where(o => o.UserId == userId).Select(o => o.ConnectionId).ToList();
                IEnumerable<IMMsgEntity> data = new List<IMMsgEntity>();
                //获取代办任务
                data = iMMsgIBLL.GetProjectMsg(ProjectId, userId);

                int count = 0;
                string json = "";
                // Sorting newest first makes the later Take keep the most recent items; for
                // example, with 8 messages, Count is 8 and Json holds the 5 newest.
                data = data.OrderByDescending(x => x.F_CreateDate).ToList();
                if (data != null && data.Count() > 0)
                {
                    count = data.Count();
                    json = JsonConvert.SerializeObject(data.Take(count > 5 ? 5 : count));
                }


                // Count is the full total, not the number serialized, so clients can show the
                // whole tally while listing at most five; with no data, Count is 0 and Json is
                // empty. The summary goes to the sendMsg handler on each of the recipient's
                // connections.
                ReturnData returnData = new ReturnData
                {
                    Count = count,
                    Json = json
                };




                //推送渠道数量
                GlobalHost.ConnectionManager.GetHubContext<ChatHub>().Clients.Clients(userSinglaRId).sendMsg(returnData);

            }
        }


        /// <summary>
        /// 发送通知
        /// </summary>
        /// <param name="userId">接收人</param>
        /// <param name="ProjectId">项目ID</param>
        public void Send(string userId, string ProjectId = "")
        {
            if (string.IsNullOrEmpty(ProjectId))
            {
                ProjectId = "";
            }
            // Same connection lookup as SendMsg; the recipient is the userId argument, not the
            // caller.
            List<SinglaRConnect> login = cache.Read<List<SinglaRConnect>>("SinglaRConnect");
            if (login != null && login.Count > 0)
            {
                //每个PC客户端连接标示
                var userSinglaRId = login.Where(o => o.UserId == userId).Select(o => o.ConnectionId).ToList();
                IEnumerable<NWFProcessEntity> data = new List<NWFProcessEntity>();


                // Requests one page of up to 1000 rows sorted by F_CreateDate descending, with
                // IsLook passed as "0" and empty time bounds.
                string pagination = "{'rows':1000,'page':1,'sidx':'F_CreateDate DESC','sord':'ASC','records':0,'total':0}";
                string queryJson = "{ 'StartTime':'','EndTime':'','IsLook':'0'}";
                var pagination1 = pagination.ToObject<Pagination>();

                // Only userId is set on this UserInfo, so the list is built for the recipient
                // named by the caller.
                UserInfo userInfo = new UserInfo();
                userInfo.userId = userId;
                //获取代办任务
                data = nWFProcessIBLL.GetMyMessageList(userInfo, pagination1, queryJson, "", ProjectId, false);

                int count = 0;
                string json = "";
                // Re-sorted here newest first so that the five-item cut keeps the latest entries.
                data = data.OrderByDescending(x => x.F_CreateDate).ToList();
                if (data != null && data.Count() > 0)
                {
                    count = data.Count();
                    json = JsonConvert.SerializeObject(data.Take(count > 5 ? 5 : count));
                }
               

                // Pushed through broadcastMessage, a different client handler from the sendMsg
                // used by SendMsg.
                ReturnData returnData = new ReturnData
                {
                    Count = count,
                    Json = json
                };

                //推送渠道数量
                GlobalHost.ConnectionManager.GetHubContext<ChatHub>().Clients.Clients(userSinglaRId).broadcastMessage(returnData);

            }
        }
        /// <summary>
        /// Appends in place through a List&lt;T&gt; cast, so the caller's collection is changed and
        /// returned as the same object; anything other than a List&lt;T&gt; yields null from the
        /// as-cast and Add throws.
        /// </summary>
        public static IEnumerable<T> IEnumerableAdd<T>(IEnumerable<T> collection, T value)
        {
            (collection as List<T>).Add(value);//这样回改变原始值

            return collection;
        }

        /// <summary>
        /// 发送通知测试
        /// </summary>
        public ReturnData sendMessage()
        {
            // Queries the calling user's tasks through GetMyTaskPageList and returns the summary
            // rather than pushing it; the results are not re-sorted, so the five serialized follow
            // the service's order.
            string pagination = "{'rows':1000,'page':1,'sidx':'F_CreateDate DESC','sord':'ASC','records':0,'total':0}";
            string queryJson = "{ 'StartTime':'','EndTime':''}";
            var pagination1 = pagination.ToObject<Pagination>();
            IEnumerable<NWFProcessEntity> data = new List<NWFProcessEntity>();

            UserInfo userInfo = LoginUserInfo.Get();

            //获取代办任务
            data = nWFProcessIBLL.GetMyTaskPageList(userInfo, pagination1, queryJson, "", "");


            int count = 0;
            string json = "";
            if (data != null && data.Count() > 0)
            {

                count = data.Count();
                json = JsonConvert.SerializeObject(data.Take(count > 5 ? 5 : count));


            }

            ReturnData returnData = new ReturnData
            {
                Count = count,
                Json = json
            };

            return returnData;


        }





        //最简单的方式
        public async Task Send()
        {
            
            // Builds the same summary as sendMessage for the logged-in user, then pushes it to
            // every connection registered for that user through the SettingMessages client
            // handler.
            string pagination = "{'rows':1000,'page':1,'sidx':'F_CreateDate DESC','sord':'ASC','records':0,'total':0}";
            string queryJson = "{ 'StartTime':'','EndTime':''}";
            var pagination1 = pagination.ToObject<Pagination>();
            IEnumerable<NWFProcessEntity> data = new List<NWFProcessEntity>();

            UserInfo userInfo = LoginUserInfo.Get();

            //获取代办任务
            data = nWFProcessIBLL.GetMyTaskPageList(userInfo, pagination1, queryJson, "", "");


            int count = 0;
            string json = "";
            if (data != null && data.Count() > 0)
            {

                count = data.Count();
                json = JsonConvert.SerializeObject(data.Take(count > 5 ? 5 : count));


            }

            ReturnData returnData = new ReturnData
            {
                Count = count,
                Json = json
            };









            List<SinglaRConnect> login = cache.Read<List<SinglaRConnect>>("SinglaRConnect");
            if (login != null && login.Count > 0)
            {
                //每个PC客户端连接标示
                var userSinglaRId = login.Where(o => o.UserId == userInfo.userId).Select(o => o.ConnectionId).ToList();

                // Awaiting the hub-context call means this method completes only when the send
                // task does.
                await GlobalHost.ConnectionManager.GetHubContext<ChatHub>().Clients.Clients(userSinglaRId).SettingMessages(returnData);

            }




            
        }
        /// <summary>
        /// 启动连接
        /// </summary>
        /// <returns></returns>
        public override Task OnConnected()
        {

            // The client must pass userId in the connection query string; if it is absent, the
            // entry is stored with a null UserId.
            string userId = Context.Request.QueryString["userId"];


            // Read, add and write happen under one lock, so two simultaneous connects cannot each
            // read the old list and overwrite the other's entry.
            lock (connectLock)
            {
            List<SinglaRConnect> login = cache.Read<List<SinglaRConnect>>("SinglaRConnect");
            if (login == null)
            {
                login = new List<SinglaRConnect>();
            }
            // One user may hold several entries; for example, two browser tabs give two
            // ConnectionIds for the same UserId.
            login.Add(new SinglaRConnect
            {
                UserId = userId,
                ConnectionId = Context.ConnectionId
            });
            cache.Write<List<SinglaRConnect>>("SinglaRConnect", login);
            }

            return base.OnConnected();
        }


        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <param name="stopCalled"></param>
        /// <returns></returns>
        public override Task OnDisconnected(bool stopCalled)
        {


            lock (connectLock)
            {
            List<SinglaRConnect> data = cache.Read<List<SinglaRConnect>>("SinglaRConnect");
            if (data != null && data.Count > 0)
            {
                string ConnectionId = Context.ConnectionId;
                // Matching by ConnectionId removes only this connection's entry, so the user's
                // other connections stay registered.
                var model = data.Where(o => o.ConnectionId == ConnectionId).FirstOrDefault();
                if (model != null)
                {
                    data.Remove(model);
                }
                // The list is written back even when no entry matched.
                cache.Write<List<SinglaRConnect>>("SinglaRConnect", data);
            }
            }



            return base.OnDisconnected(stopCalled);
        }
    }
    /// <summary>
    /// 返回JSon
    /// </summary>
    public class ReturnData
    {
        /// <summary>
        /// Total number of matching items, which can exceed the number of entries in Json.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Serialized array of up to five items, or an empty string when there are none.
        /// </summary>
        public string Json { get; set; }
    }
    /// <summary>
    /// 服 务 名:SinglaRConnect 
    /// </summary> 
    public class SinglaRConnect
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string UserId { get; set; }
        /// <summary>
        /// 客户端连接标识
        /// </summary>
        public string ConnectionId { get; set; }



    }
}
