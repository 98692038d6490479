/*
 * Serves the post management pages and the AJAX data behind them. The view actions only render
 * pages, while the data actions read through the PostBLL instance held in a field and reply
 * through Success or SuccessString. The three tree actions build their nodes the same way: each
 * post becomes a collapsed, unchecked TreeModel keyed by F_PostId and linked to its parent by
 * F_ParentId, and the list then goes through ToTree. Saving pads a single-digit numeric code to
 * two digits before the entity reaches the business layer, and deleting goes through
 * VirtualDelete.
 */
using Obmevex.Application.Organization;
using Obmevex.Application.Base.AuthorizeModule;
using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.LR_OrganizationModule.Controllers
{
    /// <summary>
    /// 描 述：部门
    /// </summary>
    public class PostController : MvcControllerBase
    {
        #region  属性 
        /// <summary>
        /// Every data action below goes through this service, which is created anew with each
        /// controller instance.
        /// </summary>
        private PostIBLL postIBLL = new PostBLL();
        private UserRelationIBLL userRelationIBLL = new UserRelationBLL();
        private UserIBLL userIBLL = new UserBLL();
        private CompanyIBLL companyIBLL = new CompanyBLL();
        #endregion

        #region 获取视图 
        /// <summary>
        /// 列表页面
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        /// <summary>
        /// 表单页面
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }
        /// <summary>
        /// 表单页面
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult SelectForm()
        {
            return View();
        }
        
        /// <summary>
        /// 平台管理页面
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult PlatIndex()
        {
            return View();
        }
        /// <summary>
        /// 部门表单页面(平台)
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult PostForm()
        {
            return View();
        }
        #endregion

        #region 获取数据

        /// <summary>
        /// 获取页面列表
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件，json对象序列化字符串</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            // The paging settings arrive as a JSON string and are deserialized here, while
            // queryJson is passed on to the business layer as raw text for it to interpret.
            Pagination paginationobj = pagination.ToObject<Pagination>();
            var data = postIBLL.GetPostList(paginationobj, queryJson);
            return Success(data);
        }
        /// <summary>
        /// 获取表单数据
        /// </summary>
        /// <param name="keyValue">参数主键值</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetFormData(string keyValue)
        {
            var data = postIBLL.GetEntity(keyValue);
            // Wrapping the entity in an anonymous object puts it under a "data" property in the
            // response instead of at the top level.
            var jsonData = new
            {
                data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 获取机构树
        /// </summary>
        /// <param name="ProjectId">项目ID</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetOrganizationTree(string ProjectId)
        {
            // Nodes here come from the posts of the given ProjectId; apart from this source, the
            // mapping matches GetSelectTree and GetCompanyTree.
            var list = postIBLL.GetOrganizationTree(ProjectId);
            var treeList = new List<TreeModel>();
            foreach (PostEntity item in list)
            {
                TreeModel treeModel = new TreeModel();
                treeModel.id = item.F_PostId;
                treeModel.text = item.F_Name;
                // id and value both carry the post key, and the checkbox is hidden, unchecked and
                // collapsed for every node.
                treeModel.value = item.F_PostId;
                treeModel.showcheck = false;
                treeModel.checkstate = 0;
                treeModel.isexpand = false;
                treeModel.parentId = item.F_ParentId;
                treeList.Add(treeModel);
            }

            // ToTree receives the flat list with parent links already set, so the client gets its
            // output rather than the flat list.
            return Success(treeList.ToTree(""));
            
        }

        /// <summary>
        /// 获取部门树
        /// </summary>
        /// <param name="companyId">公司id</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetSelectTree(string companyId)
        {
            // A null or empty companyId returns an empty tree at once and never calls the business
            // layer.
            if (string.IsNullOrEmpty(companyId))
            {
                return Success(new List<TreeModel>());
            }
            var list = postIBLL.GetTree(companyId);
            var treeList = new List<TreeModel>();
            foreach (PostEntity item in list)
            {
                TreeModel treeModel = new TreeModel();
                treeModel.id = item.F_PostId;
                treeModel.text = item.F_Name;
                treeModel.value = item.F_PostId;
                treeModel.showcheck = false;
                treeModel.checkstate = 0;
                treeModel.isexpand = false;
                treeModel.parentId = item.F_ParentId;
                treeList.Add(treeModel);
            }

            return Success(treeList.ToTree(""));
        }

        /// <summary>
        /// 获取公司部门树
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetCompanyTree()
        {
            // This source takes no argument, unlike the other two tree actions, and the list is
            // mapped to nodes the same way.
            var list = postIBLL.GetCompanyTree();
            var treeList = new List<TreeModel>();
            foreach (PostEntity item in list)
            {
                TreeModel treeModel = new TreeModel();
                treeModel.id = item.F_PostId;
                treeModel.text = item.F_Name;
                treeModel.value = item.F_PostId;
                treeModel.showcheck = false;
                treeModel.checkstate = 0;
                treeModel.isexpand = false;
                treeModel.parentId = item.F_ParentId;
                treeList.Add(treeModel);
            }

            return Success(treeList.ToTree(""));
        }
        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="keyValue">参数主键值</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetEntityName(string keyValue)
        {
            // The key "0" gets an empty name straight away, with no lookup.
            if (keyValue == "0")
            {
                return SuccessString("");
            }
            var data = postIBLL.GetEntity(keyValue);
            return SuccessString(data.F_Name);
        }
        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="keyValue">参数主键值</param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly(false)]
        public ActionResult GetEntity(string keyValue)
        {
            // The entity is returned as it is, without the "data" wrapper that GetFormData adds.
            var data = postIBLL.GetEntity(keyValue);
            return Success(data);
        }

        #endregion

        #region 参数提交

        /// <summary>
        /// 保存参数表单（新增、修改）
        /// </summary>
        /// <param name="keyValue">参数主键值</param>
        /// <param name="entity">参数实体对象</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult SaveForm(string keyValue, PostEntity entity)
        {
            int num = 0;
            // If F_EnCode is null or not an integer, TryParse fails and num stays 0, so no padding
            // happens.
            int.TryParse(entity.F_EnCode, out num);
            // Only values 1 to 9 are padded: "5" becomes "05", while "10", "0" and non-numeric
            // codes are left alone. A string such as "005" parses to 5 but is already longer than
            // two characters, so PadLeft leaves it unchanged.
            if (num > 0 && num < 10)
            {
                entity.F_EnCode = entity.F_EnCode.PadLeft(2, '0');
            }
            // keyValue is forwarded unchanged with the entity, and the business layer receives
            // both for the add-or-modify save.
            postIBLL.SaveEntity(keyValue, entity);
            return Success("保存成功！");
        }

        /// <summary>
        /// 删除表单
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly(false)]
        public ActionResult DeletePostForm(string keyValue)
        {
            // The fixed success message is returned once VirtualDelete comes back without
            // throwing; like SaveForm, this POST requires a valid anti-forgery token.
            postIBLL.VirtualDelete(keyValue);
            return Success("删除成功！");
        }

        #endregion
    }
}
