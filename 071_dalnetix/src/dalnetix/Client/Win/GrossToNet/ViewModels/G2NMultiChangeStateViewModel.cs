/*
 * Adapts the gross-to-net discount workflow to the shared bulk state-change screen. It lists the
 * server's non-virtual actions for a discount as ordered state shifts and performs a chosen shift
 * through the server proxy.
 */
using welvolor.dalnetix.Client.Win.App.Objects;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    public class G2NMultiChangeStateViewModel : BaseMultiChangeStateViewModel
    {
        public G2NMultiChangeStateViewModel()
        {
            IdColumnKey = "ID_0680";
            StateToColumnAliases = new string[] { "STATE_NAME_0023" };
        }
        public override List<StateShiftVO> GetAvailableShifts(Guid id)
        {
            var result = ServerProxy.Instance.GetAvailableActions(id);

            // Action and state ids arrive as strings and are parsed with new Guid, which throws
            // FormatException on text that isn't a GUID. Shifts are sorted by the server's Order
            // value.
            return result.Actions.Where(x => !x.IsVirtual).Select(x => new StateShiftVO
            {
                Id = new Guid(x.Id),
                StateFrom = new MachineStateVO
                {
                    Id = new Guid(x.From.Id),
                    TypeName = x.From.Description
                },
                StateTo = new MachineStateVO
                {
                    Id = new Guid(x.To.Id),
                    TypeName = x.To.Description
                },
                Name = x.Description,
                Sorder = x.Order
            }).OrderBy(s => s.Sorder).ToList();
        }

        public override Task<ChangeStatusResult> ChangeStatus(Guid id, StateShiftVO stateTo)
        {
            // The server call is synchronous; its result is wrapped in an already completed task.
            ActionResultDto<G2NDiscountDto> result = ServerProxy.Instance.PerformAction(stateTo.Id.ToString(), id);

            // Success is always true here, and any server messages are joined into Message, one
            // per line.
            var r = new ChangeStatusResult { Success = true };
            if (result.Messages != null)
            {
                r.Message = String.Join(Environment.NewLine, result.Messages);
            }

            return Task.FromResult(r);
        }
    }
}
