using Obmevex.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    public interface ec_Wire_Group_TemplateIBLL
    {
        IEnumerable<ec_Wire_Group_TemplateEntity> GetList(string queryJson, Pagination pagination);
        ec_Wire_Group_TemplateEntity GetEntity(string keyValue, string ProjectId);
        void DeleteEntity(string keyValue, string ProjectId);
        void SaveEntity(string keyValue, ec_Wire_Group_TemplateEntity entity, string ProjectId);
        void InitProjectWireGroupTemplate(string WireGroupTemplateID, string projId);
    }

    /// <summary>Signal templates; an empty ProjectId means the general templates (the base tables).</summary>
    public class ec_Wire_Group_TemplateBLL : ec_Wire_Group_TemplateIBLL
    {
        /// <summary>Query keys: ProjectId ("" for the general templates), keyword (in the name).</summary>
        public IEnumerable<ec_Wire_Group_TemplateEntity> GetList(string queryJson, Pagination pagination)
        {
            var args = ProjTable.Args(queryJson);
            string keyword = args.Str("keyword");
            return ProjectSugarPage.Page(ProjectDb.Query<ec_Wire_Group_TemplateEntity>(args.Str("ProjectId"))
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.TemplateName.Contains(keyword)), pagination, "OrderID ASC");
        }

        public ec_Wire_Group_TemplateEntity GetEntity(string keyValue, string ProjectId)
            => ProjTable.Get<ec_Wire_Group_TemplateEntity>(ProjectId, x => x.WireGroupTemplateID == keyValue);

        /// <summary>Deletes the template; its signals stay.</summary>
        public void DeleteEntity(string keyValue, string ProjectId)
            => ProjectDb.Delete<ec_Wire_Group_TemplateEntity>(ProjectId, x => x.WireGroupTemplateID == keyValue);

        public void SaveEntity(string keyValue, ec_Wire_Group_TemplateEntity entity, string ProjectId)
            => ProjTable.Save(ProjectId, keyValue, entity, entity.Create, entity.Modify, x => x.WireGroupTemplateID == keyValue);

        /// <summary>
        /// Copies a general template into the project: the template, and as new signals (status New) those of
        /// its general signals whose names the project does not have yet, keeping how they link to each other.
        /// </summary>
        public void InitProjectWireGroupTemplate(string WireGroupTemplateID, string projId)
        {
            var template = GetEntity(WireGroupTemplateID, "") ?? throw new Exception("信号模板不存在！");
            if (GetEntity(WireGroupTemplateID, projId) == null) ProjectDb.Insert(projId, template);
            var names = ProjectDb.Query<ec_Wire_GroupEntity>(projId).Where(x => x.DeleteFlg == false).Select(x => x.Group_Name).ToList();
            var signals = ProjectDb.Query<ec_Wire_GroupEntity>("").Where(x => x.WireGroupTemplateID == WireGroupTemplateID && x.DeleteFlg == false).ToList()
                .Where(x => !names.Contains(x.Group_Name)).ToList();
            var newIds = signals.ToDictionary(x => x.Wire_Group_ID, x => Guid.NewGuid().ToString());
            foreach (var signal in signals)
            {
                string oldId = signal.Wire_Group_ID;
                signal.Create();
                signal.Wire_Group_ID = newIds[oldId];
                signal.LinkedID = signal.LinkedID != null && newIds.TryGetValue(signal.LinkedID, out var linked) ? linked : signal.LinkedID;
                signal.Status = WireGroupStatusEnum.New;
                signal.PanelID = signal.StripID = signal.ChannelID = "";
            }
            ProjectDb.Insert(projId, signals);
        }
    }
}
