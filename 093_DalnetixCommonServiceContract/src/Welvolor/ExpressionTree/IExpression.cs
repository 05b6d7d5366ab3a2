namespace Welvolor.ExpressionTree
{
    /// <summary>
    /// A node of an expression tree that hands itself to an evaluator.
    /// </summary>
    public interface IExpression
    {
        IExpressionEvaluator Eval(IExpressionEvaluator evaluator);
    }
}
