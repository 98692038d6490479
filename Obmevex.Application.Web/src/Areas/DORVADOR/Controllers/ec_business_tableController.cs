/*
 * Serves the business-table management pages and their AJAX endpoints. Three GET actions only
 * return views, the read actions pass the query JSON to the business-layer field and wrap its
 * result for a grid or form, and the POST actions delete a record or save one after checking that
 * neither its name nor its code is already in use.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.Operat;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    /// <summary>
    /// 描 述：业务表管理
    /// </summary>
    public class ec_business_tableController : MvcControllerBase
    {
        /// <summary>
        /// One business-layer instance per controller; every data action goes through it.
        /// </summary>
        private ec_business_tableIBLL ec_business_tableIBLL = new ec_business_tableBLL();

        #region 视图功能

        [HttpGet]
        public ActionResult Index()
        {
            return View();
        }
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }
        [HttpGet]
        public ActionResult SelectIndex()
        {
            return View();
        }
        #endregion

        #region 获取数据
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetList(string queryJson)
        {
            var data = ec_business_tableIBLL.GetList(queryJson);
            return Success(data);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            Pagination paginationobj = pagination.ToObject<Pagination>();
            // The sort column and direction are overwritten here, so any sort sent by the client
            // is ignored and pages are always ordered by BusinessTableCode ascending.
            paginationobj.sidx = "BusinessTableCode";
            paginationobj.sord = "ASC";
            var data = ec_business_tableIBLL.GetList(queryJson, paginationobj);
            // total, page and records are read from paginationobj after the GetList call, so the
            // grid gets whatever counts that call left in the object.
            var jsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(jsonData);
        }
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue)
        {
            var data = ec_business_tableIBLL.GetEntity(keyValue);
            var jsonData = new
            {
                data = data,
                error = (object)null,
                state = "success",
                size = 0
            };
            return Success(jsonData);
        }
        #endregion

        #region 提交数据

        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue)
        {
            ec_business_tableIBLL.DeleteEntity(keyValue);
            return Success("删除成功！", "业务表管理", OperationType.Delete);
        }
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity)
        {
            ec_business_tableEntity entity = strEntity.ToObject<ec_business_tableEntity>();
            // Passing "{}" loads every record, and the duplicate check below runs in memory on
            // that full list.
            List<ec_business_tableEntity> list = ec_business_tableIBLL.GetList("{}").ToList();
            //名称重复校验，并且过滤修改的当前记录
            list = list.FindAll(x => x.BusinessTableName == entity.BusinessTableName || x.BusinessTableCode == entity.BusinessTableCode);

            // A record counts as a clash if it matches on name or on code. Editing record A
            // without changing its name leaves only A in the list; its ID equals keyValue, so it
            // is filtered out and the save goes ahead. Adding a record whose code equals B's
            // fails, because keyValue is empty.
            if (list != null && list.Count > 0)
            {
                if (!string.IsNullOrEmpty(keyValue))
                {
                    list = list.FindAll(x => x.BusinessTableID != keyValue);
                    if (list != null && list.Count > 0)
                    {
                        return Fail("业务表名称或业务表编号重复！");
                    }
                }
                else
                {
                    return Fail("业务表名称或业务表编号重复！");
                }
            }
            // An empty keyValue means a new record, and the logged operation type follows the same
            // test.
            ec_business_tableIBLL.SaveEntity(keyValue, entity);
            return Success("保存成功！", "业务表管理", string.IsNullOrEmpty(keyValue) ? OperationType.Add : OperationType.Edit);
        }
        #endregion
    }
}
