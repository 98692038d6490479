/*
 * Declares the post operations PostBLL implements: a single lookup, paged and filtered lists,
 * company and project trees, save and soft delete.
 */
using System.Collections.Generic;
using Obmevex.Util;

namespace Obmevex.Application.Organization
{
    /// <summary>
    /// 描 述：岗位/部门
    /// </summary>
    public interface PostIBLL
    {
        /// <summary>
        /// Null when no post has that key.
        /// </summary>
        PostEntity GetEntity(string keyValue);
        /// <summary>分页列表；queryJson: keyword, companyId, ProjectId</summary>
        IEnumerable<PostEntity> GetPostList(Pagination pagination, string queryJson);
        /// <summary>公司下的岗位</summary>
        List<PostEntity> GetTree(string companyId);
        /// <summary>项目下的岗位</summary>
        List<PostEntity> GetOrganizationTree(string projectId);
        /// <summary>公司与其岗位，公司也作为节点</summary>
        List<PostEntity> GetCompanyTree();
        /// <summary>
        /// An empty keyValue inserts a new post; otherwise the post with that key is updated.
        /// </summary>
        void SaveEntity(string keyValue, PostEntity entity);
        /// <summary>虚拟删除（F_DeleteMark = 1）</summary>
        void VirtualDelete(string keyValue);
    }
}
