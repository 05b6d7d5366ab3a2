/*
 * Transition action that stamps the issue's Resolved time with the current moment converted to UTC
 * kind and completes at once, returning the changed DTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.StateMachine;
using Welvolor.StateMachine;


namespace Dalnetix.Issues.StateMachine;

public class LogResolvedDateAction : DalnetixAction<IssueProcess>
{
    protected override Task<IActionResult> InnerExecuteAsync(IssueProcess context, CancellationToken ct = default(CancellationToken))
    {
        var dto = context.Issue;
        dto.Resolved = DateTime.Now.ToUtcKindWithConverter();
        return Task.FromResult(Done(dto));
    }
}
