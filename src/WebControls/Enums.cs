/*
 * Declares the value sets a tree view works with for node expansion, loading-message placement,
 * drop position and sorting, along with internal sets for node position and state kinds, and a
 * contract for objects that hold child nodes.
 */
namespace Telerik.WebControls
{
    #region " Enums "

    public enum ExpandMode
    {
        ClientSide = 0,
        ServerSide = 1,
        ServerSideCallBack = 2
    }

    /// <summary>
    /// Owner returns another container of the same kind, so containers can be linked into a chain.
    /// </summary>
    public interface IRadTreeNodeContainer
    {
        IRadTreeNodeContainer Owner { get; }

        RadTreeNodeCollection Nodes { get; }
    }

    public enum LoadingMessagePosition
    {
        BeforeNodeText = 0,
        AfterNodeText = 1,
        BelowNodeText = 2,
        None = 3
    }

    internal enum RadTreeNodePosition
    {
        Top = 0,
        Middle = 1,
        Bottom = 2
    }

    public enum RadTreeViewDropPosition
    {
        Over = 0,
        Above = 1,
        Below = 2
    }

    public enum RadTreeViewSort
    {
        None = 0,
        Ascending = 1,
        Descending = 2
    }

    internal enum StateString
    {
        Expanded = 0,
        Selected = 1,
        Checked = 2
    }
    #endregion
}
