/*
 * Reads, filters, saves and deletes the circuit breakers of one distribution cabinet in a
 * project's tables, keyed by EngineerDataID. ec_CircuitBreakerBLL sits on top of
 * ec_CircuitBreakerService. GetList loads the cabinet's breakers in OrderID order and fills the
 * two unmapped fields from the project's engineering data, and GetBreakersUnderPDB filters that
 * list. SaveEntity inserts or updates one row and hands its key back through the ref parameter,
 * and DeleteEntity removes one row by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 配电柜（PDBId 为它的位号主键）下的断路器（项目分表 ec_CircuitBreaker_序号），出线接电缆 CableID
    /// </summary>
    [SugarTable("ec_CircuitBreaker")]
    public class ec_CircuitBreakerEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string EngineerDataID { get; set; }
        public string PDBId { get; set; }
        public string CableID { get; set; }
        public string Name { get; set; }
        public string breakerType { get; set; }
        public string Capacity { get; set; }
        public string RefCBID { get; set; }
        public int? OrderID { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        [SugarColumn(IsIgnore = true)] public List<string> CableIDs { get; set; }
        [SugarColumn(IsIgnore = true)] public string CableName { get; set; }
    }

    public class ec_CircuitBreakerService
    {
        /// <summary>
        /// 配电柜下的断路器，带出电缆位号
        /// </summary>
        public List<ec_CircuitBreakerEntity> GetList(string projId, string PDBId)
        {
            var list = ProjectDb.Query<ec_CircuitBreakerEntity>(projId).Where(x => x.PDBId == PDBId).OrderBy(x => x.OrderID).ToList();
            // Cable ids are collected once and de-duplicated so that every cable comes from a
            // single query. When no breaker has a cable, the query is skipped and an empty list is
            // used.
            var cableIds = list.Select(x => x.CableID).Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();
            var cables = cableIds.Count == 0 ? new List<ec_enginedataEntity>() : ProjectDb.Query<ec_enginedataEntity>(projId).Where(x => cableIds.Contains(x.EngineDataID)).ToList();
            list.ForEach(x =>
            {
                // A cable id that is empty or has no engineering-data row leaves CableName null.
                // For example, CableID "" gives CableName null and CableIDs as an empty list.
                x.CableName = cables.FirstOrDefault(c => c.EngineDataID == x.CableID)?.TagNumber;
                x.CableIDs = string.IsNullOrEmpty(x.CableID) ? new List<string>() : new List<string> { x.CableID };
            });
            return list;
        }
    }

    public class ec_CircuitBreakerBLL
    {
        private readonly ec_CircuitBreakerService service = new ec_CircuitBreakerService();

        /// <summary>
        /// 配电柜下的断路器；onlyWithCable 只取已接电缆的
        /// </summary>
        public List<ec_CircuitBreakerEntity> GetBreakersUnderPDB(string projId, string PDBId, bool onlyWithCable)
        {
            // With onlyWithCable false the predicate is true for every row, so the whole list
            // comes back. With true, breakers whose CableID is null or empty are dropped.
            return service.GetList(projId, PDBId).FindAll(x => !onlyWithCable || !string.IsNullOrEmpty(x.CableID));
        }

        /// <summary>
        /// 保存配电柜 PDBId 下的断路器；id 为空或不存在时新增，id 带回主键
        /// </summary>
        public void SaveEntity(string projId, ref string id, ec_CircuitBreakerEntity entity, string PDBId)
        {
            string key = id;
            // An empty key skips the lookup, and a key that matches no row also gives null here,
            // so both cases take the insert branch.
            var old = string.IsNullOrEmpty(key) ? null : ProjectDb.Query<ec_CircuitBreakerEntity>(projId).First(x => x.EngineerDataID == key);
            entity.PDBId = PDBId;
            if (old == null)
            {
                // A given but unknown key is kept as the new row's key, so the caller can choose
                // the id. Only an empty key gets a fresh GUID.
                entity.EngineerDataID = string.IsNullOrEmpty(key) ? Guid.NewGuid().ToString() : key;
                entity.CreateTime = Time.MySqlTime;
                entity.CreateUserID = LoginUserInfo.Get()?.userId;
                ProjectDb.Insert(projId, entity);
            }
            else
            {
                entity.EngineerDataID = key;
                // Creation fields are copied from the stored row so they keep their stored values
                // whatever the caller sent in the entity.
                entity.CreateTime = old.CreateTime;
                entity.CreateUserID = old.CreateUserID;
                entity.UpdateTime = Time.MySqlTime;
                entity.UpdateUserID = LoginUserInfo.Get()?.userId;
                ProjectDb.Update(projId, entity);
            }
            // Written back in both branches, so after an insert the caller holds the new key.
            id = entity.EngineerDataID;
        }

        public void DeleteEntity(string projId, string id)
        {
            ProjectDb.Delete<ec_CircuitBreakerEntity>(projId, x => x.EngineerDataID == id);
        }
    }
}
