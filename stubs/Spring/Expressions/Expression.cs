// Stand-in for Spring.Expressions.IExpression / Expression / ExpressionEvaluator (Spring.Core): the expression
// language the parts use in calculations, validator conditions and settings (see ExpressionParser.cs).
using System.Collections.Generic;

namespace Spring.Expressions
{
    public interface IExpression
    {
        object GetValue();

        object GetValue(object context);

        object GetValue(object context, IDictionary<string, object> variables);

        void SetValue(object context, object newValue);
    }

    /// <summary>A parsed expression, evaluated against the object it is given.</summary>
    public class Expression : IExpression
    {
        private readonly Node _root;

        private Expression(Node root)
        {
            _root = root;
        }

        public static IExpression Parse(string expression)
        {
            return new Expression(new ExpressionParser(expression).ParseAll());
        }

        public object GetValue() => GetValue(null, null);

        public object GetValue(object context) => GetValue(context, null);

        public object GetValue(object context, IDictionary<string, object> variables)
        {
            return _root.Eval(new EvalContext(context, variables), context);
        }

        public void SetValue(object context, object newValue)
        {
            // Assignment runs with an empty variable set, so any #variable reads as null.
            // Spring.NET's IExpression also has a SetValue overload that takes variables.
            _root.Assign(new EvalContext(context, null), context, newValue);
        }
    }

    public static class ExpressionEvaluator
    {
        public static object GetValue(object root, string expression)
        {
            return Expression.Parse(expression).GetValue(root);
        }

        public static object GetValue(object root, string expression, IDictionary<string, object> variables)
        {
            return Expression.Parse(expression).GetValue(root, variables);
        }
    }
}
