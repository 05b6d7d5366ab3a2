using System.Collections.Generic;

namespace Welvolor.ExpressionTree
{
    /// <summary>
    /// Builds the nodes of a flat expression tree.
    /// </summary>
    public class FlatNodeBuilder
    {
        public static FlatNodeBuilder Create()
        {
            return new FlatNodeBuilder();
        }

        public FlatNode MultipleAnd()
        {
            return new FlatNode { Type = FlatNode.AndType, Nodes = new List<FlatNode>() };
        }

        public FlatNode MultipleOr()
        {
            return new FlatNode { Type = FlatNode.OrType, Nodes = new List<FlatNode>() };
        }

        /// <summary>
        /// An "eq" node comparing the value lhs with the value rhs.
        /// </summary>
        public FlatNode EqNode(string lhs, string rhs)
        {
            return new FlatNode
            {
                Type = "eq",
                Nodes = new List<FlatNode>
                {
                    new FlatNode { Type = FlatNode.ValueType, StringValue = lhs },
                    new FlatNode { Type = FlatNode.ValueType, StringValue = rhs }
                }
            };
        }
    }
}
