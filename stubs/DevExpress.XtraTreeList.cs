// Stand-in for the DevExpress XtraTreeList library, which no registry serves here: only the
// tree list control and the node's owning list that the drag-and-drop library reads.
using System.Windows.Forms;

namespace DevExpress.XtraTreeList
{
    public class TreeList : Control
    {
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        public TreeListNode(TreeList treeList)
        {
            TreeList = treeList;
        }

        public TreeList TreeList { get; }
    }
}
