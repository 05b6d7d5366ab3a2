/*
 * Creates an update contract as a copy of the current contract. The form is cloned, dated today
 * and linked to its parent, and its id, state, number and every child-entity id are reset. Create
 * runs the configured starting action and then the __SAVE__ action, in the same way as child
 * contract creation. Any state machine message, or a missing child id, ends the action with a
 * failure before media are touched. Otherwise the parent's media questionnaires are attached to
 * the new contract as CLM attachments that point at the published presentation version.
 */
using PRIVONOR.Eforms.Contract.Dto;

using Welvolor.StateMachine;

using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.StateMachine;

namespace PRIVONOR.Eforms.Statemachine
{
    /// <summary>
    /// Its result on success is the new update contract, not the parent form.
    /// </summary>
    public class CreateClmUpdateContractAction : DalnetixAction<FormProcess>
    {
        private readonly MachineHelper _machineHelper;
        private readonly IEformService _eformService;
        private readonly IContractDao _contractDao;
        private readonly ICLMAttachmentDao _clmAttachmentDao;
        private readonly ICLMPresentationVersionDao _versionDao;

        public CreateClmUpdateContractAction(
            MachineHelper machineHelper,
            IEformService eformService,
            IContractDao contractDao,
            ICLMAttachmentDao clmAttachmentDao,
            ICLMPresentationVersionDao versionDao)
        {
            _machineHelper = machineHelper;
            _eformService = eformService;
            _contractDao = contractDao;
            _clmAttachmentDao = clmAttachmentDao;
            _versionDao = versionDao;
        }

        protected override async Task<IActionResult> InnerExecuteAsync(FormProcess context,
            CancellationToken ct = default)
        {
            var parent = context.Form;
            var form = parent.TypedClone();

            // The new contract carries the current day rather than the parent's date.
            form.Date = DateTime.Now.ToUtcKind().Date;
            // An empty id, a null state and a null number leave the copy without identity, state
            // or number; ParentForm keeps the link to the source contract.
            form.Id = Guid.Empty;
            form.StateId = null;
            form.Number = null;
            form.ParentForm = parent;

            // Reset GUIDs for child entities
            foreach (var value in form.Values)
            {
                // Values and Entries are looped without a null check, so both must be non-null;
                // Attachments and StateNotes may be null.
                value.ValueId = Guid.Empty;
            }

            foreach (var entry in form.Entries)
            {
                entry.Id = Guid.Empty;
            }

            if (form.Attachments != null)
            {
                foreach (var attachment in form.Attachments)
                {
                    attachment.Id = Guid.Empty;
                }
            }

            if (form.StateNotes != null)
            {
                foreach (var note in form.StateNotes)
                {
                    note.Id = Guid.Empty;
                }
            }

            // Create new contract via MachineHelper with EFD_ event prefix
            var res = await Create(form, ct).ConfigureAwait(false);

            // Messages from either the start step or the save step end the action with exactly
            // those messages.
            if (res.ActionResult.Messages != null && res.ActionResult.Messages.Any())
            {
                return Fail(res.ActionResult.Messages.ToArray());
            }

            FormDto childDto = res.ActionResult.Data;

            // A result without messages can still lack a form or an id, and that case is reported
            // as a failure too.
            if (childDto == null || childDto.Id == Guid.Empty)
            {
                return Fail("Update contract was not created");
            }

            // Copy Media (CLM) from parent to child
            await AttachMediaToChild(parent.Id, childDto.Id, ct).ConfigureAwait(false);

            return Done(childDto);
        }

        /// <summary>
        /// Nothing is attached when the child cannot be loaded by id, and the caller still returns
        /// Done in that case.
        /// </summary>
        private async Task AttachMediaToChild(Guid parentContractId, Guid childContractId, CancellationToken ct)
        {
            ContractDomain child = _contractDao.Find(childContractId, false);
            if (child == null)
            {
                return;
            }

            IList<StdQuestionaire> mediaQuestionaries = _clmAttachmentDao.ListMediaForContract(parentContractId);
            foreach (StdQuestionaire questionaire in mediaQuestionaries)
            {
                // Questionnaires without presentations are skipped; for the others only the first
                // presentation decides which published version is linked.
                if (questionaire.ClmPresentations == null || !questionaire.ClmPresentations.Any())
                {
                    continue;
                }

                var clmPresentation = questionaire.ClmPresentations[0];
                Guid presentationGuid = clmPresentation.Id;

                // The pair check keeps at most one attachment per child and questionnaire, so a
                // questionnaire already attached to the child is left alone.
                if (!_clmAttachmentDao.ListByPair(childContractId, questionaire.Id).Any())
                {
                    var attachment = new CLMAttachment
                    {
                        Contract = child,
                        Questionaire = questionaire,
                        Version = _versionDao.GetPublished(presentationGuid),
                    };
                    await _clmAttachmentDao.SaveAsync(attachment, ct).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// The starting action is chosen in this order: the DefaultNewAction of the
        /// native-configured type, then the module's DefaultNewAction, then the first available
        /// action. A null or empty id at one step moves on to the next.
        /// </summary>
        private async Task<PerformActionResult> Create(FormDto form, CancellationToken ct = default)
        {
            var availableActions = await _machineHelper.GetAvailableActionsAsync(form, true, ct: ct).ConfigureAwait(false);

            var settings = _eformService.GetModuleSettings();
            string defaultActionId = null;

            var tempItem = settings.Types.Where(t => t.IsConfiguredForNative).FirstOrDefault(x => x.Id == form.TypeId);
            if (tempItem != null && tempItem.UiSettings.DefaultNewAction != null)
            {
                defaultActionId = tempItem.UiSettings.DefaultNewAction.Id;
            }

            if (string.IsNullOrEmpty(defaultActionId) && settings.DefaultNewAction != null)
            {
                defaultActionId = settings.DefaultNewAction.Id;
            }

            if (string.IsNullOrEmpty(defaultActionId))
            {
                defaultActionId = availableActions.FirstOrDefault()?.Id;
            }

            PerformActionResult res = await _machineHelper.PerformActionAsync(form, defaultActionId, ct: ct)
                .ConfigureAwait(false);

            // If the start step gives messages or no form, the save is skipped and the start
            // result is returned.
            if ((res.ActionResult.Messages != null && res.ActionResult.Messages.Any()) || res.ActionResult.Data == null)
            {
                return res;
            }

            form = res.ActionResult.Data;

            // First throws InvalidOperationException when no available action has the code
            // __SAVE__.
            var act = (await _machineHelper.GetAvailableActionsAsync(form, true, ct: ct).ConfigureAwait(false))
                .First(x => x.Code == "__SAVE__");

            return await _machineHelper.PerformActionAsync(form, act.Id, ct: ct).ConfigureAwait(false);
        }
    }
}
