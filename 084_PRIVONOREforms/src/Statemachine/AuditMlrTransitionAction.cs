/*
 * Writes an audit entry for an MLR workflow transition through IClmVersionService whenever the
 * state machine runs this action. The verdict comes from the action parameters and defaults to
 * SUBMIT. It is sent with the process id, the acting user and the note. A failed audit is logged
 * as a warning, and the action still completes with OK.
 */
using Welvolor.StateMachine;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.StateMachine;
using Serilog;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Eforms.Statemachine
{
    public class AuditMlrTransitionAction : DalnetixAction<FormProcess>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<AuditMlrTransitionAction>();

        private readonly IClmVersionService _clmVersionService;
        private string _verdict = "SUBMIT";

        public AuditMlrTransitionAction(IClmVersionService clmVersionService)
        {
            _clmVersionService = clmVersionService;
        }

        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
            // Blank or whitespace-only parameters keep the current verdict. Any other text
            // replaces it after trimming, so "  REJECT " is stored as "REJECT".
            if (!string.IsNullOrWhiteSpace(parameters))
                _verdict = parameters.Trim();
        }

        protected override async Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            try
            {
                // A process without a user is audited with Guid.Empty. Guid.Parse throws on an id
                // that is not a GUID, and the catch below absorbs that like any other audit error.
                _clmVersionService.AuditMlrTransition(
                    System.Guid.Parse(context.Id),
                    _verdict,
                    context.User?.Id ?? System.Guid.Empty,
                    context.Note);
            }
            catch (System.Exception ex)
            {
                // Hook je vedlejší (audit záznam MLR workflow); chyba do logu, nepřerušuje transition.
                Log.Warning(ex, "AuditMlrTransitionAction ({Verdict}) pro kontrakt {Id} selhalo", _verdict, context.Id);
            }
            return Done("OK");
        }
    }
}
