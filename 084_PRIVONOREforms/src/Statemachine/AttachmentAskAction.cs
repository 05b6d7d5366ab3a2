/*
 * Holds the form process at an attachment step. It sets SkipNextAction on the process and returns
 * a pending ATTACHMENT user action keyed by the process id, so the state machine waits for the
 * user to supply an attachment before going on.
 */
using Dalnetix.Core.Dto;
using Welvolor.StateMachine;
using Dalnetix.StateMachine;
using Serilog;
using Spring.Util;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dto.Helper;

namespace PRIVONOR.Eforms.Statemachine
{
    public class AttachmentAskAction : DalnetixAction<FormProcess>
    {
        public string ConfirmKey { get; set; } = "ATTACHMENT_CODE";
        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            if (context != null)
            {
                (context as ISkipActionTokenProcess)!.SkipNextAction = true;
            }
            return Task.FromResult<IActionResult>(new UserActionActionResult(
                new UserAction("ATTACHMENT", new System.Guid(context.Id))){ State = ResultState.Pending});
        }
    }
}
