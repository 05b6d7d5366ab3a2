/*
 * Seals the CLM comment round for the contract behind the process as a state-machine step. It runs
 * synchronously and always finishes with `Done("OK")`.
 */
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.StateMachine;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Eforms.Statemachine
{
    /// <summary>
    /// Deleguje zapečetění rundy CLM komentářů pro daný kontrakt na IClmCommentService.
    /// Vyjímky jsou zalogovány, ale nezpůsobí failure akce (zapečetění je "best effort").
    /// </summary>
    public class SealClmCommentsAction : DalnetixAction<FormProcess>
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<SealClmCommentsAction>();

        private readonly IClmCommentService _clmCommentService;

        public SealClmCommentsAction(IClmCommentService clmCommentService)
        {
            _clmCommentService = clmCommentService;
        }

        protected override Task<Welvolor.StateMachine.IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            try
            {
                // The process Id must be a Guid string. If it is malformed, `Guid.Parse` throws
                // `FormatException`, which the same catch logs.
                _clmCommentService.SealRound(Guid.Parse(context.Id));
            }
            catch (Exception ex)
            {
                Log.Warning(ex, "SealClmCommentsAction pro kontrakt {Id} selhalo", context.Id);
            }
            return Task.FromResult<Welvolor.StateMachine.IActionResult>(Welvolor.StateMachine.AbstractAction.Done("OK"));
        }
    }
}
