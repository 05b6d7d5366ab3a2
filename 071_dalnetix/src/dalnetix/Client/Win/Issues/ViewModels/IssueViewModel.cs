/*
 * Backs an issue editing form: it loads one issue from the issue service into bindable properties,
 * lets the user change them, add comments, pick an institution and print, and turns the properties
 * back into an issue DTO when a workflow action runs. InitializeData must run first, since it
 * fetches the module settings, lookup lists and available actions that the commands, due-date rule
 * and getters rely on. The available actions decide whether editing and printing are enabled,
 * through observables built once in the constructor. Setting Institution starts two background
 * loads, one for institution detail and one for that institution's transfer orders.
 * ExecuteTransition sends the rebuilt DTO to the service and, on a clean result, reloads the form
 * from the returned issue.
 */
using welvolor.dalnetix.Shared;
using dalnetix.Client.Presentation.Shared;
using Dalnetix.Client.Win.Issues.Helpers;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Issues.Contract;
using Dalnetix.Issues.Contract.Dto;
using Dalnetix.Issues.Contract.ET;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Social.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using TelsaVio.Client.Win.Base.Forms;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using ReactiveUI;
using System.Collections;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows.Forms;
using WpfControls.Editors;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;

namespace Dalnetix.Client.Win.Issues.ViewModels;

public class IssueViewModel : BaseViewModel, ISuggestionProvider
{
    /// <summary>
    /// Pairs each institution browse request with its dialog result: BrowseInstitution issues a
    /// fresh token, and the completion handler ignores any dialog result that carries another
    /// token.
    /// </summary>
    readonly DialogListener _browseItemsDL = new DialogListener();

    public virtual IIssueService IssueService { get; set; }
    public virtual IInstitutionSearchService InstitutionSearchService { get; set; }
    public virtual IManageOrgStructureService OrgStructureService { get; set; }
    public virtual ISecurityService SecurityService { get; set; }
    public virtual IManageOrderService OrderService { get; set; }

    /// <summary>
    /// Shared by every instance for the transfer order lookup: only the first page of up to 200
    /// orders is asked for.
    /// </summary>
    private static readonly PagingInfoDto Paging = new PagingInfoDto { PageIndex = 0, PageSize = 200 };
    /// <summary>
    /// Orders come newest first by change date, so when an institution has more than 200 orders the
    /// oldest are the ones left out.
    /// </summary>
    private static readonly SortingInfoDto Sorting = new SortingInfoDto("Changedate", SortDirection.Descending);

    IList<EmployeeDto> _Owners;
    public IList<EmployeeDto> Owners
    {
        get
        {
            return _Owners;
        }
        set
        {
            _Owners = value;
            RaisePropertyChanged("Owners");
        }
    }

    IList<DramerexTypeDto> _Channels;
    public IList<DramerexTypeDto> Channels
    {
        get
        {
            return _Channels;
        }
        set
        {
            _Channels = value;
            RaisePropertyChanged("Channels");
        }
    }

    IList<DramerexTypeDto> _IssueTypes;
    public IList<DramerexTypeDto> IssueTypes
    {
        get
        {
            return _IssueTypes;
        }
        set
        {
            _IssueTypes = value;
            RaisePropertyChanged("IssueTypes");
        }
    }

    IList<DramerexTypeDto> _Priorities;
    public IList<DramerexTypeDto> Priorities
    {
        get
        {
            return _Priorities;
        }
        set
        {
            _Priorities = value;
            RaisePropertyChanged("Priorities");
        }
    }

    IList<TOrderViewModel> _TOrders;
    public IList<TOrderViewModel> TOrders
    {
        get
        {
            return _TOrders;
        }
        set
        {
            _TOrders = value;
            RaisePropertyChanged("TOrders");
        }
    }

    /// <summary>
    /// Guid.Empty marks an issue not yet saved; AddComment and PrintInternal both test for it. The
    /// setter raises no change notification.
    /// </summary>
    Guid _IssueId;
    public Guid IssueId
    {
        get
        {
            return _IssueId;
        }
        set
        {
            _IssueId = value;
        }
    }

    private IList<ActionDto> _availableActions;
    public IList<ActionDto> AvailableActions
    {
        get
        {
            // Print actions are dropped from the list shown to the user, since Printable and
            // PrintablePdf expose them separately, and duplicates are merged by
            // ActionEqualityComparer. This getter expects the list to have been set, as
            // InitializeData does.
            return _availableActions
                .Where(x => x.Description != "WinClient.Issues.Print" && x.Description != "WinClient.Issues.PrintPDF")
                .Distinct(new ActionEqualityComparer())
                .ToList();
        }
        set
        {
            _availableActions = value;

            // The three dependent flags are raised as well, so the WhenAnyValue observables built
            // in the constructor re-evaluate and the commands that use them enable or disable.
            RaisePropertyChanged("AvailableActions");
            RaisePropertyChanged("Editable");
            RaisePropertyChanged("Printable");
            RaisePropertyChanged("PrintablePdf");
        }
    }

    public bool Editable
    {
        get
        {
            if (_availableActions == null)
                return false;

            // An action whose Id is "__SAVE__" also counts as edit permission, even when no action
            // carries the edit description.
            return _availableActions.Any(x => x.Description == "WinClient.Issues.Edit") ||
                   _availableActions.Any(x => x.Id == "__SAVE__");
        }
    }

    public bool Printable
    {
        get
        {
            if (_availableActions == null)
                return false;

            return _availableActions.Any(x => x.Description == "WinClient.Issues.Print");
        }
    }

    public bool PrintablePdf
    {
        get
        {
            if (_availableActions == null)
                return false;

            return _availableActions.Any(x => x.Description == "WinClient.Issues.PrintPDF");
        }
    }

    Guid? _AssignedToId;
    public Guid? AssignedToId
    {
        get
        {
            return _AssignedToId;
        }
        set
        {
            _AssignedToId = value;
            RaisePropertyChanged("AssignedToId");
        }
    }

    UserDto _ReportedBy;
    public UserDto ReportedBy
    {
        get
        {
            return _ReportedBy;
        }
        set
        {
            _ReportedBy = value;
            RaisePropertyChanged("ReportedBy");
        }
    }

    Guid? _ChannelId;
    public Guid? ChannelId
    {
        get
        {
            return _ChannelId;
        }
        set
        {
            _ChannelId = value;
            RaisePropertyChanged("ChannelId");
        }
    }

    DateTime _ResolutionDate;
    public DateTime ResolutionDate
    {
        get
        {
            return _ResolutionDate;
        }
        set
        {
            _ResolutionDate = value;
            RaisePropertyChanged("ResolutionDate");
        }
    }

    DateTime _DueDate;
    public DateTime DueDate
    {
        get
        {
            return _DueDate;
        }
        set
        {
            _DueDate = value;
            RaisePropertyChanged("DueDate");
            RaisePropertyChanged("OverDueDate");
        }
    }

    /// <summary>
    /// Compared with the clock when read, but only announced when DueDate changes, so a bound view
    /// does not turn overdue on its own as time passes.
    /// </summary>
    public bool OverDueDate => DueDate < DateTime.Now;

    DateTime _CreatedDate;
    public DateTime CreatedDate
    {
        get
        {
            return _CreatedDate;
        }
        set
        {
            _CreatedDate = value;
            RaisePropertyChanged("CreatedDate");
        }
    }

    Guid? _TypeId;
    public Guid? TypeId
    {
        get
        {
            return _TypeId;
        }
        set
        {
            _TypeId = value;
            RaisePropertyChanged("TypeId");
        }
    }

    DramerexTypeDto _State;
    public DramerexTypeDto State
    {
        get
        {
            return _State;
        }
        set
        {
            _State = value;
            RaisePropertyChanged("State");
        }
    }

    Guid? _PriorityId;
    public Guid? PriorityId
    {
        get
        {
            return _PriorityId;
        }
        set
        {
            _PriorityId = value;
            // The due date is recomputed before PriorityId is announced, so a priority change can
            // overwrite a due date the user typed.
            SetDueDateByPriority();
            RaisePropertyChanged("PriorityId");
        }
    }

    Guid? _TOrderId;
    public Guid? TOrderId
    {
        get
        {
            return _TOrderId;
        }
        set
        {
            _TOrderId = value;
            RaisePropertyChanged("TOrderId");
        }
    }

    Guid? _TOrderLinkId;
    public Guid? TOrderLinkId
    {
        get
        {
            return _TOrderLinkId;
        }
        set
        {
            _TOrderLinkId = value;
            RaisePropertyChanged("TOrderLinkId");
        }
    }

    bool _IsCritical;
    public bool IsCritical
    {
        get
        {
            return _IsCritical;
        }
        set
        {
            _IsCritical = value;
            RaisePropertyChanged("IsCritical");
        }
    }

    InstitutionDto _Institution;
    public InstitutionDto Institution
    {
        get
        {
            return _Institution;
        }
        set
        {
            _Institution = value;
            // The setter raises no change itself: LoadInstDetailAsync replaces the backing field
            // with fuller detail and raises the notification once that load completes. LoadTOAsync
            // refreshes the transfer order list for the new institution.
            LoadInstDetailAsync();
            LoadTOAsync();
        }
    }

    string _InvoiceNumber = "";
    public string InvoiceNumber
    {
        get
        {
            return _InvoiceNumber;
        }
        set
        {
            _InvoiceNumber = value;
            RaisePropertyChanged("InvoiceNumber");
        }
    }

    string _DepositNumber = "";
    public string DepositNumber
    {
        get
        {
            return _DepositNumber;
        }
        set
        {
            _DepositNumber = value;
            RaisePropertyChanged("DepositNumber");
        }
    }

    string _IssueNumber = "";
    public string IssueNumber
    {
        get
        {
            return _IssueNumber;
        }
        set
        {
            _IssueNumber = value;
            RaisePropertyChanged("IssueNumber");
        }
    }

    string _ExternalLink = "";
    public string ExternalLink
    {
        get
        {
            return _ExternalLink;
        }
        set
        {
            _ExternalLink = value;
            RaisePropertyChanged("ExternalLink");
        }
    }

    /// <summary>
    /// Id of the existing institution link, sent back in populateDto so the service can tell it
    /// from a new link; it stays Guid.Empty when the loaded issue had none.
    /// </summary>
    Guid _InstitutionLinkId;
    public Guid InstitutionLinkId
    {
        get
        {
            return _InstitutionLinkId;
        }
        set
        {
            _InstitutionLinkId = value;
        }
    }

    string _NewCommentText = "";
    public string NewCommentText
    {
        get
        {
            return _NewCommentText;
        }
        set
        {
            _NewCommentText = value;
            RaisePropertyChanged("NewCommentText");
        }
    }

    string _Description = "";
    public string Description
    {
        get
        {
            return _Description;
        }
        set
        {
            _Description = value;
            RaisePropertyChanged("Description");
        }
    }

    ObservableCollection<IssueCommentViewModel> _Comments;
    public ObservableCollection<IssueCommentViewModel> Comments
    {
        get
        {
            return _Comments;
        }
        set
        {
            _Comments = value;
            RaisePropertyChanged("Comments");
        }
    }

    /// <summary>
    /// Module settings fetched at the start of InitializeData; SetDueDateByPriority reads its
    /// priority-to-hours map, so it must be set before any PriorityId is assigned.
    /// </summary>
    IssueModuleSettingDto MS { get; set; }

    #region Commands

    public ReactiveCommand<Unit, Unit> AddCommentCommand { get; private set; }
    public ReactiveCommand<Unit, Unit> PrintCommand { get; private set; }
    public ReactiveCommand<Unit, Unit> PrintPdfCommand { get; private set; }
    public ReactiveCommand<Unit, Unit> BrowseInstitutionsCommand { get; private set; }

    #endregion Commands

    public IssueViewModel()
    {
        // One observable gates both editing commands, so adding comments and browsing institutions
        // are switched on and off together.
        IObservable<bool> editCondition = this.WhenAnyValue(x => x.Editable);

        AddCommentCommand = ReactiveCommand.Create(AddComment, editCondition);
        BrowseInstitutionsCommand = ReactiveCommand.Create(BrowseInstitution, editCondition);
        PrintCommand = ReactiveCommand.Create(Print, this.WhenAnyValue(x => x.Printable));
        PrintPdfCommand = ReactiveCommand.Create(PrintPdf, this.WhenAnyValue(x => x.PrintablePdf));

        // The handler is created once and added to or removed from the global GuiRequestor event
        // around each browse.
        _browseItemsDL.EventExtHandler = new DialogCompletedEventHandler(browseItems_DialogCompletedExt);
    }

    public override InitializeErrorInfo InitializeData(params object[] parameters)
    {
        // Loaded first, because assigning PriorityId further down runs SetDueDateByPriority, which
        // reads these settings.
        MS = IssueService.GetModuleSetting();

        // Only the first IssueDto, bool and state shift in the arguments are used; a missing bool
        // means no clone, and a missing shift passes a null target state.
        var issue = parameters.OfType<IssueDto>().FirstOrDefault();
        var clone = parameters.OfType<bool>().FirstOrDefault();
        var shift = parameters.OfType<welvolor.dalnetix.Core.Values.StateMachine.StateShiftVO>().FirstOrDefault();

        // The passed issue serves only as a source of the Id; the full detail comes from the
        // service, which also takes the clone flag and the target state of the shift.
        issue = AsyncHelper.RunSync(() => IssueService.GetDetail(issue.Id, shift?.StateTo.Id, clone));

        if (issue == null)
            throw new Exception("Passed id is not in the DB: " + issue);

        IssueId = issue.Id;
        // Actions already on the issue are used as they are; only when it has none is the service
        // asked for them.
        AvailableActions = issue.AvailableActions ?? AsyncHelper.RunSync(() => IssueService.GetAvailableActions(issue, default));
        Channels = IssueChannels.ET.Data.OrderBy(x => x.Sorder).ToList();
        IssueTypes = Dalnetix.Issues.Contract.ET.IssueTypes.ET.Data.OrderBy(x => x.Sorder).ToList();
        Priorities = IssuePriorities.ET.Data.OrderBy(x => x.Sorder).ToList();
        Owners = OrgStructureService.FindEmployees(new OrgSearchFilterDto { Date = DateTime.Today });


        State = issue.State;

        if (issue.Type != null)
            TypeId = issue.Type.Id;

        if (issue.DueDate != default(DateTime))
            DueDate = issue.DueDate;

        if (issue.Resolved != default(DateTime))
            ResolutionDate = issue.Resolved;

        // A new issue with no creation time takes the current time, which gives
        // SetDueDateByPriority a base to count from.
        CreatedDate = issue.Created == default(DateTime) ? DateTime.Now : issue.Created;

        if (issue.ReportedBy != null)
            ReportedBy = issue.ReportedBy;

        if (issue.AssignedTo != null)
            AssignedToId = issue.AssignedTo.Id;

        if (issue.Channel != null)
            ChannelId = issue.Channel.Id;

        if (issue.Type != null)
            TypeId = issue.Type.Id;

        // Set after DueDate and CreatedDate, so when the priority has an entry in the module
        // settings, the computed due date replaces the loaded one.
        if (issue.Priority != null)
            PriorityId = issue.Priority.Id;

        IsCritical = issue.IsCritical;
        Description = issue.Description;
        InvoiceNumber = issue.InvoiceNumber;
        DepositNumber = issue.DepositNumber;
        ExternalLink = issue.ExternalLink;
        IssueNumber = issue.IssueNumber;

        // Only the first institution link and the first transfer order link are taken; others in
        // the list are ignored.
        if (issue.Links != null)
        {
            var instLink = issue.Links.OfType<IssueInstitutionLinkDto>().FirstOrDefault();
            if (instLink != null)
            {
                Institution = instLink.Institution;
                InstitutionLinkId = instLink.Id;
            }

            var toLink = issue.Links.OfType<IssueTOrderLinkDto>().FirstOrDefault();
            if (toLink != null)
            {
                TOrderId = toLink.TOrderId;
                TOrderLinkId = toLink.Id;
            }
        }

        IList<IssueCommentViewModel> tmpComments = new List<IssueCommentViewModel>();
        if (issue.Comments != null)
        {
            foreach (var comment in issue.Comments)
            {
                tmpComments.Add(new IssueCommentViewModel(comment));
            }
            // Newest first, the same order AddComment keeps by inserting at the top.
            tmpComments = tmpComments.OrderByDescending(x => x.Date).ToList();
        }

        Comments = new ObservableCollection<IssueCommentViewModel>(tmpComments);

        return new InitializeErrorInfo { Code = InitializeErrorInfo.ErrorCode.Ok };
    }

    void AddComment()
    {
        IssueCommentDto comment = new IssueCommentDto
        {
            Date = DateTime.Now,
            Issue = new IssueDto(IssueId),
            Owner = SecurityService.CurrentUser,
            Text = NewCommentText,
        };

        // On an unsaved issue the comment exists only in memory, and populateDto sends it with the
        // rest of the issue when the issue is first saved.
        if (IssueId != Guid.Empty)
            comment = IssueService.SaveComment(comment);

        Comments.Insert(0, new IssueCommentViewModel(comment));
        NewCommentText = "";
    }

    void Print()
    {
        PrintInternal(false);
    }

    void PrintPdf()
    {
        PrintInternal(true);
    }

    /// <summary>
    /// Printing needs a stored issue, so an unsaved one is skipped without any message.
    /// </summary>
    void PrintInternal(bool pdf)
    {
        //Save issue first
        if (IssueId == Guid.Empty)
            return;

        byte[] file = IssueService.Print(IssueId, pdf);
        // Print gives null when no print template is stored; there is nothing to write.
        if (file == null)
            return;

        // When no export folder is configured, the D drive root is used. The file name is Issue_
        // plus a timestamp to the second, with .pdf or .docx to match the format asked for;
        // File.WriteAllBytes overwrites any existing file with that name.
        string fullName = System.IO.Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder ?? "D:\\", "Issue_" + DateTime.Now.ToString("yyyyMMddHHmmss") + (pdf ? ".pdf" : ".docx"));
        System.IO.File.WriteAllBytes(fullName, file);

        CommonGuiServices.SaveToHiddenFolder(fullName);

        ShellHelper.OpenFile(fullName);
    }

    void BrowseInstitution()
    {
        try
        {
            // A new token per request keeps a completion left over from an earlier browse from
            // being taken as this one's result.
            _browseItemsDL.NewToken();
            GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseItemsDL.EventExtHandler;
            GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.DialogBrowseInstitution, true, _browseItemsDL.Token, "Institution", DialogCompletedNotifyType.DialogCompletedExt);
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    void browseItems_DialogCompletedExt(object sender, DialogCompletedEventArgs e)
    {
        try
        {
            // Results for other tokens return before the unsubscribe below, so the handler stays
            // attached until the dialog carrying this token completes.
            if (!e.Token.Equals(_browseItemsDL.Token))
                return;

            _browseItemsDL.Parameters = e.Parameters;
            _browseItemsDL.DialogResult = e.DialogResult;

            if (e.DialogResult.Equals(DialogResult.OK))
            {
                if (e.Parameters.Length != 0)
                {
                    // The dialog returns its selection as an ArrayList in the first parameter;
                    // only the first item is used, and only when it is an InstitutionBO.
                    ArrayList selectedItems = (ArrayList)e.Parameters[0];

                    if (selectedItems.Count > 0 && selectedItems[0] is InstitutionBO)
                    {
                        // The selection is searched again by Id to get an InstitutionDto;
                        // assigning it starts the detail and transfer order loads.
                        Institution = InstitutionSearchService.Search(((InstitutionBO)(selectedItems[0])).Values.Id);
                    }
                }
            }

            // Reached after both a confirmed and a cancelled dialog, so each browse detaches its
            // handler once its own result arrives.
            GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseItemsDL.EventExtHandler;
        }
        catch (Exception ex)
        {
            AppSession.showErrorMessage(ex);
        }
    }

    /// <summary>
    /// The current form state is sent with the chosen action. The form is reloaded from the
    /// returned issue only when the result has no messages; InitializeData then gets a single
    /// IssueDto, so clone is false and no state shift applies.
    /// </summary>
    internal async ValueTask<ActionResultDto<IssueDto>> ExecuteTransition(string actionId)
    {
        IssueDto issue = populateDto();
        var res = await IssueService.PerformAction(actionId, issue, CancellationToken.None);
        if (res.Messages == null || res.Messages.Count == 0)
            InitializeData(new[] { res.Data });

        return res;
    }

    /// <summary>
    /// Requires AssignedToId, ChannelId, PriorityId, TypeId, State and Institution to be set, since
    /// each is dereferenced without a check; a missing one throws before anything reaches the
    /// service.
    /// </summary>
    IssueDto populateDto()
    {
        IssueDto issue = new IssueDto(IssueId);
        issue.AssignedTo = new UserDto(AssignedToId.Value);
        // The operator is the session's data-owner user, not the comment owner or the assignee.
        issue.Operator = new UserDto(AppSession.Instance.DataOwnerUser.Values.Id);
        // Existing comments are sent with their Ids so the service can match them to stored ones.
        issue.Comments = Comments.Select(x =>
            new IssueCommentDto
            {
                Id = x.CommentId,
                Date = x.Date,
                Text = x.Text,
                Issue = new IssueDto(x.IssueId),
                Owner = new UserDto(x.OwnerId),
                OwnerName = x.OwnerName
            }
        ).ToList();
        issue.DueDate = ResolutionDate;
        issue.Channel = new DramerexTypeDto(ChannelId.Value);
        issue.IsCritical = IsCritical;
        issue.Priority = new DramerexTypeDto(PriorityId.Value);
        issue.ReportedBy = ReportedBy;
        issue.DueDate = DueDate;
        issue.Resolved = ResolutionDate;
        issue.Created = CreatedDate;
        issue.State = new DramerexTypeDto(State.Id);
        issue.Type = new DramerexTypeDto(TypeId.Value);
        issue.Description = Description;
        issue.InvoiceNumber = InvoiceNumber;
        issue.DepositNumber = DepositNumber;
        issue.ExternalLink = ExternalLink;

        // An institution link is always sent, and transfer order links only when an order is
        // selected; a missing link Id goes out as Guid.Empty.
        issue.Links = new List<IssueLinkDto>();
        issue.Links.Add(new IssueInstitutionLinkDto
        {
            Id = InstitutionLinkId,
            Institution = new InstitutionDto { Id = Institution.Id }
        });
        if (TOrderId != null)
        {
            issue.Links.Add(new IssueTOrderLinkDto
            {
                Id = TOrderLinkId ?? Guid.Empty,
                TOrderId = TOrderId.Value
            });
        }

        // For an issue not yet saved, the comments are rebuilt without Id, Issue or OwnerName,
        // since none of them has been stored yet.
        if (IssueId == Guid.Empty)
        {
            issue.Comments = Comments.Select(x =>
                new IssueCommentDto
                {
                    Date = x.Date,
                    Owner = new UserDto(x.OwnerId),
                    Text = x.Text
                }
            ).ToList();
        }


        return issue;
    }

    /// <summary>
    /// Does nothing without an institution. The first delegate passed to RunAsync stores the search
    /// result in toSearch, and the second reads it to build TOrders.
    /// </summary>
    void LoadTOAsync()
    {
        if (Institution == null)
            return;

        PagedDataDto<TransferOrderDto> toSearch = null;
        RunAsync(
            () =>
            {
                // Orders are searched by the institution as target, without their items, using the
                // shared paging and sorting.
                toSearch = OrderService.SearchOrder(new TransferOrderSearchFilterDto
                {
                    TargetId = Institution.Id,
                    LoadItems = false,
                }, Paging, Sorting);
            },
            () =>
            {
                if (toSearch != null)
                    TOrders = toSearch.CurrentData.Select(x =>
                    {
                        TOrderViewModel vm = new TOrderViewModel();
                        vm.TOrderId = x.Id;
                        // The display text is the order date in dd.MM. yyyy form, then the
                        // template name, the state name and the order number in brackets.
                        vm.TOrderName = x.Date.ToString("dd.MM. yyyy") + ": " + x.TemplateName + ", " + x.State.Name + " (" + x.OrderNumber + ")";
                        return vm;
                    }).ToList();
                else
                    TOrders = new List<TOrderViewModel>();
            });
    }

    void LoadInstDetailAsync()
    {
        if (Institution == null)
            return;

        RunAsync(() =>
            {
                // Writes the backing field directly so the setter, and with it another round of
                // loads, does not run again.
                _Institution = InstitutionSearchService.Search(Institution.Id);
            },
            () =>
            {
                RaisePropertyChanged("Institution");
            });
    }

    /// <summary>
    /// Does nothing when no priority is set or the module settings have no entry for it. With
    /// created at 14:30 and 8 hours in the map, the due date is 22:30 the same day; with 0 hours it
    /// is 23:59:59.999 of the creation day.
    /// </summary>
    void SetDueDateByPriority()
    {
        if (PriorityId == null || !MS.DueDateByPrioirityList.ContainsKey(PriorityId.Value))
            return;

        var hour = MS.DueDateByPrioirityList[PriorityId.Value];
        if (hour == 0)
            DueDate = CreatedDate.Date.AddDays(1).AddMilliseconds(-1);
        else
            DueDate = CreatedDate.AddHours(hour);
    }

    /// <summary>
    /// Fills the institution autocomplete: institutions are searched by name with default paging
    /// and sorting, and each match is returned as a DTO holding only Id, PrintName and Address.
    /// </summary>
    public IEnumerable GetSuggestions(object dataContext, string filter)
    {
        var insts = InstitutionSearchService.Search(new InstitutionSearchFilterDto { Name = filter },
            new PagingInfoDto(),
            new SortingInfoDto(), true);

        return insts.CurrentData.Select(x => new InstitutionDto { Id = x.Id, PrintName = x.PrintName, Address = x.Address }).ToList();
    }
}
