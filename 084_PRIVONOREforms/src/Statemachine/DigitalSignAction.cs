/*
 * Re-renders a form's existing PDF attachment through the template processor, using a PDF-signing
 * export context, and writes the output back over the same attachment. The attachment is found by
 * a name prefix that GetOrderName builds. If no attachment matches, the action fails. It runs
 * synchronously and wraps its results in completed tasks.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIVONOR.Eforms.Contract;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Template;
using Welvolor.StateMachine;
using Welvolor.Templates;
using Dalnetix.Common.Service.Contract.FileStorage;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.StateMachine;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.StateMachine;
using Dalnetix.Templates;
using Serilog;
using Dalnetix.Core.Dto;
using Welvolor.Helper.Compression;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Resources;

namespace PRIVONOR.Eforms.Statemachine;

public class DigitalSignAction : DalnetixAction<FormProcess>
{
    protected ICoValueDao CoValueDao { get; set; }
    protected IContractDao ContractDao { get; set; }
    protected IContractTemplateDao ContractTemplateDao { get; set; }
    protected ISecurityService SecurityService { get; set; }
    protected PrintHelper PrintHelper { get; set; }
    protected DalnetixTemplateProcessor DalnetixTemplateProcessor { get; set; }

    protected IStorageStrategy StorageStrategy { get; set; }

    protected IEformService EformService { get; }

    public string TemplateName { get; set; }
    private static readonly ILogger Log = Serilog.Log.ForContext<DigitalSignAction>();

    public DigitalSignAction(ICoValueDao coValueDao, IContractDao contractDao,
        IContractTemplateDao contractTemplateDao,
        ISecurityService securityService,
        PrintHelper printHelper,
        DalnetixTemplateProcessor templateProcessor,
        IStorageStrategy storageStrategy
        , IEformService formService
    )
    {
        this.CoValueDao = coValueDao;
        this.ContractDao = contractDao;
        this.ContractTemplateDao = contractTemplateDao;
        this.SecurityService = securityService;
        this.PrintHelper = printHelper;
        this.DalnetixTemplateProcessor = templateProcessor;
        this.StorageStrategy = storageStrategy;
        this.EformService = formService;
    }


    /// <summary>
    /// Keeps the first ';'-separated part. Because StringSplitOptions.None keeps empty parts, "A;B"
    /// gives "A" and ";B" gives an empty name.
    /// </summary>
    public override void SetParams(string parameters)
    {
        base.SetParams(parameters);
        if (!string.IsNullOrEmpty(parameters))
        {
            var strArrays = parameters.Split(';', StringSplitOptions.None);
            this.TemplateName = strArrays.FirstOrDefault();
        }
    }

    protected override Task<IActionResult> InnerExecuteAsync(FormProcess context,
        CancellationToken ct = default(CancellationToken))
    {
        FormDto dto = context.CurrentForm;

        var attname = GetOrderName(dto);
        var attachments = this.EformService.FindAttachments(dto.Id, null, false);
        // Prefix match: the first attachment, in FindAttachments' order, whose name starts with
        // the generated name is used. Longer names such as the prefix plus a suffix also match.
        var att = attachments.FirstOrDefault(x => x.Name.StartsWith(attname));
        if (att == null)
        {
            return Task.FromResult(Fail("Dokument není v prilohách"));
        }

        // Reloads the attachment by id. Its Data then serves as the template for rendering.
        att = this.EformService.GetFormAttachment(att.Id);

        // Configures PDF output with no seed image and no DocX path. The current user's login is
        // recorded as the creating user.
        DalnetixProcessingInfo context1 = new DalnetixProcessingInfo();
        context1.IsPdf = true;
        context1.CreateUserLogin = SecurityService.CurrentUser.Name;
        context1.IncludeSeed = false;
        context1.SeedImage = null;
        context1.UseDocX = false;
        context1.Template = att.Data;
        var exportContext = PdfSignExportContext.Create(null, null);
        var doc = DalnetixTemplateProcessor.RenderDocument(null, exportContext, context1);
        // Casts the rendered output to bytes. Passing the existing id to SaveAttachment stores the
        // result under that same attachment, with status New.
        att.Data = (byte[])doc.Data;
        this.EformService.SaveAttachment(att.Id, context.Form.Id, att.Name, att.Data, att.FileName, false, AttachmentStatus.New);

        return Task.FromResult(Done(context.Form));
    }
    /// <summary>
    /// Builds the name "Supplier, TypeName, dd. MM. yyyy". For example, supplier "S1" and type "T1"
    /// give "S1, T1, " followed by day, month and year joined by dots. It is virtual, so subclasses
    /// can change the lookup name.
    /// </summary>
    protected virtual string GetOrderName(FormDto dto)
    {
        return dto.Supplier + ", " + dto.TypeName + ", " + dto.Date.ToString("dd. MM. yyyy");
    }
}
