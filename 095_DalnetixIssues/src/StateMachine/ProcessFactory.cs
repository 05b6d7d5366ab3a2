/*
 * Builds the IssueProcess a state machine runs for one issue. It uses the DTO's id as the process
 * id and chooses the single state the process starts in.
 */
using System;
using System.Linq;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Issues.Dto.Helper;

namespace Dalnetix.Issues.StateMachine
{
    /// <summary>
    /// Used for creating instance of IssuePorcess.
    /// </summary>
    public class ProcessFactory
    {
        public virtual IIssueDao IssueDao { get; set; }

        public virtual IssueProcess CreateProcess(Contract.Dto.IssueDto dto, Welvolor.StateMachine.IStateModel statemodel)
        {
            var ip = new IssueProcess();
            ip.Id = dto.Id.ToString();
            ip.Issue = dto;

            // A missing state or an empty state id marks a new issue, which starts in the model's
            // first state flagged IsInitialState; First throws if the model has none. Otherwise
            // the issue's own state id, as a string, is the active state.
            if (dto.State == null || dto.State.Id == Guid.Empty)
            {
                // issue is new
                ip.ActiveStates.Add(statemodel.States.First(x => x.IsInitialState).Id);
            }
            else
            {
                ip.ActiveStates.Add(dto.State.Id.ToString());
            }

            return ip;
        }
    }
}
