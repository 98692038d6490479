/*
 * Lists unread wire-group notices for the department of the logged-in user and marks notices as
 * read. GetList reads all users, then resolves the current user's company. It maps that company to
 * Department.PD or Department.PE, then loads that department's unchecked notices from the
 * project's notice table. Each notice is then filled in with details from its wire group in the
 * project's group table, and with creator and updater names from the user list loaded earlier.
 * Read and Reads both pass notice ids to ec_Wire_GroupBLL.ReadNotification.
 */
using Obmevex.Application.Organization;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.SqlSugar;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using static Obmevex.Application.TwoDevelopment.DORVADOR.IO_WorkFlowService;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class ec_WireGroupNoticeController : MvcControllerBase
    {
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }

        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetList(string queryJson)
        {
            JObject jObject = queryJson.ToJObject();
            string ProjectId = jObject["ProjectId"]?.ToString();
            string TableName = ProjectSugar.TableName<ec_wire_group_noticeEntity>(ProjectId);
            string TableName2 = ProjectSugar.TableName<ec_Wire_GroupEntity>(ProjectId);
            // All users are loaded once, so the current user and each notice's creator and updater
            // are found in memory rather than by separate queries.
            List<UserEntity> userEntities  = SqlSugarHelper.Db.Queryable<UserEntity>().ToList();
            // Single throws unless exactly one user has the logged-in user id.
            UserEntity _User = userEntities.Single(x => x.F_UserId == LoginUserInfo.Get().userId);
            CompanyEntity company = SqlSugarHelper.Db.Queryable<CompanyEntity>().First(x => x.F_CompanyId == _User.F_CompanyId);
            Department _Department;
            string FullName = "";
            // A company whose full name contains 轮机 maps to Department.PD. Any other company, or
            // no matching company, maps to Department.PE.
            if (company != null)
            {
                FullName = company.F_FullName;
                if (FullName.Contains("轮机"))
                {
                    _Department = Department.PD;
                }
                else
                {
                    _Department = Department.PE;
                }
            }
            else
            {
                _Department = Department.PE;
            }
            // Keeps notices that have a wire group id, have CheckFLG false and belong to the
            // chosen department, newest first.
            List<ec_wire_group_noticeEntity> list = SqlSugarHelper.Db.Queryable<ec_wire_group_noticeEntity>().AS(TableName)
                .Where(x => !String.IsNullOrEmpty(x.WireGroupID) && !x.CheckFLG)
                .OrderByDescending(x => x.CreateTime).Where(x => x.CompanyID == _Department).ToList();
            foreach (var noticeEntity in list)
            {
                // One query per notice looks up its wire group by id in the project's group table.
                ec_Wire_GroupEntity entity = SqlSugarHelper.Db.Queryable<ec_Wire_GroupEntity>().AS(TableName2).First(x => x.Wire_Group_ID == noticeEntity.WireGroupID);
                UserEntity createuser = userEntities.FirstOrDefault(x => x.F_UserId == noticeEntity?.CreateUserID);
                UserEntity updateuser = userEntities.FirstOrDefault(x => x.F_UserId == noticeEntity?.UpdateUserID);
                if (entity != null)
                {
                    
                    noticeEntity.Group_Name = entity.Group_Name;
                    noticeEntity.Group_Desc = entity.Group_Desc;
                    noticeEntity.Group_Desc_EN = entity.Group_Desc_EN;
                    noticeEntity.IO_Type = entity.IO_Type;
                    noticeEntity.CreateUserName = createuser?.F_RealName;
                    noticeEntity.UpdateUserName = updateuser?.F_RealName;
                    // ActionID is copied into its string form in Action.
                    noticeEntity.Action = noticeEntity.ActionID.ToString();
                }
                else
                {
                    // Marks the notice as having no matching group, so the filter below can drop
                    // it.
                    noticeEntity.WireGroupID = "-1";
                }
                

            }
            // A notice stays if it has a group name or a group id other than -1. A notice whose
            // group was not found has -1, and it is dropped unless it already carried a group
            // name.
            return Success(list.Where(x => !String.IsNullOrEmpty(x.Group_Name) || x.WireGroupID !="-1").ToList());
        }

        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult Read(string ProjectId,string keyValue)
        {
            // The business object is created per request here, since this controller keeps no
            // field for it.
            ec_Wire_GroupBLL entity = new ec_Wire_GroupBLL();
            List<string> strings = new List<string>();
            // The single key is wrapped in a list because ReadNotification takes a list of notice
            // ids.
            strings.Add(keyValue);
            List<ec_wire_group_noticeEntity> list = entity.ReadNotification(ProjectId, strings);
            // The response is a fixed OK whatever ReadNotification returned.
            return Success("OK");
        }

        [HttpPost]
        [AjaxOnly(false)]
        public ActionResult Reads(string ProjectId, List<string> NoticeIds)
        {
            ec_Wire_GroupBLL entity = new ec_Wire_GroupBLL();
            // NoticeIds is bound from the request as a list and passed as it is. The response is
            // the fixed message 全部已阅！.
            List<ec_wire_group_noticeEntity> list = entity.ReadNotification(ProjectId, NoticeIds);
            return Success("全部已阅！");
        }

    }
}
