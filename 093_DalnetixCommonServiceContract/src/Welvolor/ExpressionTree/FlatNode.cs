using System.Collections.Generic;

namespace Welvolor.ExpressionTree
{
    /// <summary>
    /// A node of a flat filter expression tree: the profile filter that person and institution
    /// searches carry. Type names the node: "value" for a value, "not" for a unary operator,
    /// "nnand" and "nnor" for n-ary junctions, any other type ("eq", "like", ...) for a binary
    /// operator whose two sides are the first two nodes.
    /// </summary>
    public class FlatNode : IExpression
    {
        public const string ValueType = "value";
        public const string NotType = "not";
        public const string AndType = "nnand";
        public const string OrType = "nnor";

        public string Type { get; set; }

        public string StringValue { get; set; }

        public IList<FlatNode> Nodes { get; set; }

        public bool IsValue => Type == ValueType;

        public bool IsUnaryOp => Type == NotType;

        public bool IsNnary => Type == AndType || Type == OrType;

        public bool IsBinaryOp => !string.IsNullOrEmpty(Type) && !IsValue && !IsUnaryOp && !IsNnary;

        public FlatNode GetLeftHandSide()
        {
            return Nodes[0];
        }

        public FlatNode GetRightHandSide()
        {
            return Nodes[1];
        }

        /// <summary>
        /// Appends a child node and returns this node, so calls can be chained.
        /// </summary>
        public FlatNode Add(FlatNode node)
        {
            Nodes ??= new List<FlatNode>();
            Nodes.Add(node);
            return this;
        }

        public IExpressionEvaluator Eval(IExpressionEvaluator evaluator)
        {
            return evaluator.Eval(this);
        }
    }
}
