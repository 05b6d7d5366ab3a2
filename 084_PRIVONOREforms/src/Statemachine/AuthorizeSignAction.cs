/*
 * Handles electronic signing of a printed form, building on PrintAction. On the first pass it
 * prints the form. If no document comes back and templates exist, it asks the user to pick one.
 * Otherwise it saves the PDF under a new GUID storage key and returns a pending SIGN action for
 * that key. When more than one signature is needed, the signature count and descriptions are
 * attached as JSON. On the return pass with the SIGNING key and signature data, it sets
 * PrintAndStore and runs the base PrintAction.
 */
using Welvolor.Templates;
using Welvolor.StateMachine;
using Dalnetix.Contract;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Dalnetix.Templates.Service.Contract.Dto;
using Newtonsoft.Json;
using Serilog;
using Spring.Transaction.Interceptor;
using Spring.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Resources.SR;
using System.Threading;
using System.Threading.Tasks;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Notification.Sms.Contract;
using Welvolor.Notification;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Template;
using PRIVONOR.DigisignApi;
using Dalnetix.Tools.Service.Contract;

namespace PRIVONOR.Eforms.Statemachine
{
    public class AuthorizeSignAction : PrintAction
    {
        /// <summary>
        /// The number of signatures requested. Only a value above 1 is passed to the signing step,
        /// together with SignatureDescription.
        /// </summary>
        public short SignatureCount { get; set; } = 1;

        public List<string> SignatureDescription { get; set; }

        public AuthorizeSignAction(
            ICoValueDao coValueDao,
            IContractDao contractDao,
            IContractTemplateDao contractTemplateDao,
            ISecurityService securityService,
            PrintHelper printHelper,
            Dalnetix.Templates.DalnetixTemplateProcessor templateProcessor,
            Dalnetix.Common.Service.Contract.FileStorage.IStorageStrategy storageStrategy,
            IEformService formService,
            IFormValueProcessorFactory formValueProcessor)
            : base(coValueDao, contractDao, contractTemplateDao, securityService, printHelper, templateProcessor, storageStrategy, formService, formValueProcessor)
        {
        }

        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);

            // The whole string goes to the base class, but here only the part before the first ';'
            // is read, split on ','. The first item is the count and the rest are descriptions.
            // For example, "2,Client,Adviser;x" gives SignatureCount 2 and the two descriptions,
            // while "3" leaves SignatureDescription as it was. A count that is not a number throws
            // from Convert.ToInt16.
            if (!string.IsNullOrEmpty(parameters))
            {
                string[] paras = parameters.Split(';')[0].Split(',');
                SignatureCount = Convert.ToInt16(paras[0]);
                if (paras.Length > 1)
                {
                    SignatureDescription = new List<string>();
                    for (int i = 1; i < paras.Length; i++)
                    {
                        SignatureDescription.Add(paras[i]);
                    }
                }
            }
        }

        protected override async Task<IActionResult> InnerExecuteAsync(FormProcess ctx, CancellationToken ct = default(CancellationToken))
        {
            // A SELECT_TEMPLATE key is the answer to the template question, not a signing result,
            // so it falls through and the form is printed again.
            if (ctx != null && ctx.HasConfirmationKey() && !ctx.HasConfirmationKey("SELECT_TEMPLATE"))
            {
                if (Validate(ctx.GetConfirmationKey(), ctx))
                {
                    ctx.PrintAndStore = true;
                    return await base.InnerExecuteAsync(ctx, ct).ConfigureAwait(false);
                }
                ctx.SkipNextAction = true;
                // When no usable signature came back, the action fails with the invalid-signature
                // message and flags SkipNextAction.
                return Fail(Dalnetix.Resources.SR.Messages.msgInvalidSignature);
            }

            if (ctx != null) ctx.SkipNextAction = true;

            var dto = ctx.Form;

            EFExportContext template = null;
            // SelectTemplate is cleared only once a template id has been chosen. Otherwise the
            // process keeps its current value going into Print.
            if (ctx.SelectedTemplateId != null)
            {
                ctx.SelectTemplate = false;
            }
            string type_name = null;

            IDocument print = Print(ctx, dto, out template, out type_name);

            // No document together with a template list means the user has to choose. The answer
            // comes back on this process id with the SELECT_TEMPLATE key.
            if (print == null && ctx.Templates != null)
            {
                var act = new UserActionActionResult(
                    new UserAction("SELECT_TEMPLATE", new System.Guid(ctx.Id)))
                { State = ResultState.Pending };
                return act;
            }

            var storageEntry = new FileInfoDto();
            // The fresh GUID serves both as the file storage key and as the id of the SIGN user
            // action. The signing step therefore refers to the stored PDF, not to the process id.
            string storage_key = System.Guid.NewGuid().ToString();

            string docname = FormValueProcessorFactory.Get(dto.TypeId,FormValueProcessor)
                .GenerateAttchName(dto, type_name);

            StorageStrategy.Save(storage_key, docname + ".pdf", (byte[])print.Data, null, storageEntry);


            var signAction = new UserAction("SIGN", new System.Guid(storage_key));
            // A single signature sends no parameters. The JSON with Count and SignatureDescription
            // is added only when several signatures are required.
            if (SignatureCount > 1)
            {
                ParamSignatureDto param = new ParamSignatureDto();
                param.Count = SignatureCount;
                param.SignatureDescription = SignatureDescription;
                signAction.Parameters = JsonConvert.SerializeObject(param);
            }
            var act2 = new UserActionActionResult(signAction)
            { State = ResultState.Pending };
            return act2;
        }

        private bool Validate(string ctxUserConfirmationKey, FormProcess ctx)
        {
            // Only the key SIGNING, compared case-insensitively, is accepted, and only when at
            // least one returned signature has data. Any other key, or a null signature list, is
            // invalid.
            if ("SIGNING".Equals(ctxUserConfirmationKey, StringComparison.InvariantCultureIgnoreCase)
                && ctx.Signatures != null)
            {
                return ctx.Signatures.Any(x => x.Data != null);
            }
            return false;
        }

        private string FormatPhoneNumber(string to)
        {
            var result = to;
            if (!string.IsNullOrEmpty(to))
            {
                if (to[0] == '0' && to[1] != '0')
                {
                    result = "+42" + to;
                }
            }

            return result;
        }

        private string GetPhoneNumber(FormDto dto)
        {
            var formValProc = FormValueProcessorFactory.Get(dto.TypeId, this.FormValueProcessor);
            FormFieldValueDto telVal = formValProc.Translate(dto, "TELEFON").FirstOrDefault();
            string result = telVal?.Value;
            if (result == null)
            {
                result = dto.Person.Address.PhoneWork1;
            }
            if (telVal == null && string.IsNullOrEmpty(result))
            {
                result = dto.Person.Address.PhoneWork2;
            }
            if (telVal == null && string.IsNullOrEmpty(result))
            {
                result = dto.Person.Address.PhoneWork3;
            }
            return result;
        }
    }
}
