/*
 * Asks the user to confirm before the process continues: the first run returns a confirmation
 * request, and a later run with the confirmation key set ends in Done or Fail.
 */
using Welvolor.StateMachine;
using Dalnetix.StateMachine;

namespace Dalnetix.GrossToNet.StateMachine
{
    public class OkCancelAction : DalnetixAction<G2NProcess>
    {
        /// <summary>
        /// The key compared with the user's answer, and also the first message sent with the
        /// request.
        /// </summary>
        public string ConfirmKey { get; set; } = "OKCANCEL";
        public string ConfirmMessage { get; set; }

        protected override Task<IActionResult> InnerExecuteAsync(G2NProcess context, CancellationToken ct = default)
        {
            // An empty or null key means the user has not answered yet.
            if (!string.IsNullOrEmpty(context.UserConfirmationKey))
            {
                if (context.UserConfirmationKey == ConfirmKey)
                {
                    return Task.FromResult(AbstractAction.Done(context.G2NDiscount));
                }
                else
                {
                    // Any non-empty answer other than ConfirmKey counts as a refusal.
                    return Task.FromResult(AbstractAction.Fail(context.G2NDiscount));
                }
            }
            else
            {
                // The messages carry ConfirmKey first and ConfirmMessage second, and the discount
                // rides along as the result object.
                return Task.FromResult<IActionResult>(new UserConfirmRequiredActionResult(ConfirmKey)
                {
                    Messages = new List<string> { ConfirmKey, ConfirmMessage },
                    ResultObject = context.G2NDiscount
                });
            }
        }
    }
}
