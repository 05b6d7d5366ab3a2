namespace Dalnetix.Resources
{
    using System.Linq.Expressions;

    public static class ExpressionHelper
    {
        /// <summary>
        /// Name of the property a lambda reads, e.g. "btnBack" for () => Messages.btnBack; null when
        /// the body is not a member access.
        /// </summary>
        public static string PropertyNameFromLambdaExpr(LambdaExpression expression)
        {
            var body = expression.Body;
            if (body is UnaryExpression { NodeType: ExpressionType.Convert } convert)
            {
                body = convert.Operand;
            }
            return (body as MemberExpression)?.Member.Name;
        }
    }
}
