/*
 * Wraps an issue DTO as the state machine's process so transitions change the issue directly;
 * activating a state sets the issue's State from the table by the parsed Guid before base
 * activation.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Issues.Contract.ET;
using Dalnetix.StateMachine;
using Welvolor.StateMachine;

namespace Dalnetix.Issues.StateMachine;

public class IssueProcess : Process, IDataProcess, IDataOwnerProcess
{
    new public Guid DataOwner
    {
        // The operator when set, otherwise the assignee; AssignedTo must be set when there is no
        // operator.
        get { return (Issue.Operator == null ? Issue.AssignedTo.Id : Issue.Operator.Id); }
    }
    public object Data
    {
        get { return Issue; }
    }

    public IssueDto Issue { get; set; }

    public override async Task ActivateStateAsync(string stateId, CancellationToken ct = default(CancellationToken))
    {
        Issue.State = IssueStates.ET.First(x => x.Id == new Guid(stateId));

        await base.ActivateStateAsync(stateId, ct).ConfigureAwait(false);
    }

    public string StateShiftParameter { get; set; }
}
