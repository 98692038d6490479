/*
 * Keeps a project's cases and the property values that tags hold per case. GetList filters by
 * keyword on either name and pages through ProjectSugarPage. SaveEntity inserts or updates and
 * hands a new key back through its ref argument. DeleteEntity removes the case's property values
 * before the case itself. SwitchCase moves tags to another case, seeding that case's values from
 * each tag's current case the first time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 工况（项目分表 ec_case_序号）。位号的属性值按工况各存一份（ec_enginedata_property.CaseID）
    /// </summary>
    [SugarTable("ec_case")]
    public class ec_CaseEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string CaseID { get; set; }
        public string CaseName { get; set; }
        public string CaseNameEN { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public string CreateUserName { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }

        /// <summary>
        /// Create stamps a new key and takes the creator from the logged-in user; with no login the
        /// user fields stay null.
        /// </summary>
        public void Create()
        {
            this.CaseID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
            this.CreateUserName = LoginUserInfo.Get()?.realName;
        }
        public void Modify(string keyValue)
        {
            this.CaseID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }

    public interface ec_CaseIBLL
    {
        IEnumerable<ec_CaseEntity> GetList(string queryJson, Pagination pagination = null);
        ec_CaseEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string ProjectId, string keyValue);
        void SaveEntity(string ProjectId, ref string keyValue, ec_CaseEntity entity);
    }

    public class ec_CaseBLL : ec_CaseIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、keyword（名称）
        /// </summary>
        public IEnumerable<ec_CaseEntity> GetList(string queryJson, Pagination pagination = null)
        {
            // A missing ProjectId reads as null, and ProjectSugar maps null to the base table
            // without a project number.
            var queryParam = queryJson.ToJObject();
            string keyword = queryParam["keyword"]?.ToString();
            var query = ProjectDb.Query<ec_CaseEntity>(queryParam["ProjectId"]?.ToString())
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.CaseName.Contains(keyword) || x.CaseNameEN.Contains(keyword));
            // When the client sends no sidx, cases come back in OrderID order.
            return ProjectSugarPage.Page(query, pagination, "OrderID ASC");
        }
        public ec_CaseEntity GetEntity(string keyValue, string ProjectId)
        {
            return ProjectDb.Query<ec_CaseEntity>(ProjectId).First(x => x.CaseID == keyValue);
        }
        /// <summary>
        /// 删除工况及按它存的属性值
        /// </summary>
        public void DeleteEntity(string ProjectId, string keyValue)
        {
            // Property values are removed first, so a failure between the two deletes leaves a
            // case without values rather than values without a case.
            ProjectDb.Delete<ec_enginedata_propertyEntity>(ProjectId, x => x.CaseID == keyValue);
            ProjectDb.Delete<ec_CaseEntity>(ProjectId, x => x.CaseID == keyValue);
        }
        /// <summary>
        /// 保存；新增时 keyValue 带回新主键
        /// </summary>
        public void SaveEntity(string ProjectId, ref string keyValue, ec_CaseEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
                keyValue = entity.CaseID;
            }
            else
            {
                // The stored row supplies the creation fields, which the client does not send
                // back; when keyValue names no stored row, those fields become null.
                var old = GetEntity(keyValue, ProjectId);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                entity.CreateUserName = old?.CreateUserName;
                ProjectDb.Update(ProjectId, entity);
            }
        }

        /// <summary>
        /// 把位号切到工况 NewCaseId：该工况下还没有属性值的位号，抄一份它当前工况的属性值；返回这些位号在新工况下的属性值
        /// </summary>
        public List<ec_enginedata_propertyEntity> SwitchCase(string ProjectId, List<string> EngineDatas, string NewCaseId)
        {
            // A null list is treated as empty.
            var ids = EngineDatas ?? new List<string>();
            var tags = ProjectDb.Query<ec_enginedataEntity>(ProjectId).Where(x => ids.Contains(x.EngineDataID)).ToList();
            var props = ProjectDb.Query<ec_enginedata_propertyEntity>(ProjectId).Where(x => ids.Contains(x.EngineDataID)).ToList();
            var result = new List<ec_enginedata_propertyEntity>();
            foreach (var tag in tags)
            {
                // A null CaseID and an empty one compare equal here, so a tag's case may be stored
                // as either.
                var newProps = props.FindAll(x => x.EngineDataID == tag.EngineDataID && (x.CaseID ?? "") == (NewCaseId ?? ""));
                // Values are copied only when the tag has none in the new case; values it already
                // has there are returned unchanged and never overwritten.
                if (newProps.Count == 0)
                {
                    foreach (var prop in props.FindAll(x => x.EngineDataID == tag.EngineDataID && (x.CaseID ?? "") == (tag.CaseID ?? "")))
                    {
                        // The copy carries only the name, value and unit, placed under NewCaseId.
                        var copy = new ec_enginedata_propertyEntity { EngineDataID = prop.EngineDataID, PropertyName = prop.PropertyName, PropertyValue = prop.PropertyValue, MeasuringUnit = prop.MeasuringUnit, CaseID = NewCaseId };
                        copy.Create();
                        newProps.Add(copy);
                    }
                    ProjectDb.Insert(ProjectId, newProps);
                }
                // The tag's case is changed only after its values are copied, because the copy
                // reads tag.CaseID as the source case. For example, a tag in case A with two
                // values, switched to an empty case B, gets two B copies inserted, then points at
                // B, and both copies are returned.
                tag.CaseID = NewCaseId;
                tag.Modify(tag.EngineDataID);
                ProjectDb.Update(ProjectId, tag);
                result.AddRange(newProps);
            }
            return result;
        }
    }
}
