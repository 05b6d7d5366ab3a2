using System.Collections.Generic;
using Spring.Expressions;

namespace Dalnetix.TOrder.Service
{
    /// <summary>
    /// Вычисление для колонки или строки
    /// </summary>
    public class Calculation
    {
        /// <summary>
        /// IОтвечает колонке или стркоке. Ячейка {column}{row}  А0
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Даные для проведения калькуляции
        /// </summary>
        public IList<string> Expressions { get; set; }

        /// <summary>
        /// Подготовленные даные для проведения калькуляции
        /// </summary>
        public IList<IExpression> PreparedExpressions { get; set; }

        /// <summary>
        /// Выполнение вычислений
        /// </summary>
        /// <param name="o"></param>
        public void Eval(object o)
        {
            // Parsing is lazy and happens once: the first call fills PreparedExpressions, later
            // calls reuse it. Assigning Expressions afterwards has no effect until
            // PreparedExpressions is set back to null.
            if (PreparedExpressions == null) { PrepareExpression(); }

            foreach (var expression in PreparedExpressions)
            {
                // Results are discarded, so each expression must act through assignment on o.
                // Expressions run in list order, so a later one sees values set by an earlier one.
                expression.GetValue(o);
            }
        }

        /// <summary>
        /// Подготовка выражения SpEl
        /// </summary>
        private void PrepareExpression()
        {
            // Throws when Expressions is null, so a Calculation needs Expressions or
            // PreparedExpressions set before its first Eval.
            Spring.Util.AssertUtils.ArgumentNotNull(Expressions, "Expressions");
            PreparedExpressions = new List<IExpression>();

            foreach (var expression in Expressions)
            {
                PreparedExpressions.Add(Expression.Parse(expression));
            }
        }

        /// <summary>
        /// Is this equal to <paramref name="obj"/>?
        /// </summary>
        /// <param name="obj">Object to check equality with</param>
        /// <returns><b>True</b> if this is equal to <paramref name="obj"/>; <b>false</b> otherwise.</returns>
        public override bool Equals(object obj)
        {
            Calculation c = obj as Calculation;
            if (c == null)
            {
                return false;
            }

            // Equality and hash rest on Id alone; a null Id throws here and in GetHashCode.
            return Id.Equals(c.Id);
        }
        /// <summary>
        /// Returns a hash code for this object
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
