/*
 * Stores one unread message for a fresh receiver id directly in the database. It then connects a
 * receiving and a sending SignalR client, each naming its user in the query string, and has the
 * sender call SendMsg and then Send. Handlers on the receiver complete TaskCompletionSources, and
 * the test waits up to 30 seconds on each before checking the payload counts. The finally block
 * stops both connections and deletes the receiver's message rows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using MySqlConnector;
using Newtonsoft.Json.Linq;
using Xunit;

namespace ProgramB.Tests
{
    /// <summary>Program B's SignalR ChatHub (/signalr): two clients, one sends, the other receives.</summary>
    [Collection("ProgramB")]
    public class ChatHubTests
    {
        private readonly ProgramBFixture fx;
        public ChatHubTests(ProgramBFixture fx) { this.fx = fx; }

        private static void Sql(string sql, string userId)
        {
            using (var db = new MySqlConnection("Server=127.0.0.1;Database=obmevex_web;Uid=obmevex;Pwd=obmevex"))
            {
                db.Open();
                new MySqlCommand(sql, db) { Parameters = { new MySqlParameter("@u", userId) } }.ExecuteNonQuery();
            }
        }

        [Fact]
        public void SendMsg_and_Send_reach_the_connection_of_the_user_named()
        {
            // A fresh id, so the unread count covers only the row inserted below.
            string userId = "hubtest-" + Guid.NewGuid().ToString("N");
            Sql("INSERT INTO lr_im_msg (F_MsgId, F_SendUserId, F_RecvUserId, F_Content, F_IsRead, F_CreateDate) VALUES (UUID(), 'hubtest', @u, 'hello over SignalR', 0, NOW())", userId);
            // The dictionary becomes the connection's query string, which carries the user id the
            // hub routes by.
            var receiver = new HubConnection(fx.BaseUrl.ToString(), new Dictionary<string, string> { { "userId", userId } });
            var sender = new HubConnection(fx.BaseUrl.ToString(), new Dictionary<string, string> { { "userId", "hubtest" } });
            var msg = new TaskCompletionSource<JObject>();
            var notice = new TaskCompletionSource<JObject>();
            // Handlers go on the proxy before Start, because the SignalR client registers hubs
            // when it connects.
            IHubProxy inbox = receiver.CreateHubProxy("ChatHub");
            // TrySetResult keeps a second delivery from throwing on an already completed task.
            inbox.On<JObject>("sendMsg", d => msg.TrySetResult(d));
            inbox.On<JObject>("broadcastMessage", d => notice.TrySetResult(d));
            IHubProxy hub = sender.CreateHubProxy("ChatHub");
            try
            {
                receiver.Start().Wait();
                sender.Start().Wait();
                hub.Invoke("SendMsg", userId, "").Wait();
                Assert.True(msg.Task.Wait(TimeSpan.FromSeconds(30)), "the receiver got no sendMsg");
                // Count 1 is the single unread row inserted above.
                Assert.Equal(1, (int)msg.Task.Result["Count"]);
                Assert.Contains("hello over SignalR", (string)msg.Task.Result["Json"]);
                hub.Invoke("Send", userId, "").Wait();
                Assert.True(notice.Task.Wait(TimeSpan.FromSeconds(30)), "the receiver got no broadcastMessage");
                // The broadcast payload is expected to carry Count 0, unlike the 1 in sendMsg.
                Assert.Equal(0, (int)notice.Task.Result["Count"]);
            }
            finally
            {
                // Stopped in finally, so a failed assertion still closes both connections before
                // the rows are deleted.
                receiver.Stop();
                sender.Stop();
                Sql("DELETE FROM lr_im_msg WHERE F_RecvUserId = @u", userId);
            }
        }
    }
}
