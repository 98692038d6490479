/*
 * Handles review notifications for drawings and admin approval of drawing check-in records. Add
 * finds a drawing's newest check-in record and saves one notification per recipient pointing to
 * it. GetUserAllNotification reads either received or sent notifications, and ApproveNofity passes
 * decoded ids on to the business layer. The last two actions list pending check-ins grouped by
 * drawing and bulk-approve them by writing straight to the project's table. Every action addresses
 * data through the ProjectId it is given.
 */
namespace Obmevex.Application.Web.AppApi
{
    using Obmevex.Application.TwoDevelopment.DORVADOR;
    using Obmevex.Util;
    using System;
    using System.Linq;
    using System.Net.Http;
    using System.Web;
    using System.Web.Http;
    using System.Web.Http.Description;

    /// <summary>
    /// 通知类接口
    /// </summary>
    [RoutePrefix("api/NotificationApi")]
    [Obmevex.Util.HandlerApiLoginAttribute(FilterMode.Ignore)]
    public class NotificationApiController : WebApiControllerBase
    {
        /// <summary>
        /// 对最新的设计文件申请操作审核通知，可以同时多人
        /// 应能获得指定图纸的最新入库记录，只有入库操作才需要发送通知
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="Users"></param>
        /// <param name="DrawingID"></param>
        /// <returns></returns>
        [HttpGet]
        [Obmevex.Util.HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult Add(string ProjectId, string Users,string DrawingID)
        {
            // Loads every check-in record of the drawing in this project; both ids are inserted
            // into the filter string unescaped.
            var synList = new ec_drawing_synBLL().GetList("{DrawingFileID:\"" + DrawingID + "\",ProjectId:\"" + ProjectId + "\"}");
            // Sorting by CreateTime descending picks the newest record; on equal times, the one
            // that came first in the list wins.
            var newSyn = synList.OrderByDescending(x => x.CreateTime).FirstOrDefault();//最后一次图纸入库记录
            // With no check-in record, nothing is saved, but the response is still "OK".
            if (newSyn != null)//只有入库操作才需要发送通知
            {
                // Recipients may be separated by |, an ASCII comma or a full-width comma, and all
                // of these become commas before splitting, e.g. "a|b，c" gives a, b and c. Empty
                // entries from doubled or trailing separators are kept, so each one also gets a
                // notification.
                foreach (var user in Users.Replace("|",",").Replace("，", ",").Split(','))//可以同时发送给多个同事
                {
                    // The sender is stored as the current login's realName, and CheckFLG starts at
                    // 0 on every new notification.
                    var notification = new ec_notificationEntity { SenderUserID = LoginUserInfo.Get().realName, RetrieveUserID = user, DrawingSynID=newSyn.DrawingSynID, CheckFLG=0 };
                    // Each recipient is saved with its own call.
                    new ec_notificationBLL().SaveEntity("",notification,ProjectId);
                }
            }
            return Success("OK");
        }

        /// <summary>
        /// 获得用户所有收到的通知，或者发出去的通知
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="User">目标用户</param>
        /// <param name="mode">是我收到的通知，还是我发出去的通知</param>
        /// <returns></returns>
        [HttpGet]
        [Obmevex.Util.HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult GetUserAllNotification(string ProjectId, string User,int mode=0)
        {
            // mode 0, the default, returns notifications the user received; any other value
            // returns those the user sent.
            if (mode == 0)
            {
                var notifyList = new ec_notificationBLL().GetUserAllNotification(ProjectId, User);
                return Success(notifyList);
            }
            else
            {
                var notifyList = new ec_notificationBLL().GetUserSendOutNotification(ProjectId, User);
                return Success(notifyList);
            }
        }

        /// <summary>
        /// 审批通知
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="IDs"></param>
        /// <returns></returns>
        [HttpGet]
        [Obmevex.Util.HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult ApproveNofity(string ProjectId, string IDs)
        {
            // IDs are URL-decoded here before Approve receives them.
            IDs = WebHelper.UrlDecode(IDs);
            new ec_notificationBLL().Approve(IDs, ProjectId);
            return Success("OK");
        }

        /// <summary>
        /// 相当于一个批准列表，列出指定项目所有待批准对应图纸的入库操作，并且也列出图纸相关信息。这个列表可以同时批准所有修改。
        /// </summary>
        /// <param name="projectId">项目Id</param>
        /// <returns></returns>
        [HttpGet]
        [Obmevex.Util.HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult GetCheckInLogNeedApprove(string projectId)
        {
            try
            {
                // Backslashes are escaped before quotes. The reverse order would double the
                // backslash added in front of each quote. A null id becomes an empty string, and
                // the IsProcess "1" condition limits the list to records with that flag.
                var queryParamObj = "{\"IsProcess\":\"1\",\"ProjectId\":\"" + (projectId ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
                var entitys = new ec_drawing_synBLL().GetList(queryParamObj);
                // Grouping by DrawingFileID keeps all check-ins of one drawing together.
                return Success(entitys.GroupBy(x => x.DrawingFileID).ToList());
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        /// <summary>
        /// 按入库记录的ID批量批准列表（以英文逗号拼接在一起）
        /// </summary>
        /// <param name="ProjectId"></param>
        /// <param name="userId">当前操作人</param>
        /// <param name="IDs"></param>
        /// <returns></returns>
        [HttpGet]
        [Obmevex.Util.HandlerApiLogin(FilterMode.Enforce)]
        public IHttpActionResult ApproveCheckInLog(string ProjectId, string userId, string IDs)
        {
            // The table name is resolved per project because the update below goes to the database
            // directly, not through the business layer.
            var tableName = Obmevex.Application.TwoDevelopment.DORVADOR.ProjectSugar.TableName<ec_drawing_synEntity>(ProjectId);
            // Sets ApproveByAdmin to 1 and UpdateUserID to userId on every record whose
            // DrawingSynID is in the comma-separated IDs, e.g. "a,b" updates records a and b. The
            // affected row count is ignored.
            Obmevex.Util.SqlSugar.SqlSugarHelper.Db.Updateable<ec_drawing_synEntity>().AS(tableName).SetColumns(it => it.ApproveByAdmin == 1).SetColumns(it => it.UpdateUserID == userId).Where(it => IDs.Split(',').Contains(it.DrawingSynID)).ExecuteCommand();
            return Success("OK");
        }
    }
}
