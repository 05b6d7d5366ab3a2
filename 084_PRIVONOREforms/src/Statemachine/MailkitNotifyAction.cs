/*
 * State-machine action that passes the process's current form to the Mailkit service and turns the
 * service's two-part answer into the result: Done with the form when the first item is true,
 * otherwise Fail with the second item.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    public class MailkitNotifyAction : DalnetixAction<FormProcess>
    {
        public IMailkitService MailkitService { get; set; }

        public MailkitNotifyAction(IMailkitService mailkitService)
        {
            MailkitService = mailkitService;
        }

        protected override async Task<Welvolor.StateMachine.IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken token = default(CancellationToken))
        {
            var form = context.CurrentForm;
            // .Result blocks until the notification finishes.
            var result = MailkitService.NotifyMailkit(form).Result;
            if (result.Item1)
            {
                return Done(form);
            }
            else
            {
                return Fail(result.Item2);
            }
        }
    }
}
