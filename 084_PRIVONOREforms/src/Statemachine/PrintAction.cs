/*
 * Renders a form into a PDF through a print template and then either hands it out as a temporary
 * download or saves it as an attachment of the form. SetParams takes the template name from the
 * action parameters, and InnerExecuteAsync calls Print, which picks the template, builds the
 * placeholder dictionary and renders it. Print returns null after putting a template list on the
 * process when the user has to choose, and InnerExecuteAsync then finishes without a document.
 * PrintForDigisignAction reuses Print with its own storing step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Template;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Welvolor.Templates;
using Serilog;


namespace PRIVONOR.Eforms.Statemachine
{
    public class PrintAction : DalnetixAction<FormProcess>
    {
        protected ICoValueDao CoValueDao { get; set; }
        protected IContractDao ContractDao { get; set; }
        protected IContractTemplateDao ContractTemplateDao { get; set; }
        protected ISecurityService SecurityService { get; set; }
        protected PrintHelper PrintHelper { get; set; }
        protected DalnetixTemplateProcessor DalnetixTemplateProcessor { get; set; }
        protected IStorageStrategy StorageStrategy { get; set; }
        protected IEformService EformService { get; private set; }
        /// <summary>
        /// Set by SetParams; Print uses it only to choose among several matching templates.
        /// </summary>
        public string TemplateName { get; set; }
        protected IFormValueProcessorFactory FormValueProcessor { get; set; }

        public PrintAction(
            ICoValueDao coValueDao,
            IContractDao contractDao,
            IContractTemplateDao contractTemplateDao,
            ISecurityService securityService,
            PrintHelper printHelper,
            DalnetixTemplateProcessor templateProcessor,
            IStorageStrategy storageStrategy,
            IEformService formService,
            IFormValueProcessorFactory formValueProcessor
            )
        {
            CoValueDao = coValueDao;
            ContractDao = contractDao;
            ContractTemplateDao = contractTemplateDao;
            SecurityService = securityService;
            PrintHelper = printHelper;
            DalnetixTemplateProcessor = templateProcessor;
            StorageStrategy = storageStrategy;
            EformService = formService;

            FormValueProcessor = formValueProcessor;
        }

        /// <summary>
        /// Only the text before the first ';' is used, so "Offer;x" gives TemplateName "Offer";
        /// null or empty parameters keep the earlier value.
        /// </summary>
        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);

            if (!string.IsNullOrEmpty(parameters))
            {
                var p = parameters.Split(';');
                var tpl = p.FirstOrDefault();

                TemplateName = tpl;
            }
        }

        protected override Task<IActionResult> InnerExecuteAsync(FormProcess context, CancellationToken ct = default)
        {
            var dto = context.Form;

            EFExportContext ctx;
            string template;
            var doc = Print(context, dto, out ctx, out template);
            // Null means Print has asked for a template choice, so the action ends with Done and
            // produces no file.
            if (doc == null)
            {
                return Task.FromResult(Done(dto));
            }

            // The processor for the form's type builds the file name from the form and the
            // template name returned by Print.
            string attchName = FormValueProcessorFactory.Get(dto.TypeId, FormValueProcessor).GenerateAttchName(dto, template);

            // Without PrintAndStore the PDF is kept only in file storage under a new Guid, and the
            // returned "PDF" user action carries that Guid so the caller can fetch the file.
            if (!context.PrintAndStore)
            {
                var guid = Guid.NewGuid().ToString();
                var fileInfo = new FileInfoDto();
                string SessionGuid;
                SessionGuid = guid;
                StorageStrategy.Save(SessionGuid, attchName + ".pdf", (byte[])doc.Data, null, fileInfo);
                return Task.FromResult<IActionResult>(new UserActionActionResult(new UserAction("PDF", new Guid(guid))) { State = ResultState.OK });
            }

            var attachment = new AttachmentDto()
            {
                Name = attchName,
                FileName = attchName + ".pdf",
                Data = (byte[])doc.Data
            };

            // A freshly built AttachmentDto is saved as a new attachment of the form, with a null
            // id passed to SaveAttachment.
            if (attachment.Id == Guid.Empty)
            {
                attachment = EformService.SaveAttachment(null, dto.Id, attachment.Name, attachment.Data, attachment.FileName);
            }


            return Task.FromResult(Done(dto));
        }

        /// <summary>
        /// With explicitTemplate the template is looked up by name and must exist; otherwise the
        /// candidates come from the contract's state and type and the current user's roles.
        /// </summary>
        protected IDocument Print(FormProcess context, FormDto dto, out EFExportContext exportContext, out string templatename, string explicitTemplate = null)
        {
            var contract = ContractDao.GetDetail(dto.Id);

            ContractTemplate template = null;
            if (explicitTemplate != null)
            {
                template = ContractTemplateDao.FindContractTemplateByName(explicitTemplate);

                if (template == null)
                {
                    throw new ArgumentOutOfRangeException("explicitTemplate", $"Can't find print template '{explicitTemplate}'");
                }
            }
            else
            {
                var roles =
                    SecurityService.GetUserRoles(SecurityService.CurrentUser.Login).Select(r => r.Id).ToList();
                var templates = ContractTemplateDao.Find(contract.State.Id, contract.Type.Id, null,
            roles);

                // With several candidates the order of choice is SelectedTemplateId, then
                // TemplateName ignoring case; with one candidate or none, the first one or null is
                // taken.
                if (templates.Count > 1)
                {
                    if (context.SelectedTemplateId != null)
                    {
                        template = templates.FirstOrDefault(x => x.Id == context.SelectedTemplateId.Value);
                    }


                    if (template == null && !string.IsNullOrEmpty(TemplateName))
                    {
                        template = templates.FirstOrDefault(x => x.Name.Equals(TemplateName, StringComparison.InvariantCultureIgnoreCase));
                    }

                    // When the process allows a choice and nothing matched, the candidates are
                    // listed on the process by name and Id, SkipNextAction is set, and null is
                    // returned with empty out values; if SelectTemplate is false, the missing
                    // template throws below instead.
                    if (context.SelectTemplate && template == null)
                    {
                        Log.Warning("Find multiple print templates, choosing first one");
                        context.SkipNextAction = true;
                        context.Templates = new List<SelectListItemWithValidDto>(templates.Select(x => new SelectListItemWithValidDto() { Text = x.Name, Value = x.Id.ToString() }));

                        exportContext = null;
                        templatename = null;
                        return null;
                    }
                }
                else
                {
                    template = templates.FirstOrDefault();
                }
            }

            // Null here means either no candidate existed or several existed and none was selected
            // while SelectTemplate was false; both end in ArgumentOutOfRangeException.
            if (template == null)
            {
                throw new ArgumentOutOfRangeException("templateId", "Can't find valid print template");
            }

            var data = new Dictionary<string, object>();

            var printHelperSettings = new PrintHelper.PrintHelperSettings()
            {
                MaxEntryCount = 50,
                UPKeys = new List<string>(),
                ExportNumbersWithThousandSeparator = true,
                PrintSeparatorForMultiValue = " ",
                NumberDecimalDigits = EformService.GetModuleSettings().PrintNumberDecimalDigits
            };

            // Base values from the contract go in first, so the later steps can override or extend
            // them.
            PrintHelper.PrepareData(data, contract, printHelperSettings);

            // Form values that have text are stored under "[Group.Key]"; for example, group "Head"
            // and key "Date" give "[Head.Date]", and this replaces any PrintHelper entry with that
            // key.
            foreach (var value in context.Form.Values)
            {
                if (!string.IsNullOrEmpty(value.Value))
                {
                    var key = $"[{value.GroupKey}.{value.Key}]";
                    data[key] = value.Value;
                }
            }

            // These entries use Add, so a key already placed by PrintHelper or by the form values
            // throws ArgumentException and the print fails.
            foreach (var _ in ContractDao.BuildDictionaryForReplacements(dto.Id, template.Id))
            {
                data.Add(_.Key, _.Value);
            }

            foreach (var tbl in ContractDao.BuildMergeFieldsForReplacements(dto.Id, template.Id))
            {
                data.Add(tbl.Key, tbl.Value);
            }

            // Runs after all the sources so it only fills keys that are still missing.
            FillEmpty(data, dto);

            // Signatures are added only when at least one carries data; a single one goes in as
            // its bytes under "SIGNATURE", while several go in as the whole list under
            // "SIGNATURES", including those without data.
            if (context.Signatures != null)
            {
                if (context.Signatures.Any(x => x.Data != null))
                {
                    if (context.Signatures.Count == 1)
                    {
                        data.Add("SIGNATURE", context.Signatures.First().Data);
                    }
                    else
                    {
                        data.Add("SIGNATURES", context.Signatures);
                    }
                }
            }

            // Rendering options for the template processor; the template bytes come from the
            // chosen template.
            var procInfo = new DalnetixProcessingInfo()
            {
                IsPdf = true,
                CreateUserLogin = SecurityService.CurrentUser.Name,
                IncludeSeed = false,
                SeedImage = null,
                UseDocX = false,
                Template = template.Data
            };

            procInfo.Add("SCALING", "Automatic");
            procInfo.Add("MARGIN_LEFT", 80f);
            procInfo.Add("MARGIN_RIGHT", 80f);

            // The same dictionary goes into the export context that Print hands back to its
            // caller.
            exportContext = EFExportContext.Create(data);
            templatename = template.Name;

            return DalnetixTemplateProcessor.RenderDocument(template.Id.ToString(), exportContext, procInfo);
        }

        /// <summary>
        /// Gives every field of the form type's template a single-space value under "[Key]" unless
        /// that key is already set, so empty fields render as blank; fields whose key is only
        /// whitespace are skipped.
        /// </summary>
        private void FillEmpty(Dictionary<string, object> dictionary, FormDto dto)
        {
            ICollection<FormFieldGroupDto> groups = EformService.GetTemplate(dto.TypeId).Groups;

            foreach (FormFieldGroupDto g in groups)
            {
                foreach (FormFieldDto f in g.Fields)
                {
                    string key = "[" + f.Key + "]";
                    if (!dictionary.ContainsKey(key) && f.Key.Trim() != string.Empty)
                    {
                        dictionary[key] = " ";
                    }
                }
            }
        }

        /// <summary>
        /// Logger tagged with PrintAction as its source context.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext<PrintAction>();
    }
}
