/*
 * Email action that needs a note first. When the process carries the NOTE confirmation key, it
 * saves the process's note as a contract note and then sends the email through the base
 * SendEmailAction. Otherwise it fails with a NOTE_REQUESTED user action. NoteSendEmail is the
 * sending step: it adds the note, extra attachment ids and placeholder values to collections on
 * this instance before calling SendEmail with the given event and template names.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Domain;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Welvolor.StateMachine;
using Serilog;

namespace PRIVONOR.Eforms.Statemachine
{
    public class NoteSendEmailAction : SendEmailAction
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<NoteSendEmailAction>();

        /// <summary>
        /// InnerExecuteAsync checks for this confirmation key on the process. Without it, no note
        /// is stored and no email is sent.
        /// </summary>
        public const string ConfirmKey = "NOTE";

        public IContractNoteDao ContractNoteDao { get; set; }

        public NoteSendEmailAction(Welvolor.Notification.INotification notification, IPersonDao personDao,
            IInstitutionDao institutionDao, ICoValueDao coValueDao, IContractDao contractDao,
            IContractTemplateDao contractTemplateDao, ISecurityService securityService, PrintHelper printHelper,
            DalnetixTemplateProcessor templateProcessor, IStorageStrategy storageStrategy, IEformService eformService,
            IFormValueProcessorFactory formValueProcessor, IManageOrgStructureService orgStructureService,
            INoteSearchService noteSearchService, Welvolor.Templates.ITemplateManager templateManager, 
            IRepManagerRelationDao repManagerRelationDao, ProcessFactory processFactory,            
            MachineHelper machineHelper, IBinaryDataDao binaryDataDao, IWorkplaceDao workplaceDao,
            IContractNoteDao contractNoteDao) :
            base(notification, personDao, institutionDao, coValueDao, contractDao, contractTemplateDao,
                securityService, printHelper, templateProcessor, storageStrategy, eformService,
                formValueProcessor, orgStructureService, noteSearchService, templateManager, repManagerRelationDao, processFactory, machineHelper, binaryDataDao, workplaceDao)
        {
            ContractNoteDao = contractNoteDao;
        }

        protected override async Task<Welvolor.StateMachine.IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default(CancellationToken))
        {
            if (context != null && context.HasConfirmationKey(ConfirmKey))
            {
                StoreNote(context);

                // StoreNote runs before the email is sent, so the note is already saved by the
                // time SendEmail runs.
                return await NoteSendEmail(context, this.EventName, this.TemplateName, context.Note, null, null, ct)
                    .ConfigureAwait(false);
            }
            else
            {
                // Without the key, SkipNextAction is set on a non-null process, and a failed
                // result carrying a NOTE_REQUESTED user action with an empty id is returned.
                if(context != null) context.SkipNextAction = true;
                return new UserActionActionResult(new UserAction("NOTE_REQUESTED", Guid.Empty)) { State = ResultState.Failed };
            }
        }

        public async Task<Welvolor.StateMachine.IActionResult> NoteSendEmail(FormProcess context, string EventName, string TemplateName, string note, List<Guid> attachmentIds, List<PlaceholderValueWithReplace> placeholderValues, CancellationToken ct = default)
        {
            // A null or empty note, attachment list or placeholder list is skipped. The others are
            // added to collections on this instance, which this method does not clear, and the
            // SendEmail call follows.
            if (!String.IsNullOrEmpty(note))
            {
                this.AdditionalOutputData.Add("Note", note);
            }

            if (attachmentIds?.Count > 0)
            {
                this.ExtraAttachmentBinaryDataIds.AddRange(attachmentIds);
            }

            if (placeholderValues?.Count > 0)
            {
                this.WinClientPlaceholderValues.AddRange(placeholderValues);
            }

            return await SendEmail(
                context, EventName, TemplateName, ct).ConfigureAwait(false);
        }

        private void StoreNote(FormProcess context)
        {
            // The note is linked to the contract by the form id alone and owned by the current
            // user. Its caption is today's short date followed by the current transition's
            // description, and its type is the general note type.
            ContractNoteDao.Save(new ContractNote
            {
                Contract = new ContractDomain()
                {
                    Id = context.Form.Id
                },
                Owner = new User(SecurityService.CurrentUser.Id),
                Caption = DateTime.Now.Date.ToShortDateString() + " " + context.CurrentTransition.Description,
                TextPlain = context.Note,
                NoteType = new DramerexType(NoteTypes.General.Id)
            });
        }
    }
}
