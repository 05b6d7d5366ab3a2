/*
 * Asks the user for a note on a state change and saves it as a contract note. On the first pass it
 * returns a pending NOTE_REQUESTED action and marks the process to skip its next action. Once the
 * process carries the NOTE confirmation key, it saves a note built from the form, current state
 * and transition, and then completes.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.ModuleSettings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Validation.Service.Contract;
using Spring.Context;
using Welvolor.StateMachine;


namespace PRIVONOR.Eforms.Statemachine
{
    public class StateNoteAction : DalnetixAction<FormProcess>
    {
        /// <summary>
        /// Confirmation key whose presence on an IUserConfirmationProcess switches StateNote from
        /// requesting a note to saving it.
        /// </summary>
        public const string ConfirmKey = "NOTE";

        public IContractNoteDao ContractNoteDao { get; set; }

        public ISecurityService SecurityService { get; set; }

        public StateNoteAction(IContractNoteDao noteDao, ISecurityService securityService)
        {
            ContractNoteDao = noteDao;
            SecurityService = securityService;
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            return Task.FromResult<IActionResult>(StateNote(context));
        }

        public IActionResult StateNote(FormProcess context)
        {
            var statefulUserContext = context as IUserConfirmationProcess;

            if (statefulUserContext != null &&
                statefulUserContext.HasConfirmationKey(ConfirmKey))
            {
                StoreNote(context);

                return Done(context.Data);
            }

            // A context that is not an IUserConfirmationProcess can never carry the key, so it
            // always gets the pending request.
            if (statefulUserContext != null)
            {
                statefulUserContext.SkipNextAction = true;
            }

            return new UserActionActionResult(new UserAction("NOTE_REQUESTED", Guid.Empty))
            {
                State = ResultState.Pending
            };
        }

        private void StoreNote(FormProcess context)
        {
            // The caption is today's date in the current culture's short format, a space, then the
            // transition description; the note text comes from context.Note.
            var contractNote = new ContractNote
            {
                Contract = new ContractDomain { Id = context.Form.Id },
                Owner = new User(SecurityService.CurrentUser.Id),
                State = new DramerexType(context.FormState.Id),
                Caption = DateTime.Now.Date.ToShortDateString() + " " + context.CurrentTransition.Description,
                TextPlain = context.Note,
                NoteType = new DramerexType(NoteTypes.ET["CONTRACT_STATE_NOTE"].Id)
            };
            ContractNoteDao.Save(contractNote);
        }
    }
}
