/*
 * Base for aggregate calculations: Eval ignores null and hands any other object to EvalIm.
 */
namespace Dalnetix.Core.Calculation
{
    public abstract class SummaryCalculation : SimpleCalculation, ISummaryCalculation
    {
        public abstract void EvalIm(object o);

        public override void Eval(object o)
        {
            if (o != null)
            {
                EvalIm(o);
            }
        }

        /// <summary>
        /// Always reads true, and the setter ignores assignments.
        /// </summary>
        public bool IsSummary { get { return true; }
            set { }
        }
    }
}
