/*
 * Inverts the base verification. A form that passes makes this condition false. A failing form
 * makes it true, after the verification messages are copied into one of the form's values.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Validation.Service.Contract;

namespace PRIVONOR.Eforms.Statemachine
{
    public class OpeRejectInvalidCondition : VerifyCondition
    {
        readonly System.Guid _noteFieldId = new System.Guid("4B1CF232-AC0F-4F5D-A53D-CDE9B267A5B4"); //Poznámka k chybám

        public OpeRejectInvalidCondition(IValidationService validationService) : base(validationService)
        {
        }

        protected override async Task<bool> EvalAsync(FormProcess context, CancellationToken ct = default)
        {
            if (await base.EvalAsync(context, ct).ConfigureAwait(false)) //Ok de facto
            {
                return false;
            }
            else
            {
                var actionResult = context.CurrentActionResult;
                // Clearing CurrentActionResult removes the failed verification result from the
                // process before the condition returns true.
                context.CurrentActionResult = null;

                if (actionResult.Messages?.Any() ?? false)
                {
                    var val = context.Form.Values.First(f => f.Id == _noteFieldId);
                    // The messages are joined with single spaces into both Label and Value. First
                    // throws if the form has no value with _noteFieldId.
                    val.Label = val.Value = string.Join(" ", actionResult.Messages);
                }
                return true;
            }
        }
    }
}
