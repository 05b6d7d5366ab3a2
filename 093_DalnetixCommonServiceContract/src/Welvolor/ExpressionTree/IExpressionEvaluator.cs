namespace Welvolor.ExpressionTree
{
    /// <summary>
    /// Walks an expression tree node by node.
    /// </summary>
    public interface IExpressionEvaluator
    {
        IExpressionEvaluator Eval(IExpression expr);
    }
}
