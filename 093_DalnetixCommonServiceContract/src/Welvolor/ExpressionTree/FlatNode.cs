namespace Welvolor.ExpressionTree
{
    /// <summary>
    /// A node of a flat filter expression tree: the profile filter that person and institution
    /// searches carry. The search filters only hold it; the tree is built and walked elsewhere.
    /// </summary>
    public class FlatNode
    {
    }
}
