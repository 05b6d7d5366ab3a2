/*
 * Renders the form in the same way as PrintAction but always stores the PDF as a form attachment,
 * whatever PrintAndStore says. An attachment with the same file name is overwritten in place
 * rather than duplicated, and the form's attachment list is refreshed so that it includes the
 * result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Template;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;

namespace PRIVONOR.Eforms.Statemachine
{
    public class PrintForDigisignAction : PrintAction
    {
        public PrintForDigisignAction(ICoValueDao coValueDao, IContractDao contractDao, IContractTemplateDao contractTemplateDao, ISecurityService securityService, Dalnetix.Contract.StateMachine.PrintHelper printHelper,
            DalnetixTemplateProcessor templateProcessor, IStorageStrategy storageStrategy, IEformService formService, IFormValueProcessorFactory formValueProcessor) : base(coValueDao, contractDao, contractTemplateDao, securityService, printHelper, templateProcessor, storageStrategy, formService, formValueProcessor)
        {
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            var dto = context.Form;

            EFExportContext ctx;
            string template;
            var doc = Print(context, dto, out ctx, out template);
            // Null from Print means a template choice is pending, so the action ends without
            // saving anything.
            if (doc == null)
            {
                return Task.FromResult(Done(dto));
            }


            string attchName = FormValueProcessorFactory.Get(dto.TypeId, FormValueProcessor).GenerateAttchName(dto, template);


            var attdto = new AttachmentDto
            {
                Name = attchName,
                FileName = attchName + ".pdf",
                Data = (byte[])doc.Data
            };

            // Reloads the attachments from the service so the name match below sees what is
            // actually stored.
            dto.Attachments = EformService.FindAttachments(dto.Id);
            if (attdto.Id == Guid.Empty)
            {
                Guid? attId = null;
                // File names are compared ignoring case, so "Offer.pdf" and "offer.PDF" count as
                // the same file and the existing Id is reused.
                var ex = dto.Attachments.FirstOrDefault(x => x.FileName.Equals(attdto.FileName, StringComparison.InvariantCultureIgnoreCase));
                if (ex != null)
                {
                    attId = ex.Id;
                }
                attdto = EformService.SaveAttachment(attId, dto.Id, attdto.Name, attdto.Data, attdto.FileName);
                // Only a newly created attachment is appended; an overwritten one already has an
                // entry in the reloaded list.
                if (attId == null)
                {
                    dto.Attachments.Add(attdto);
                }
            }


            return Task.FromResult(Done(dto));
        }
    }
}
