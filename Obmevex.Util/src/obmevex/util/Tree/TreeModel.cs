/*
 * Node shapes for tree views. ToTree links TreeModel nodes through id and parentId and fills
 * ChildNodes and hasChildren.
 */
using System.Collections.Generic;

namespace Obmevex.Util
{
    /// <summary>
    /// 树节点
    /// </summary>
    public class TreeModel
    {
        public string id { get; set; }
        public string text { get; set; }
        public object value { get; set; }
        public bool showcheck { get; set; }
        /// <summary>0 未选，1 选中</summary>
        public int checkstate { get; set; }
        public bool isexpand { get; set; }
        public string parentId { get; set; }
        /// <summary>节点类别（如 "0" 目录，"1" 文件）</summary>
        public string nodeType { get; set; }
        /// <summary>节点附带的数据</summary>
        public object NodeExtData { get; set; }
        /// <summary>
        /// Set by ToTree and ToTreeHide from ChildNodes.Count.
        /// </summary>
        public bool hasChildren { get; set; }
        /// <summary>子节点是否已全部给出</summary>
        public bool complete { get; set; }
        /// <summary>
        /// ToTree sets this to a new list for each node it attaches.
        /// </summary>
        public List<TreeModel> ChildNodes { get; set; }
    }

    /// <summary>
    /// 只有 id 与文字的树节点
    /// </summary>
    public class TreeModelLite
    {
        public string id { get; set; }
        public string text { get; set; }
    }
}
