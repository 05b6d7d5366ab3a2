/*
 * Base for per-item calculations: Eval skips null input and passes any other object to EvalRow.
 */
namespace Dalnetix.Core.Calculation
{
    public abstract class RowCalculation : SimpleCalculation, IRowCalculation
    {
        public abstract void EvalRow(object item);

        public override void Eval(object o)
        {
            if (o != null)
            {
                EvalRow(o);
            }
        }

        /// <summary>
        /// Always reads true, and the setter ignores assignments.
        /// </summary>
        public bool IsRow { get { return true; }
            set { }
        }

    }
}
