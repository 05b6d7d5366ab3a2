/*
 * Runs configured calculations on a transfer order, selected by the order's type key. One
 * calculation is applied to each item row, then another to the order itself. Each step is skipped
 * when its dictionary has no entry for the key.
 */
using System;
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Expressions;

namespace Dalnetix.TOrder.Service
{
    public class BaseTOCalculator : ITOCalculator
    {
        /// <summary>
        /// Калькуляции для строк
        /// </summary>
        private Dictionary<string, Calculation> m_rowExpressions = new Dictionary<string, Calculation>();


        /// <summary>
        /// Калькуляция для расчетной накладной
        /// </summary>
        private Dictionary<string, Calculation> m_expressions = new Dictionary<string, Calculation>();
        #region Properties

        /// <summary>
        /// Калькуляции для строк
        /// </summary>
        public Dictionary<string, Calculation> RowExpressions
        {
            get { return m_rowExpressions; }
            set { m_rowExpressions = value; }
        }

        /// <summary>
        /// Калькуляция для расчетной накладной
        /// </summary>
        public Dictionary<string, Calculation> Expressions
        {
            get { return m_expressions; }
            set { m_expressions = value; }
        }
        #endregion


        /// <summary>
        /// Virtual, so a subclass can choose the row calculation by something other than the type
        /// key.
        /// </summary>
        protected virtual Calculation GetRowExpression(TransferOrderDto vo)
        {
            string key = vo.Type.Key;
            Calculation c = null;
            // TryGetValue leaves c null when the key is absent, and Calculate treats that as
            // nothing to do.
            RowExpressions.TryGetValue(key, out c);
            return c;
        }

        protected virtual Calculation GetExpression(TransferOrderDto vo)
        {
            string key = vo.Type.Key;
            Calculation c = null;
            Expressions.TryGetValue(key, out c);
            return c;
        }

        /// <summary>
        /// Провести калькуляцию
        /// </summary>
        /// <param name="to"></param>
        public void Calculate(TransferOrderDto to)
        {
            Calculation c = GetRowExpression(to);
            if (c != null)
            {
                // The same Calculation is evaluated against every item. Rows run before the
                // order-level step, so any changes they make are visible to it.
                foreach (var row in to.Items) { c.Eval(row); }
            }


            c = GetExpression(to);
            if (c != null)
            {
                c.Eval(to);
            }
        }
    }
}
