using DevExpress.XtraTreeList.Nodes;

namespace PELDEBEX.Library.BaseTreeList
{
    /// <summary>
    /// What a tree list keeps about one of its nodes.
    /// </summary>
    public interface IBaseTreeListArgs
    {
    }

    public class BaseTreeListArgs : IBaseTreeListArgs
    {
    }

    /// <summary>
    /// A tree list that can hand out the args of a node it holds.
    /// </summary>
    public interface IBaseTreeList
    {
        IBaseTreeListArgs FindArgsEx(TreeListNode node);
    }
}
