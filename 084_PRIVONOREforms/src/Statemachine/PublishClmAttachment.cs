/*
 * Publishes every media item attached to the contract behind the process. Items for which
 * IsUnderMlr is true are published through the version service, and the rest get status PUBLISHED
 * and are saved directly. The first failure stops the loop with Fail, and items already handled
 * stay published.
 */
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Contract;
using Dalnetix.ActivityCR.Service.Contract;
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Common.Domain;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Core.Dao;
using Dalnetix.StateMachine;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIVONOR.Eforms.Statemachine
{
    public class PublishClmAttachment : DalnetixAction<FormProcess>
    {
        private readonly IDao<CLMPresentation> CLMPresentationDao;
        private readonly ICLMAttachmentDao CLMAttachmentDao;
        private readonly IClmVersionService ClmVersionService;

        public PublishClmAttachment(IDao<CLMPresentation> CLMPresentationDao, ICLMAttachmentDao CLMAttachmentDao, IClmVersionService ClmVersionService)
        {
            this.CLMPresentationDao = CLMPresentationDao;
            this.CLMAttachmentDao = CLMAttachmentDao;
            this.ClmVersionService = ClmVersionService;
        }

        protected override async Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            // ProcessFactory sets the process Id from the form's Id; Guid.Parse throws
            // FormatException if the Id is not a Guid.
            Guid contractId = Guid.Parse(context.Id);
            var attachments = this.CLMAttachmentDao.ListMediaForContract(contractId);
            // Having no media is logged as an error but still ends with Done, not Fail.
            if (attachments.Count == 0)
            {
                Log.Error("No attachments found for contract [{Id}]", context.Id);
                return Done("No attachments found");
            }

            foreach (StdQuestionaire attch in attachments)
            {
                // Only the first presentation of each item is published; it is read before the try
                // block, so an item without presentations throws out of the method instead of
                // returning Fail.
                CLMPresentation media = attch.ClmPresentations[0];
                try
                {
                    if (this.ClmVersionService.IsUnderMlr(media.Id))
                    {
                        this.ClmVersionService.PublishVersion(media.Id, contractId);
                    }
                    else 
                    {
                        media.StatusCode = ClmStatus.PUBLISHED;
                        await this.CLMPresentationDao.SaveAsync(media, ct).ConfigureAwait(false);
                    }
                }
                catch (Exception ex) 
                {
                    // Any exception from the service or the save is logged with both ids and turns
                    // into Fail; the remaining items are not processed.
                    Log.Error(ex, "PublishClmAttachment selhalo pro medium {MediaId} kontraktu {ContractId}", media.Id, contractId);
                    return Fail("Publish failed");
                }
            }

            return Done("OK");
        }

        /// <summary>
        /// Logger tagged with this class as its source context.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<PublishClmAttachment>();
    }
}
