/*
 * Queries and saves sub-tags stored in Store_CommonSubTag, which sit under parent tags in
 * Store_CommonTag. GetList and GetPageList return sub-tags that are not soft-deleted, and the
 * paged form can filter by TagId and adds the parent's name. GetCommonSubTagTree merges enabled
 * tags and sub-tags into flat TagTree nodes, turns them into TreeModel nodes and nests them under
 * the root id "0". Deleting sets marks instead of removing rows. Reads go to WSDBRead, and writes
 * and the single-entity lookup go to WSDataLink.
 */
namespace Obmevex.Application.TwoDevelopment.TALBEREN_WisdomStore
{
    using Dapper;
    using Obmevex.DataBase.Repository;
    using Obmevex.Util;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;

    public class CommonSubTagService : RepositoryFactory
    {
        /// <summary>
        /// Column list shared by the two list queries; a column left out here is not filled on
        /// entities they return.
        /// </summary>
        private string fieldSql;
        public CommonSubTagService()
        {
            fieldSql = @"
                t.SubTagId,
                t.TagId,
                t.SubTagName,
                t.EnabledMark,
                t.DeleteMark,
                t.SortCode,
                t.CreateDate,
                t.ModifyDate
            ";
        }


        public IEnumerable<CommonSubTagEntity> GetList(string queryJson)
        {
            try
            {
                // Rows whose DeleteMark is null still pass, because isnull keeps the comparison
                // from becoming unknown; only rows marked 1 are left out.
                string judicialsql = " 1=1 and isnull(t.DeleteMark,'')<>1  ";

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                strSql.Append(fieldSql);
                strSql.Append(" FROM Store_CommonSubTag t where " + judicialsql);
                return this.BaseRepository("WSDBRead").FindList<CommonSubTagEntity>(strSql.ToString());
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }


        /// <summary>
        /// 获取页面显示列表数据
        /// </summary>
        /// <param name="pagination">分页参数</param>
        /// <param name="queryJson">查询条件</param>
        /// <returns></returns>
        public IEnumerable<CommonSubTagEntity> GetPageList(Pagination pagination, string queryJson)
        {
            try
            {
                string judicialsql = " 1=1 and isnull(t.DeleteMark,'')<>1  ";

                JObject porder = queryJson.ToJObject();
                var dp = new DynamicParameters(new { });

                // The TagId filter is bound as a parameter and added only when the JSON carries a
                // non-empty value.
                if (!porder["TagId"].IsEmpty())
                {
                    string TagId = porder["TagId"].ToString();
                    judicialsql = judicialsql + " and t.TagId=@TagId";
                    dp.Add("TagId", TagId, DbType.String);
                }

                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT ");
                // The left join keeps sub-tags whose parent tag row is missing; for those,
                // ParentTagName comes back null.
                strSql.Append(fieldSql + ",p.TagName as ParentTagName");
                strSql.Append(" FROM Store_CommonSubTag t left join Store_CommonTag p on(t.TagId=p.TagId) where " + judicialsql);
                return this.BaseRepository("WSDBRead").FindList<CommonSubTagEntity>(strSql.ToString(), dp, pagination);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }


        /// <summary>
        /// 获取实体
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public CommonSubTagEntity GetEntity(string keyValue)
        {
            try
            {
                // The lookup is by primary key on WSDataLink, unlike the list reads on WSDBRead.
                return this.BaseRepository("WSDataLink").FindEntity<CommonSubTagEntity>(keyValue);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        public List<TreeModel> GetCommonSubTagTree(string CategoryId)
        {
            try
            {
                // The flat list holds both tags and sub-tags, and their parentId values are what
                // link sub-tags to tags in the tree.
                List<TagTree> ListDataAll = GetList();

                List<TreeModel> treeList = new List<TreeModel>();
                foreach (TagTree item in ListDataAll)
                {
                    // Every node is built checkable, unchecked and expanded, with hasChildren set,
                    // whether it is a tag or a sub-tag.
                    TreeModel treeModel = new TreeModel
                    {
                        id = item.Id,
                        text = item.Name,
                        value = item.Id,
                        showcheck = true,
                        checkstate = 0,
                        isexpand = true,
                        complete = true,
                        hasChildren = true,
                        parentId = item.parentId,
                    };
                    treeList.Add(treeModel);
                }
                // ToTree nests the nodes by parentId starting from "0". Tags form the top level,
                // and each sub-tag goes under the tag whose TagId it carries.
                return treeList.ToTree("0");
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }

        /// <summary>
        /// Both queries keep rows where DeleteMark is not 1 and EnabledMark is exactly 1. A null
        /// DeleteMark passes, but a null EnabledMark is left out.
        /// </summary>
        public List<TagTree> GetList()
        {
            List<TagTree> TagTreeList = new List<TagTree>();

            var _TagEntityList = this.BaseRepository("WSDBRead").FindList<CommonTagEntity>().Where(a => a.DeleteMark != 1 && a.EnabledMark == 1).ToList();
            var _SubTagEntityList = this.BaseRepository("WSDBRead").FindList<CommonSubTagEntity>().Where(a => a.DeleteMark != 1 && a.EnabledMark == 1).ToList();

            for (int i = 0; i < _TagEntityList.Count(); i++)
            {
                TagTree itemt = new TagTree();
                itemt.Id = _TagEntityList[i].TagId;
                itemt.Name = _TagEntityList[i].TagName;
                // Tags get parentId "0", the root id that ToTree starts from.
                itemt.parentId = "0";
                TagTreeList.Add(itemt);
            }

            for (int i = 0; i < _SubTagEntityList.Count(); i++)
            {
                TagTree items = new TagTree();
                items.Id = _SubTagEntityList[i].SubTagId;
                items.Name = _SubTagEntityList[i].SubTagName;
                // A sub-tag's parent is its TagId. For example, a sub-tag with TagId "T1" ends up
                // under the tag node whose id is "T1".
                items.parentId = _SubTagEntityList[i].TagId;
                TagTreeList.Add(items);
            }

            return TagTreeList;
        }

        public void DeleteEntity(string keyValue)
        {
            try
            {
                UserInfo userInfo = LoginUserInfo.Get();

                // keyValue is a comma-separated list of sub-tag ids, so one call can soft-delete
                // several; ids with no row are skipped.
                List<string> SubTagIdSz = new List<string>(keyValue.Split(','));

                List<CommonSubTagEntity> ListReleaseSubjectEntity = this.BaseRepository("WSDBRead").FindList<CommonSubTagEntity>(a => SubTagIdSz.Contains(a.SubTagId)).ToList();

                List<CommonSubTagEntity> ListCommonSubTagEntityL = new List<CommonSubTagEntity>();

                for (int i = 0; i < ListReleaseSubjectEntity.Count(); i++)
                {
                    CommonSubTagEntity en = new CommonSubTagEntity();
                    en = ListReleaseSubjectEntity[i];

                    // A soft delete marks the row deleted and disabled and stamps ModifyDate. The
                    // modifying user is not recorded here.
                    en.DeleteMark = 1;
                    en.EnabledMark = 0;
                    en.ModifyDate = DateTime.Now;
                    ListCommonSubTagEntityL.Add(en);
                }

                // All changed rows are written back in one Update call on WSDataLink.
                this.BaseRepository("WSDataLink").Update<CommonSubTagEntity>(ListCommonSubTagEntityL);
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }


        /// <summary>
        /// 保存实体数据（新增、修改）
        /// </summary>
        /// <param name="keyValue">主键值</param>
        /// <param name="entity">实体</param>
        public void SaveEntity(string keyValue, CommonSubTagEntity entity)
        {
            try
            {
                // A non-empty keyValue updates the row with that key after Modify, and an empty
                // one inserts after Create.
                if (!string.IsNullOrEmpty(keyValue))
                {
                    entity.Modify(keyValue);
                    this.BaseRepository("WSDataLink").Update<CommonSubTagEntity>(entity);
                }
                else
                {
                    entity.Create();
                    this.BaseRepository("WSDataLink").Insert<CommonSubTagEntity>(entity);
                }
            }
            catch (Exception ex)
            {
                if (ex is ExceptionEx)
                {
                    throw;
                }
                else
                {
                    throw ExceptionEx.ThrowServiceException(ex);
                }
            }
        }
    }

    /// <summary>
    /// Flat node used only to build the tag tree, with Id, display Name and parentId, where "0"
    /// marks a top-level tag.
    /// </summary>
    public class TagTree
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string parentId { get; set; }
    }
}
