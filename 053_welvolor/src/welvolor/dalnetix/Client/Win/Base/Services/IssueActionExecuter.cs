/*
 * Runs state-shift actions for issues. Execute splits the shift's action key on '|' and handles
 * each part in order: "CREATE_NEW" opens the issue detail form with a fresh IssueDto,
 * "CLONE_SELECTED" opens it with the passed issue and a true flag, and any other part is ignored.
 * The result wraps the object that was passed in. A null shift returns null instead of a result.
 */
using System;
using Welvolor.StateMachine;
using Dalnetix.Issues.Contract.Dto;
using Serilog;
using welvolor.dalnetix.Core.Values.StateMachine;
using welvolor.dalnetix.Core.Objects.StateMachine;

namespace welvolor.dalnetix.Client.Win.Base.Services
{
    public class IssueActionExecuter : IStateMachineAction
    {
        private static readonly ILogger log = Serilog.Log.ForContext<IssueActionExecuter>();

        private void CreateNewIssue(IssueDto issue, StateShiftVO pShift)
        {
            // The form receives a newly created IssueDto, not the caller's object.
            issue = new IssueDto();
            TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.DemandFormDisplay(TelsaVio.Client.Win.Base.Services.GuiRequestor.FormTypes.IssueDetail,
                issue, pShift);
        }

        private void Clone(IssueDto issue, StateShiftVO pShift)
        {
            // The extra true argument is what separates this call from the one in CreateNewIssue.
            TelsaVio.Client.Win.Base.Services.GuiRequestor.Instance.DemandFormDisplay(TelsaVio.Client.Win.Base.Services.GuiRequestor.FormTypes.IssueDetail, issue, true, pShift);
        }

        public IActionResult Execute(StateShiftVO shift, object? iss)
        {
            if (shift == null)
                return null;

            // A key such as "CREATE_NEW|CLONE_SELECTED" yields two actions, which run in that
            // order.
            var stateShiftActions = shift.ShiftActionKey.Split('|');
            bool ok = true;
            foreach (string stateShiftAction in stateShiftActions)
            {
                switch (stateShiftAction)
                {
                    case "CREATE_NEW":
                        // The as-cast gives null when the passed object is not an IssueDto.
                        CreateNewIssue(iss as IssueDto, shift);
                        break;
                    case "CLONE_SELECTED":
                        Clone(iss as IssueDto, shift);
                        break;
                }

                if (!ok)
                    break;
            }

            return new ActionResult {ResultObject = iss, State = ok ? ResultState.OK : ResultState.Failed};
        }

    }
}
