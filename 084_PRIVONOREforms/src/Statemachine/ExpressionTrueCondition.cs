/*
 * A condition that evaluates its first parameter as an expression against the current form. It is
 * true only when the result is boolean true, or boolean false when Not is set. A non-boolean
 * result is false either way. While rights are being evaluated it returns true without evaluating.
 * Form values are loaded from the service when missing, and a form that cannot be found also
 * yields true.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Eforms.Contract;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Common.Helpers;
using Dalnetix.Core.Dto;
using Dalnetix.StateMachine;
using Serilog;

namespace PRIVONOR.Eforms.Statemachine
{
    public class ExpressionTrueCondition : DalnetixCondition<FormProcess>
    {
        public bool Not { get; set; }

        public IEformService EformService { get; set; }

        public SpringHelper SpringHelper { get; set; }

        protected override Task<bool> EvalAsync(FormProcess context, CancellationToken ct = default)
        {
            if (this.m_params.Length < 1)
            {
                return Task.FromResult(false);
            }

            if (context.CurrentlyEvaluatingRights)
            {
                return Task.FromResult(true);
            }

            if (context.CurrentForm.Values == null || context.CurrentForm.Values.Count == 0)
            {
                var eform = EformService.GetForm(context.CurrentForm.Id);
                if (eform == null)
                {
                    return Task.FromResult(true);
                }
                else
                {
                    // Filling Values on the context's form lets later evaluations in the same
                    // process skip this load.
                    context.CurrentForm.Values = eform.Values;
                }
            }

            var eres = SpringHelper.GetValueByExpressionEvaluator(context.CurrentForm, m_params[0]);
            if (!this.Not)
            {
                return Task.FromResult(eres is bool && (bool) eres);
            }

            return Task.FromResult(eres is bool && (bool) eres == false);
        }
    }
}
