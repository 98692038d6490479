/*
 * Serves a switchboard's circuit breakers for a project: reading them under their switchboard,
 * saving breakers sent as a JSON body, linking breakers to cables by cable tag number, and
 * deleting breakers by ID. Tables are per project, so each query resolves the table name from
 * projId first and then queries it through the shared SqlSugar database. Saves go through the
 * business object, which hands back the breaker's engineering data ID through a ref parameter.
 * Except for GetBreakers, errors come back as Fail results holding the exception message.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using Obmevex.Util;
using System.Web.Http;
using Obmevex.Application.TwoDevelopment.DORVADOR;
using Obmevex.Util.SqlSugar;

namespace Obmevex.Application.Web.AppApi
{
    [HandlerApiLogin(FilterMode.Enforce)]
    [TokenAuthorize]
    public class PDBApiController : WebApiControllerBase
    {
        #region 服务依赖穿件
        private ec_CircuitBreakerBLL ec_CircuitBreakerBLL = new ec_CircuitBreakerBLL();
        private ec_CircuitBreakerService serv = new ec_CircuitBreakerService();
        #endregion

        #region 获取断路器列表
        [HttpGet]
        public IHttpActionResult GetBreakers(string projId, string PDBId)
        {// 根据配电柜ID 查询所属所有断路器

            // Resolves the project-specific panel table, which the query below targets through AS.
            var tableName = ProjectSugar.TableName<ec_PanelEntity>(projId);
            var PDBNormal = SqlSugarHelper.Db.Queryable<ec_PanelEntity>().AS(tableName).First(x => x.EngineerDataID == PDBId);
            if (PDBNormal == null)
            {
                // An unknown switchboard ID yields a success response with null data rather than
                // an error.
                return Success(null);
            }
            // The false flag is passed straight to the business call; its meaning is defined
            // there.
            var Breakers = ec_CircuitBreakerBLL.GetBreakersUnderPDB(projId, PDBId, false);
            PDBNormal.Breakers = Breakers;
            return Success(PDBNormal);
        }
        [HttpPost]
        public IHttpActionResult SaveBreakers(string projId, string PDBId)
        {// 保存
            try
            {
                ec_enginedata_relBLL ec_enginedata_relBLL = new ec_enginedata_relBLL();

                ec_reltypeBLL ec_reltypeBLL = new ec_reltypeBLL();

                string strResult = Request.Content.ReadAsStringAsync().Result;
                // Reads and deserializes the body manually; a body that deserializes to null
                // returns success with null data.
                List<ec_CircuitBreakerEntity> breakers = strResult.ToObject<List<ec_CircuitBreakerEntity>>();
                if (breakers == null)
                {
                    return Success(null);
                }
                foreach (var item in breakers)
                {
                    // Holds the ID in a local so it can be passed by ref; after SaveEntity it
                    // holds the saved breaker's ID, which is written back so the response carries
                    // IDs for newly created breakers.
                    string mainEngID = item.EngineerDataID;
                    if (item.CableIDs != null && item.CableIDs.Count > 0)
                    {
                        // 因为是一对一关系，app端可能传多个cableId，只用第一个
                        item.CableID = item.CableIDs.First();
                    }
                    // The breakers are saved one at a time, so an exception part way through
                    // leaves the earlier ones already saved.
                    ec_CircuitBreakerBLL.SaveEntity(projId,ref mainEngID, item, PDBId);
                    item.EngineerDataID = mainEngID;
                }

                return Success(breakers);
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        #endregion

        [HttpPost]
        public IHttpActionResult SaveCableConn(string projId, [FromBody] IEnumerable<ec_CircuitBreakerEntity> Breakers)
        {
            try
            {
                // A missing body counts as success, with nothing to update.
                if (Breakers == null)
                {
                    return Success("OK");
                }
                //find and update cableIDs
                string tbl_Breaker = ProjectSugar.TableName<ec_CircuitBreakerEntity>(projId);
                string tbl_EngData = ProjectSugar.TableName<ec_enginedataEntity>(projId);

                foreach (var objFromHttp in Breakers)
                {
                    
                    string id = objFromHttp.EngineerDataID;
                    // Only breakers that already exist in the project's table are updated; unknown
                    // IDs are skipped silently.
                    ec_CircuitBreakerEntity dbBreaker = SqlSugarHelper.Db.Queryable<ec_CircuitBreakerEntity>().AS(tbl_Breaker).First(x => x.EngineerDataID == id);
                    if (dbBreaker != null)
                    {
                        // 数据库有该断路器
                        if (!string.IsNullOrEmpty(objFromHttp.CableName))
                        {
                            // Matches the cable by tag number and takes the first hit, so a tag
                            // shared by several records links to whichever the database returns
                            // first.
                            var cable = SqlSugarHelper.Db.Queryable<ec_enginedataEntity>().AS(tbl_EngData).First(x => x.TagNumber == objFromHttp.CableName);
                            if (cable != null)
                            {
                                // Only the cable link changes; the breaker is saved back to its
                                // stored PDBId, not to one sent by the caller.
                                dbBreaker.CableID = cable.EngineDataID;

                                ec_CircuitBreakerBLL.SaveEntity(projId, ref id, dbBreaker, dbBreaker.PDBId);
                            }
                        }


                    }

                }
                return Success("OK");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        #region 删除断路器
        [HttpPost]
        public IHttpActionResult Delete(string projId, string RelTypeId, string PDBId, string BreakerIDs)
        {
            try
            {
                // BreakerIDs is a comma-separated list: "a,b" deletes a and then b. A null value
                // throws, and the exception comes back as a Fail result.
                var idArr = BreakerIDs.Split(',');
                ec_enginedata_relBLL ec_enginedata_relBLL = new ec_enginedata_relBLL();

                foreach (var id in idArr)
                {
                    // Each ID is deleted in turn, so a failure stops the loop and leaves earlier
                    // deletions in place.
                    ec_CircuitBreakerBLL.DeleteEntity(projId, id); //删除数据
                }
                return Success("OK");
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }
        #endregion
    }
}
