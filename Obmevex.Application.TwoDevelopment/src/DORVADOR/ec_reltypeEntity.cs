/*
 * Relation types join two object types, ObjectTypeID1 and ObjectTypeID2, and are stored per
 * project through ProjectDb. The entity carries the names of both types as non-stored fields.
 * GetList fills these by loading the project's object types once and matching ids in memory.
 * GetTreeData reuses GetList with only the project id and lays every relation type out as a flat,
 * root-level tree. On update, saving keeps the stored creation stamps; deleting removes only the
 * relation-type row.
 */
using System;
using Obmevex.Util;
using SqlSugar;

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    /// <summary>
    /// 关系类型（项目分表 ec_reltype_序号）：两端对象类型之间的关系
    /// </summary>
    [SugarTable("ec_reltype")]
    public class ec_reltypeEntity
    {
        [SugarColumn(IsPrimaryKey = true)]
        public string RelTypeID { get; set; }
        public string RelTypeName { get; set; }
        /// <summary>关系类别（"0" 为连接）</summary>
        public string RelType { get; set; }
        /// <summary>
        /// Ids of the two end types; their names are looked up into ObjectTypeName1 and
        /// ObjectTypeName2.
        /// </summary>
        public string ObjectTypeID1 { get; set; }
        public string ObjectTypeID2 { get; set; }
        public int? OrderID { get; set; }
        public string Remark { get; set; }
        public DateTime? CreateTime { get; set; }
        public string CreateUserID { get; set; }
        public DateTime? UpdateTime { get; set; }
        public string UpdateUserID { get; set; }
        /// <summary>
        /// These are not columns: GetList fills them from the object type table, and they stay null
        /// when the id matches no type.
        /// </summary>
        [SugarColumn(IsIgnore = true)]
        public string ObjectTypeName1 { get; set; }
        [SugarColumn(IsIgnore = true)]
        public string ObjectTypeName2 { get; set; }

        /// <summary>
        /// Sets a new GUID key and the creation stamps; Modify below keeps the given key and stamps
        /// the update instead.
        /// </summary>
        public void Create()
        {
            this.RelTypeID = Guid.NewGuid().ToString();
            this.CreateTime = Time.MySqlTime;
            this.CreateUserID = LoginUserInfo.Get()?.userId;
        }
        public void Modify(string keyValue)
        {
            this.RelTypeID = keyValue;
            this.UpdateTime = Time.MySqlTime;
            this.UpdateUserID = LoginUserInfo.Get()?.userId;
        }
    }
}

namespace Obmevex.Application.TwoDevelopment.DORVADOR
{
    using System.Collections.Generic;
    using System.Linq;

    public interface ec_reltypeIBLL
    {
        List<ec_reltypeEntity> GetList(string queryJson, Pagination pagination = null);
        ec_reltypeEntity GetEntity(string ProjectId, string keyValue);
        List<TreeModel> GetTreeData(string ProjectId, bool isShowCheck);
        void SaveEntity(string ProjectId, string keyValue, ec_reltypeEntity entity);
        void DeleteEntity(string ProjectId, string keyValue);
    }

    public class ec_reltypeBLL : ec_reltypeIBLL
    {
        /// <summary>
        /// queryJson：ProjectId、RelTypeName、RelType、keyword
        /// </summary>
        public List<ec_reltypeEntity> GetList(string queryJson, Pagination pagination = null)
        {
            var queryParam = queryJson.ToJObject();
            string projectId = queryParam["ProjectId"]?.ToString();
            // RelTypeName must match exactly while keyword matches any part of the name, and both
            // can apply together.
            string name = queryParam["RelTypeName"]?.ToString();
            string relType = queryParam["RelType"]?.ToString();
            string keyword = queryParam["keyword"]?.ToString();
            var query = ProjectDb.Query<ec_reltypeEntity>(projectId)
                .WhereIF(!string.IsNullOrEmpty(name), x => x.RelTypeName == name)
                .WhereIF(!string.IsNullOrEmpty(relType), x => x.RelType == relType)
                .WhereIF(!string.IsNullOrEmpty(keyword), x => x.RelTypeName.Contains(keyword));
            var list = ProjectSugarPage.Page(query, pagination, "OrderID ASC");
            // The object type table is loaded only when the page has rows, then matched in memory
            // for both ends.
            if (list.Count > 0)
            {
                var types = ProjectDb.Query<ec_objecttypeEntity>(projectId).ToList();
                list.ForEach(x =>
                {
                    x.ObjectTypeName1 = types.FirstOrDefault(t => t.ObjectTypeID == x.ObjectTypeID1)?.ObjectTypeName;
                    x.ObjectTypeName2 = types.FirstOrDefault(t => t.ObjectTypeID == x.ObjectTypeID2)?.ObjectTypeName;
                });
            }
            return list;
        }

        public ec_reltypeEntity GetEntity(string ProjectId, string keyValue)
        {
            return ProjectDb.Query<ec_reltypeEntity>(ProjectId).First(x => x.RelTypeID == keyValue);
        }

        public List<TreeModel> GetTreeData(string ProjectId, bool isShowCheck)
        {
            // JsonConvert.ToString turns the project id into a quoted, escaped string literal
            // inside the built query text. No pagination is passed, and every node hangs under
            // "0", so the tree is one flat level.
            return GetList("{ProjectId:" + Newtonsoft.Json.JsonConvert.ToString(ProjectId) + "}")
                .Select(x => new TreeModel { id = x.RelTypeID, text = x.RelTypeName, value = x.RelTypeID, parentId = "0", showcheck = isShowCheck, NodeExtData = x }).ToList().ToTree("0");
        }

        public void SaveEntity(string ProjectId, string keyValue, ec_reltypeEntity entity)
        {
            if (string.IsNullOrEmpty(keyValue))
            {
                entity.Create();
                ProjectDb.Insert(ProjectId, entity);
            }
            else
            {
                // Creation stamps are copied from the stored row, because Modify sets only the key
                // and the update fields.
                var old = GetEntity(ProjectId, keyValue);
                entity.Modify(keyValue);
                entity.CreateTime = old?.CreateTime;
                entity.CreateUserID = old?.CreateUserID;
                ProjectDb.Update(ProjectId, entity);
            }
        }

        public void DeleteEntity(string ProjectId, string keyValue)
        {
            ProjectDb.Delete<ec_reltypeEntity>(ProjectId, x => x.RelTypeID == keyValue);
        }
    }
}
