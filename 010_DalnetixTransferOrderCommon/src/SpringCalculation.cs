/*
 * Runs a list of Spring.NET expression strings against an object. Initilize parses them once, and
 * Eval evaluates the parsed forms in order and discards the results, so they take effect only
 * through changes to the object and variables.
 */
using System;

using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Expressions;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Kalkulacia pomocou Expresii v Spring.Net
    /// </summary>
    public class SpringCalculation : SimpleCalculation, IRowCalculation, ISummaryCalculation
    {
        public IList<string> Expressions { get; set; }
        public IList<IExpression> PreparedExpressions { get; set; }


        public override void Initilize()
        {
            base.Initilize();


            if (this.Expressions == null)
                throw new ArgumentNullException("Expressions");

            // Parsing replaces any earlier list, so calling Initilize again rebuilds it from
            // Expressions.
            this.PreparedExpressions = new List<IExpression>();

            foreach (string exp in this.Expressions)
            {
                this.PreparedExpressions.Add(Spring.Expressions.Expression.Parse(exp));
            }

        }

        public override void Eval(object o, IDictionary<string, object> variables)
        {
            // Needs PreparedExpressions, which Initilize normally builds; later expressions see
            // changes made by earlier ones.
            foreach (IExpression exp in this.PreparedExpressions)
            {
                exp.GetValue(o, variables);
            }
        }

        public bool IsSummary { get; set; }
        public bool IsRow { get; set; }
    }
}
