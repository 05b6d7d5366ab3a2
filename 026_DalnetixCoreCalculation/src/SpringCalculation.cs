/*
 * Runs Spring.NET expression strings against an object: Initilize parses each string once, and
 * Eval evaluates every parsed expression in list order.
 */
using System.Collections.Generic;
using Spring.Util;
using Spring.Expressions;

namespace Dalnetix.Core.Calculation
{
    public class SpringCalculation : SimpleCalculation, IRowCalculation, ISummaryCalculation
    {
        public IList<string> Expressions { get; set; }

        public IList<IExpression> PreparedExpressions { get; set; }


        public override void Initilize()
        {
            base.Initilize();
            // A null Expressions list fails here, after the base call has already set the
            // initialized flag.
            AssertUtils.ArgumentNotNull(Expressions, "Expressions");
            PreparedExpressions = new List<IExpression>();
            foreach (var str in Expressions)
            {
                PreparedExpressions.Add(Spring.Expressions.Expression.Parse(str));
            }
        }


        public override void Eval(object o)
        {
            foreach (var exp in PreparedExpressions)
            {
                // The result is discarded, so only the expression's side effects, such as
                // assignments, matter.
                exp.GetValue(o);
            }
        }


        public bool IsSummary { get; set; }


        public bool IsRow { get; set; }
    }
}
