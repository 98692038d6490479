/*
 * Turns a flat list of TreeModel nodes into a tree by parentId and can prune empty nodes of a
 * chosen type. ToTree groups nodes by parent id and picks the roots, then Attach fills ChildNodes
 * recursively; Hide then works bottom-up over the finished tree. Nodes are changed in place, with
 * ChildNodes and hasChildren overwritten.
 */
using System.Collections.Generic;
using System.Linq;

namespace Obmevex.Util
{
    /// <summary>
    /// 把平铺的节点按 parentId 挂成树
    /// </summary>
    public static partial class TreeDataMake
    {
        /// <summary>
        /// 根节点：parentId 等于 parentId 参数（null 与空串算相同）的节点，以及父节点不在列表里的节点
        /// </summary>
        public static List<TreeModel> ToTree(this List<TreeModel> list, string parentId = null)
        {
            var result = new List<TreeModel>();
            if (list == null) return result;
            var ids = new HashSet<string>(list.Where(t => t.id != null).Select(t => t.id));
            // Children keep their list order within each parent.
            var byParent = list.Where(t => t.parentId != null).GroupBy(t => t.parentId).ToDictionary(g => g.Key, g => g.ToList());
            foreach (var node in list)
            {
                // A node is also a root when its parentId is null or names no id in the list, so
                // nodes without a parent in the list are not lost.
                bool isRoot = (node.parentId ?? "") == (parentId ?? "") || node.parentId == null || !ids.Contains(node.parentId);
                if (isRoot) result.Add(Attach(node, byParent, new HashSet<string>()));
            }
            return result;
        }

        /// <summary>
        /// 同 ToTree，再去掉 nodeType 为 hideNodeType 且下面没有节点的节点（如空目录）
        /// </summary>
        public static List<TreeModel> ToTreeHide(this List<TreeModel> list, string parentId, string hideNodeType)
        {
            return Hide(ToTree(list, parentId), hideNodeType);
        }

        private static TreeModel Attach(TreeModel node, Dictionary<string, List<TreeModel>> byParent, HashSet<string> path)
        {
            // ChildNodes is reset here, so any children the node had before are discarded.
            node.ChildNodes = new List<TreeModel>();
            List<TreeModel> children;
            // path holds the ids above this node, so a parentId loop cannot recurse forever
            if (node.id != null && byParent.TryGetValue(node.id, out children) && path.Add(node.id))
            {
                foreach (var child in children)
                {
                    if (child.id == null || !path.Contains(child.id)) node.ChildNodes.Add(Attach(child, byParent, path));
                }
                path.Remove(node.id);
            }
            node.hasChildren = node.ChildNodes.Count > 0;
            return node;
        }

        private static List<TreeModel> Hide(List<TreeModel> nodes, string hideNodeType)
        {
            var result = new List<TreeModel>();
            foreach (var node in nodes)
            {
                // Children are pruned first, so a node of the hidden type whose children were all
                // removed is removed as well.
                node.ChildNodes = Hide(node.ChildNodes, hideNodeType);
                node.hasChildren = node.ChildNodes.Count > 0;
                if (node.nodeType == hideNodeType && !node.hasChildren) continue;
                result.Add(node);
            }
            return result;
        }
    }
}
