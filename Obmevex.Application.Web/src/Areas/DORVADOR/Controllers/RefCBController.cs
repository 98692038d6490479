/*
 * Serves the pages and AJAX endpoints for circuit-breaker model records: listing, loading, saving
 * and deleting. The list and saves go through the ec_RefCBService held in serv. The single-record
 * load and the delete query the ec_RefCircuitBreakerEntity table directly through
 * SqlSugarHelper.Db. Saving first compares the submitted name with the stored records, so a name
 * can belong to only one record.
 */
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util;
using Obmevex.Util.Operat;
using Obmevex.Util.SqlSugar;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Obmevex.Application.Web.Areas.DORVADOR.Controllers
{
    public class RefCBController : MvcControllerBase
    {
        /// <summary>
        /// ASP.NET MVC builds a new controller for each request, so each request gets its own
        /// service instance.
        /// </summary>
        ec_RefCBService serv = new ec_RefCBService();
        // GET: DORVADOR/RefCB
        public ActionResult Index()
        {
            return View();
        }

        /// <summary>
        /// 表单页
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        public ActionResult Form()
        {
            return View();
        }

        #region 提交数据

        /// <summary>
        /// 获取分页列表
        /// </summary>
        /// <param name="pagination"></param>
        /// <param name="queryJson"></param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetPageList(string pagination, string queryJson)
        {
            var paginationobj = pagination.ToObject<Pagination>();
            // The client's sort column and direction are overwritten, so pages always come newest
            // CreateTime first.
            paginationobj.sidx = "CreateTime";
            paginationobj.sord = "DESC";
            var data = serv.GetList(queryJson, paginationobj);
            // total, page and records are read after GetList because the same Pagination instance
            // was handed to the service.
            var jsonData = new
            {
                rows = data,
                total = paginationobj.total,
                page = paginationobj.page,
                records = paginationobj.records
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 获取表单数据
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        [HttpGet]
        [AjaxOnly]
        public ActionResult GetFormData(string keyValue)
        {

            var data = SqlSugarHelper.Db.Queryable<ec_RefCircuitBreakerEntity>().First(x => x.ID == keyValue);
            var jsonData = new
            {
                entity = data
            };
            return Success(jsonData);
        }
        /// <summary>
        /// 保存表单（新增、修改）
        /// </summary>
        /// <param name="keyValue"></param>
        /// <param name="strEntity"></param>
        /// <returns></returns>
        [HttpPost]
        [ValidateAntiForgeryToken]
        [AjaxOnly]
        public ActionResult SaveForm(string keyValue, string strEntity)
        {
            ec_RefCircuitBreakerEntity entity = strEntity.ToObject<ec_RefCircuitBreakerEntity>();
            // Loads the records returned for an empty JSON query and keeps only those whose Name
            // equals the submitted one.
            List<ec_RefCircuitBreakerEntity> dblist = serv.GetList("{}").ToList();
            dblist = dblist.FindAll(x => x.Name == entity.Name);
            if (dblist != null && dblist.Count > 0)
            {
                // With a keyValue this is an edit, so the record being edited is dropped from the
                // matches. For example, editing ID A named X passes when only A is named X, but
                // fails if another ID is also named X. A new record (empty keyValue) fails on any
                // match.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    dblist = dblist.FindAll(x => x.ID != keyValue);
                    if (dblist != null && dblist.Count > 0)
                    {
                        return Fail("已有同名的开关型号！");
                    }
                }
                else
                {
                    return Fail("已有同名的开关型号！");
                }
            }
            // keyValue is passed by ref, so SaveEntity can replace it before it is read to pick
            // the operation type given to Success.
            serv.SaveEntity(ref keyValue, entity);
            return Success("保存成功！", moduleName: "厂家开关管理", operationType: string.IsNullOrEmpty(keyValue)?OperationType.Add:OperationType.Update);
        }
        /// <summary>
        /// 删除表单
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        [HttpPost]
        [AjaxOnly]
        public ActionResult DeleteForm(string keyValue)
        {
            // Deletes the row whose primary key equals keyValue.
            SqlSugarHelper.Db.Deleteable<ec_RefCircuitBreakerEntity>().In(keyValue).ExecuteCommand();
            return Success("删除成功！", moduleName: "厂家开关管理", operationType: OperationType.Remove);
        }

        #endregion

    }
}
