/*
 * Serves issue records to callers: it loads and searches issues through the DAOs, builds detail
 * DTOs with linked institutions and comments, saves comments, and moves issues between states
 * through a state machine. Every state query or change wraps the issue DTO in an IssueProcess, and
 * after a transition it removes the issue's cached entry and recomputes the available actions.
 * Printing and Excel export share one path: an issue becomes a placeholder-to-value dictionary,
 * which is filled into a Word template, or into an Excel workbook once per issue.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Dto.Helper;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Issues.Contract;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Issues.Contract.ET;
using Dalnetix.Issues.Dao.Contract;
using Dalnetix.Issues.Domain;
using Dalnetix.Issues.Dto.Helper;
using Dalnetix.Issues.Setting;
using Dalnetix.Issues.StateMachine;
using Dalnetix.StateMachine;
using Dalnetix.StateMachine.Helper;
using Spring.Transaction.Interceptor;
using Welvolor.StateMachine;
using Dalnetix.ModuleSettings;
using Dalnetix.Resources;
using Dalnetix.Resources.ET;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Templates;
using Dalnetix.Templates.Domain;
using Dalnetix.Tools.Service.Contract;
using Dalnetix.Templates.Dao.Contract;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Issues;

public class IssueService : IIssueService
{
    private static readonly ILogger Log = Serilog.Log.ForContext<IssueService>();
    /// <summary>
    /// Prefix for cache keys; an issue's key is this text followed by its Id, as removed in
    /// PerformAction.
    /// </summary>
    private const string CacheRegionName = "IssueService";
    /// <summary>
    /// Collaborators are settable properties assigned from outside, and each method dereferences
    /// the ones it uses without a null check.
    /// </summary>
    public ICacheService CacheService { get; set; }

    public ISecurityService SecurityService { get; set; }

    public IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

    public IManageOrderService OrderService { get; set; }

    public IExportService ExportService { get; set; }

    public IIssueDao IssueDao { get; set; }

    public IIssueCommentDao IssueCommentDao { get; set; }

    public IInstitutionDao InstitutionDao { get; set; }

    public ITemplateStoreDao TemplateStoreDao { get; set; }

    public IssueSettingProvider SettingsProvider { get; set; }

    public IBeGeoUnitDao BeGeoUnitDao { get; set; }

    public IStateModelPersistenceSupport ModelPersistence { get; set; }

    public IDalnetixStateMachine StateMachine { get; set; }

    public ProcessFactory ProcessFactory { get; set; }

    /// <summary>
    /// Read again from persistence on every access, using the issue state table's group key, so
    /// each use in a method calls GetPersisted anew.
    /// </summary>
    private IStateModel StateModel
    {
        get { return ModelPersistence.GetPersisted(IssueStates.ET.GroupKey); }
    }

    /// <summary>
    /// vrátí možné transformace issue
    /// </summary>
    /// <param name="dto"></param>
    /// <returns></returns>
    [Transaction]
    public async Task<IList<ActionDto>> GetAvailableActions(IssueDto dto, CancellationToken ct)
    {
        // The start key is written onto the caller's dto, so it stays set after this call returns.
        if (dto.State == null)
            // provede se, pokud je issue nove
            dto.State = new DramerexTypeDto {Key = "__START__"};
        IssueProcess issueProcess = ProcessFactory.CreateProcess(dto, StateModel);

        IList<ITransition> transitions;
        // A StateModelException is logged and becomes an empty list, so callers see no actions
        // instead of an error; other exceptions still propagate.
        try
        {
            transitions = (
                await StateMachine.GetValidTransitionsAsync(StateModel, issueProcess, null, "", ct)
                    .ConfigureAwait(false));
        }
        catch (StateModelException se)
        {
            Log.Error(se.ToString());
            transitions = new List<ITransition>();
        }

        // Localize is given the current state key, and the result is copied into a new list.
        return transitions.Localize(dto.State.Key).ToList();
    }

    /// <summary>
    /// najde platný přechod stavem na základě dat
    /// zkusí přechod provést, pokud je to možné, provede se, jinak bude exception
    /// prováďení akce změní data
    /// </summary>
    /// <param name="action"></param>
    /// <param name="dto"></param>
    /// <param name="ct"></param>
    /// <returns></returns>
    [Transaction]
    public async Task<ActionResultDto<IssueDto>> PerformAction(string action, IssueDto dto, CancellationToken ct)
    {
        // The process holds the caller's dto, so the transition's actions change that object, and
        // the result is read back from the process afterwards.
        IssueProcess process = ProcessFactory.CreateProcess(dto, StateModel);
        ITransition transition =
            (await StateMachine.GetValidTransition(StateModel, process, null, action, ct).ConfigureAwait(false));
        await StateMachine.ExecuteTransitionAsync(transition, process, ct).ConfigureAwait(false);
        ActionResultDto<IssueDto> ares = process.GetActionResultDto<IssueDto>();
        // Actions are computed from the issue after the transition, so they belong to the new
        // state.
        ares.Data.AvailableActions = await GetAvailableActions(process.Issue, ct).ConfigureAwait(false);
        // The state is swapped for the table entry with the same Id, so the DTO carries the
        // table's full state object; First throws if no entry has that Id.
        if (ares.Data.State != null && ares.Data.State.Id != Guid.Empty)
            ares.Data.State = IssueStates.ET.First(s => s.Id == ares.Data.State.Id);
        // The cached entry for this issue, keyed as region name plus Id, is removed only after the
        // transition has run.
        CacheService.Remove(CacheRegionName + ares.Data.Id.ToString());
        return ares;
    }

    [Transaction]
    public DataSet Search(IssueSearchDto search)
    {
        // Every filter field is passed straight to the DAO; no filtering happens here.
        return IssueDao.Search(search.Columns, search.ProfileColumns, search.InstitutionColumns, search.DateFrom, search.DateTo,search.InstitutionId,
            search.Types, search.States, search.Owners, search.GeoUnits, search.InvoiceNo, search.DepositNo, search.IssueNo, search.InstitutionICO);
    }

    [Transaction]
    public async Task<IssueDto> GetDetail(Guid issueId, Guid? desiredStateId, bool clone = false, CancellationToken ct = default(CancellationToken))
    {
        Issue issue = await IssueDao.FindAsync(issueId, false, ct).ConfigureAwait(false);
        // An unknown Id yields a new, unsaved issue DTO instead of null, and that path returns
        // without computing available actions.
        if (issue == null)
        {
            return CreateNewIssue(desiredStateId);
        }

        IssueDto dto = issue.CreateDto();
        if (issue.Links != null)
            dto.Links = issue.Links.Select(x => x.CreateDto()).ToList();
        // Only the first institution link is enriched; its institution is replaced by a DTO built
        // from the reloaded entity, with address and type DTOs added.
        IssueInstitutionLinkDto inst = dto.Links.OfType<IssueInstitutionLinkDto>().FirstOrDefault();
        if (inst != null)
        {
            Institution wbinstitution = await InstitutionDao.FindAsync(inst.Institution.Id, false, ct).ConfigureAwait(false);
            if (inst != null)
            {
                inst.Institution = wbinstitution.CreateDto();
                inst.Institution.Address = wbinstitution.Address.CreateDto();
                inst.Institution.InstitutionType = wbinstitution.InstitutionType.CreateDto();
            }
        }

        if (issue.Comments != null)
            dto.Comments = issue.Comments.Select(x => x.CreateDto()).ToList();

        // A clone keeps the issue's content but is reassigned to the current user with a fresh
        // creation time and the requested state, so desiredStateId must have a value here; the
        // state is null when no table entry has that Id.
        if (clone)
        {
            dto = dto.Clone();
            dto.AssignedTo = SecurityService.CurrentUser;
            dto.ReportedBy = SecurityService.CurrentUser;
            dto.Created = DateTime.Now;
            dto.State = IssueStates.ET.Data.FirstOrDefault(x => x.Id == desiredStateId.Value);
        }

        // Computed after cloning, so a clone gets the actions of its requested state.
        dto.AvailableActions = await GetAvailableActions(dto, ct).ConfigureAwait(false);

        return dto;
    }

    /// <summary>
    /// Builds an unsaved issue in the requested state, assigned to and reported by the current
    /// user; desiredStateId must have a value, and the state is null when no table entry matches.
    /// </summary>
    private IssueDto CreateNewIssue(Guid? desiredStateId)
    {
        return new IssueDto
        {
            State = IssueStates.ET.Data.FirstOrDefault(x => x.Id == desiredStateId.Value),
            AssignedTo = SecurityService.CurrentUser,
            ReportedBy = SecurityService.CurrentUser,
            Created = DateTime.Now
        };
    }

    [Transaction]
    public IssueCommentDto SaveComment(IssueCommentDto newComment)
    {
        // The owner is always the current user, whatever the incoming DTO holds, and the issue is
        // referenced by Id alone.
        IssueComment issueComment = new IssueComment(newComment.Id)
        {
            Owner = new User(SecurityService.CurrentUser.Id),
            Issue = new Issue(newComment.Issue.Id),
            Date = newComment.Date,
            Text = newComment.Text
        };

        // The returned DTO is built from the entity the DAO returns, not from the incoming one.
        newComment = IssueCommentDao.Save(issueComment).CreateDto();
        return newComment;
    }

    public IssueModuleSettingDto GetModuleSetting()
    {
        return (SettingsProvider.Settings);
    }

    [Transaction(ReadOnly = true)]
    public byte[] Print(Guid issueId, bool asPdf)
    {
        // No template means null and no issue is loaded; GetPrintTemplate throws for compressed or
        // non-Word templates.
        TemplateStore tstore = GetPrintTemplate();

        if (tstore == null) return null;
        
        Issue issue = IssueDao.Find(issueId,false);
        Dictionary<string, object> keyValues = BuildDictionaryForReplacements(issue);
        
        // The last flag tells the exporter whether the template is docx rather than doc.
        byte[] data = ExportService.FillTemplate(tstore.Data, asPdf, keyValues, false, SecurityService.CurrentUser.Login, null, tstore.Extension == "docx");
        return data;
    }

    /// <summary>
    /// Maps bracketed placeholder names to values for one issue: fixed fields, per-state log data,
    /// link data, thirty comment slots, then empty defaults for institution and order keys. Add
    /// throws on a repeated key, so the link loop expects at most one institution link and one
    /// order link.
    /// </summary>
    private Dictionary<string, object> BuildDictionaryForReplacements(Issue issue)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("[ASSIGNEDTO_NAME]", issue.AssignedTo.Name);
        dict.Add("[CREATED_DATE]", issue.Created.ToString("dd-MM-yyyy"));
        dict.Add("[CREATED_TIME]", issue.Created.ToString("HH:mm"));
        dict.Add("[DESCRIPTION]", issue.Description);
        
        // Comment texts, newest first, one per line; with an older comment A and a newer B the
        // text is B, newline, A.
        string comments = string.Join(Environment.NewLine,
            issue.Comments.OrderByDescending(x => x.Date)
                .Select(x => x.Text).ToArray());
        
        dict.Add("[DESCRIPTION_WITHCOMMENTS]", issue.Description + Environment.NewLine + comments);
        dict.Add("[COMMENTS]", comments);
        dict.Add("[DUE_DATE]", issue.DueDate.ToString("dd-MM-yyyy"));
        dict.Add("[CHANNEL_NAME]", issue.Channel.Name);
        // The raw bool goes in here, while the next key holds a translation looked up by its text,
        // True or False.
        dict.Add("[CRITICAL]", issue.IsCritical);
        dict.Add("[CRITICAL_TRANS]", Translations.ET.GetResource(issue.IsCritical.ToString()));
        dict.Add("[PRIORITY_NAME]", issue.Priority.Name);
        dict.Add("[REPORTEDBY_NAME]", issue.ReportedBy.Name);
        dict.Add("[RESOLVED_DATE]", issue.Resolved.ToString("dd-MM-yyyy"));
        dict.Add("[STATE_NAME]", issue.State.Name);
        dict.Add("[TYPE_NAME]", issue.Type.Name);
        dict.Add("[INVOICE_NUM]", issue.InvoiceNumber);
        dict.Add("[DEPOSIT_NUM]", issue.DepositNumber);
        dict.Add("[EXTERNAL_LINK]", issue.ExternalLink);
        dict.Add("[ISSUE_NUM]", issue.IssueNumber);
        
        // Each defined state adds three keys; a state with key X yields [STATE_X], [STATE_X_TIME]
        // and [STATE_X_USERNAME], empty when the issue has no log entry for it. The guard skips a
        // state whose key is already present.
        foreach (var state in IssueStates.ET.Data)
        {
            if (!dict.ContainsKey("[STATE_" + state.Key + "]"))
            {
                // The first matching log entry in list order is used; the logs are not sorted
                // here.
                IssueStateLog stateLog = issue.StateLogs.FirstOrDefault(x => x.State.Id == state.Id);
                dict.Add("[STATE_" + state.Key + "]",stateLog != null ? stateLog.Date.ToString("dd-MM-yyyy"):"");
                dict.Add("[STATE_" + state.Key + "_TIME]", stateLog != null ? stateLog.Date.ToString("HH:mm"):"");
                dict.Add("[STATE_" + state.Key + "_USERNAME]", stateLog != null ? stateLog.Owner.Name:"");
            }
        }

        foreach (var link in issue.Links)
        {
            if (link.Institution != null)
            {
                // The institution is reloaded by Id for its own fields, while the geo-unit lookup
                // uses the linked institution's address and the issue's creation date; the first
                // person of type REPRESENTATIVE supplies the name of their first user.
                var inst = InstitutionDao.Find(link.Institution.Id, false);
                var rep = BeGeoUnitDao.GetPersonsForGeoUnit(link.Institution.Address.GeoUnit.Id, issue.Created.Date, true)
                    .FirstOrDefault(x => x.PersonType.Key == "REPRESENTATIVE");

                dict.Add("[INST_GEO_REP]", rep != null ? rep.Users.FirstOrDefault().Name : "");
                dict.Add("[INST_NAME]", inst.Name);
                dict.Add("[INST_TYPE]", inst.InstitutionType.Name);
                dict.Add("[INST_ICO]", inst.Ico);
                dict.Add("[INST_DIC]", inst.Dic);
                dict.Add("[INST_IBAN]", inst.IBAN);
                dict.Add("[INST_IDNO1]", inst.Idno1);
                dict.Add("[INST_CITY]", inst.Address.City);
                dict.Add("[INST_STREET]", inst.Address.Line1);
                dict.Add("[INST_PARISH]", inst.Address.Parish);
                dict.Add("[INST_ZIP]", inst.Address.Zip);
            }
            else if (link.TOrderId.HasValue)
            {
                // An order link contributes its number, state name and template name, with an
                // empty name when it has no template.
                TransferOrderDto order = OrderService.GetOrder(link.TOrderId.Value, false, false);
                dict.Add("[ORDER_NUMBER]", order.OrderNumber);
                dict.Add("[ORDER_STATE]", order.State.Name);
                dict.Add("[ORDER_TEMPLATE]", order.Template != null ? order.Template.Name : "");
            }
        }

        // Thirty slots, indexes 0 to 29, newest comment first; with two comments, slots 0 and 1
        // are filled and 2 to 29 hold empty strings, and comments past the thirtieth are left out.
        // The sort also reorders the entity's own Comments list.
        for (int i = 0; i < 30; i++)
        {
            issue.Comments = issue.Comments.OrderByDescending(x => x.Date).ToList();
            var comment = issue.Comments.Count > i ? issue.Comments[i] : null;
            dict.Add("[COMMENT_DATE" + i + "]", comment != null ? comment.Date.ToString() : "");
            dict.Add("[COMMENT_OWNER" + i + "]", comment != null ? comment.Owner.Name : "");
            dict.Add("[COMMENT_TEXT" + i + "]", comment != null ? comment.Text : "");
        }

        // Empty defaults for an issue without an institution link, so every INST key exists.
        if (!dict.ContainsKey("[INST_NAME]"))
            dict.Add("[INST_NAME]", "");
        if (!dict.ContainsKey("[INST_TYPE]"))
            dict.Add("[INST_TYPE]", "");
        if (!dict.ContainsKey("[INST_ICO]"))
            dict.Add("[INST_ICO]", "");
        if (!dict.ContainsKey("[INST_DIC]"))
            dict.Add("[INST_DIC]", "");
        if (!dict.ContainsKey("[INST_IBAN]"))
            dict.Add("[INST_IBAN]", "");
        if (!dict.ContainsKey("[INST_IDNO1]"))
            dict.Add("[INST_IDNO1]", "");
        if (!dict.ContainsKey("[INST_CITY]"))
            dict.Add("[INST_CITY]", "");
        if (!dict.ContainsKey("[INST_STREET]"))
            dict.Add("[INST_STREET]", "");
        if (!dict.ContainsKey("[INST_PARISH]"))
            dict.Add("[INST_PARISH]", "");
        if (!dict.ContainsKey("[INST_ZIP]"))
            dict.Add("[INST_ZIP]", "");

        // Same defaults for an issue without an order link.
        if (!dict.ContainsKey("[ORDER_NUMBER]"))
            dict.Add("[ORDER_NUMBER]", "");
        if (!dict.ContainsKey("[ORDER_STATE]"))
            dict.Add("[ORDER_STATE]", "");
        if (!dict.ContainsKey("[ORDER_TEMPLATE]"))
            dict.Add("[ORDER_TEMPLATE]", "");
        return dict;
    }

    /// <summary>
    /// Takes the first template stored under the fixed name; none gives null, and a compressed or
    /// non-Word template throws.
    /// </summary>
    private TemplateStore GetPrintTemplate()
    {
        TemplateStore template =
            TemplateStoreDao.FindByName("ISSUE_PRINT_TEMPLATE").FirstOrDefault();
        if (template == null) return null;
        // A null Compressed flag counts as uncompressed.
        if (template.Compressed != null)
        {
            if (template.Compressed.Value)
            {
                throw new NotImplementedException("Compressed templates are not supported");
            }
        }
        string[] formats = ["doc", "docx"];
        if (!formats.Contains(template.Extension))
        {
            throw new NotImplementedException("Only Word formats are supported");
        }

        return template;
    }
    
    
    /// <summary>
    /// Builds one placeholder dictionary per issue, in the given order, and the workbook repeats
    /// its item layout for each at the [GRID_START] marker.
    /// </summary>
    [Transaction(ReadOnly = true)]
    public byte[] ExportToExcelTemplate(List<Guid> issues, Guid templateId)
    {
        // Unlike printing, the template is chosen by Id; only uncompressed xls or xlsx templates
        // pass.
        TemplateStore st = TemplateStoreDao.Find(templateId, false);
        if (st.Compressed != null)
        {
            if (st.Compressed.Value)
            {
                throw new NotImplementedException("Compressed templates are not supported");
            }
        }

       if (!(new[] { "xls","xlsx" }).Contains(st.Extension))
       {
           throw new NotImplementedException("Only Excel workbooks are supported");
       }

       byte[] data = st.Data;
       // A template without data yields null before any issue is loaded.
       if (data == null)
       {
           return null;
       }


       IExcelWorkbook workbook = ExcelHelper.Open();
       workbook.Load(data);

       List<Dictionary<string, object>> issuesDictionaries = new List<Dictionary<string, object>>();
       
       // [GRID_START] - cosi s cim to navaze v sablone, plus nazev fieldu podle [INST_NAME], [INST_ICO], Iban, Dic ...
       foreach (var issue in issues)
       {
           // Each issue is loaded and turned into a dictionary separately, so all dictionaries
           // exist before the workbook is filled.
           Issue iss = IssueDao.Find(issue, false);
           Dictionary<string, object> dictForIssue = BuildDictionaryForReplacements(iss);
           issuesDictionaries.Add(dictForIssue);
       }
       
       workbook.ReplaceItemPlaceholders(issuesDictionaries, "[GRID_START]");
       // The filled workbook's exported bytes are returned in place of the template data.
       data = workbook.Export();
       return data;
    }
}
