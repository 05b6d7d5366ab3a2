/*
 * Backs a gross-to-net discount detail form. FillViewModel copies a G2NDiscountDto into bindable
 * properties and wraps each item through the abstract GetItem, and CreateDto turns the current
 * state back into a DTO for every server call. Server work runs through RunAsync with a busy
 * message. Choosing a template triggers PopulateDetail, which rebuilds items and profiles, and
 * LoadActions asks the server which state-machine actions apply and whether the discount is
 * editable or printable. PerformAction uploads or deletes binary profile attachments before
 * calling the server action, and OnActionPerformed reloads the discount when an action succeeds.
 * Validation goes through IDataErrorInfo plus an overridable critical-path check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using System.Windows;
using dalnetix.Client.Presentation.Shared;
using dalnetix.Client.Win.Base.UIControls;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Client.Win.GrossToNet.Controls;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Objects.G2NDiscount;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.StateMachine;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using DateTimeExtension = Dalnetix.Core.DateTimeExtension;
using ReactiveUI;
using Serilog;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels;

/// <summary>
///     Base viewmodel.
/// </summary>
public abstract class DiscountViewModelBase : BaseViewModel, IDataErrorInfo
{
	/// <summary>
	/// Read by RunCriticalPathValidation, which returns at once while this is true; nothing in this
	/// class sets it.
	/// </summary>
	protected bool pTemplateItemsLoaded;

	/// <summary>
	/// Copied from DontLoadTemplateItems in FillViewModel; when true, GetTemplateItemsAsync keeps
	/// only server items whose product is already in Items.
	/// </summary>
	protected bool pDisableTemplateItemLoading;

	private ISecurityService _securityService;

	private IManageOrgStructureService _manageOrgStructureService;

	private bool _hideProductIdno;

	private bool _showProductCode;

	private string _selectedChain;

	private string _selectedChain2;

	private List<G2NDiscountDto> _children;

	private DateTime _minDate;

	private ObservableCollection<UniversalProfileViewModel> _profiles;

	private bool _disableCreatingTo;

	/// <summary>
	///     Aplikační datum
	/// </summary>
	private DateTime? _applianceDate;

	/// <summary>
	/// Protected backing field, so FillViewModel can store the template without going through
	/// SelectedTemplate, whose setter starts a server reload.
	/// </summary>
	protected G2NTemplateDto _selectedTemplate;

	private IList<DramerexTypeDto> _frequencies;

	private bool _isEditable;

	private bool _isSuperUser;

	private bool _canViewCogs;

	private bool _canViewMargin;

	private bool _canPrint;

	private bool _canChangeOwner;

	private bool _isViewHistoryUser;

	private bool _isImportableType;

	private bool _canRemoveUnusedZC;

	private bool _canViewAuctionPrice;

	private bool _canCreateAssessment;

	private string _busyMessage;

	private string _isImportButtonTooltip;

	private DateTime _date;

	private string _Name;

	/// <summary>
	///     Indikuje, zda je položka v editačním nebo readonly módu.
	/// </summary>
	protected bool _editHeader;

	/// <summary>
	/// Last message from ValidateCriticalPath, or null while the critical path is valid; Error
	/// shows it, and RunCriticalPathValidation compares against it to detect transitions.
	/// </summary>
	private string _criticalPathErrors;

	private Guid _typeId;

	private string _typeKey;

	private Guid _stateId;

	private string _stateName;

	private string _typeName;

	private string _userOrgUnits;

	private UserDto _user;

	private List<UserDto> _users;

	private string _number;

	private string _note;

	private Guid? searchHoldingProfileId;

	private Guid? searchChain1ProfileId;

	private Guid? searchChain2ProfileId;

	private bool _EndAllIntersectionsOnAction;

	private DateTime? _validFrom;

	/// <summary>
	/// Subclasses turn one item DTO into their own item view model; GetItems calls it once per DTO
	/// item and then sets edit state and the back-reference.
	/// </summary>
	internal abstract DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto);

	public SummaryViewModelBase Summary { get; protected set; }

	protected Guid AttachmentTemplateId = new Guid("c24018ac-341b-4eee-8050-1a96d25750f1");


	protected IG2NLocal G2NLocal { get; set; }


	public ReactiveCommand<Unit, Unit> DisplayActualConditionsCommand { get; private set; }

	public bool CheckIntersections_DisableIntersectionOption { get; set; }

	/// <summary>
	/// The owner is shown as a read-only label unless the user may change the owner and the
	/// discount is editable; IsEditable's setter raises this name.
	/// </summary>
	public virtual bool ShowOwnerLabel
	{
		get { return !CanChangeOwner || !IsEditable; }
	}

	public virtual Guid? SearchHoldingProfileId
	{
		get => searchHoldingProfileId;
		// Null and Guid.Empty both clear DisplayHolding, and any other id sets it; neither
		// property raises a change notification here.
		set
		{
			searchHoldingProfileId = value;
			DisplayHolding = value != null && value != Guid.Empty;
		}
	}

	public virtual Guid? SearchChain1ProfileId
	{
		get => searchChain1ProfileId;
		// Same rule as SearchHoldingProfileId, applied to DisplayChain1.
		set
		{
			searchChain1ProfileId = value;
			DisplayChain1 = value != null && value != Guid.Empty;
		}
	}

	public virtual Guid? SearchChain2ProfileId
	{
		get => searchChain2ProfileId;
		// Same rule as SearchHoldingProfileId, applied to DisplayChain2.
		set
		{
			searchChain2ProfileId = value;
			DisplayChain2 = value != null && value != Guid.Empty;
		}
	}

	public virtual string SearchChain2Label
	{
		get => searchChain2Label;
		set
		{
			searchChain2Label = value;
			RaisePropertyChanged(nameof(SearchChain2Label));
		}
	}

	public virtual bool DisplayBillTo => false;

	/// <summary>
	///     Get a value indicating whether this instance is modified.
	/// </summary>
	/// <value>
	///     <c>true</c> if this instance is modified; otherwise, <c>false</c>.
	/// </value>
	public bool ModifiedByPerformAction { get; set; }

	/// <summary>
	/// Looked up from the service locator under the name "SecurityService" on first access, then
	/// cached for the life of the view model.
	/// </summary>
	protected ISecurityService SecurityService
	{
		get
		{
			if (_securityService == null)
			{
				_securityService = Locator.Get<ISecurityService>("SecurityService");
			}

			return _securityService;
		}
	}

	/// <summary>
	/// Looked up under "ManageOrgStructureService" on first access and cached; CanChangeOwner uses
	/// it to list active users.
	/// </summary>
	protected IManageOrgStructureService ManageOrgStructureService
	{
		get
		{
			if (_manageOrgStructureService == null)
			{
				_manageOrgStructureService = Locator.Get<IManageOrgStructureService>("ManageOrgStructureService");
			}

			return _manageOrgStructureService;
		}
	}

	public bool HideProductIdno
	{
		get => _hideProductIdno;
		set
		{
			if (_hideProductIdno != value)
			{
				_hideProductIdno = value;
				RaisePropertyChanged(nameof(HideProductIdno));
			}
		}
	}

	public bool ShowProductCode
	{
		get => _showProductCode;
		set
		{
			if (_showProductCode != value)
			{
				_showProductCode = value;
				RaisePropertyChanged(nameof(ShowProductCode));
			}
		}
	}

	/// <summary>
	/// Wires the commands to their handlers and copies two display settings from the module
	/// settings once, so later setting changes do not reach an existing view model.
	/// </summary>
	protected DiscountViewModelBase()
	{
		AvailableActionButtons = new List<ActionViewModel>();
		// Returns to header editing; the EditHeader setter ignores this while the discount is not
		// editable.
		StepBackCommand = ReactiveCommand.Create(delegate { EditHeader = true; });
		ActionPerformed = ReactiveCommand.Create<ActionResultDto<G2NDiscountDto>>(OnActionPerformed);
		ItemAdded = ReactiveCommand.Create<object>(OnItemAddedPerformedInternal);
		DisplayHistoryCommand = ReactiveCommand.Create(DisplayHistory);
		PrintCommand = ReactiveCommand.Create(Print);
		DisplayActualConditionsCommand = ReactiveCommand.Create(DisplayActualConditions);

		RemoveUnusedZCCommand = ReactiveCommand.Create(RemovetUnusedZC);
		CreateAssessmentCommand = ReactiveCommand.Create(CreateAssessment);

		// Must be resolved before the settings reads below; DeactivateCollidingG2NItems,
		// FillViewModel and CreateAssessment also read module settings.
		G2NLocal = Locator.Get<IG2NLocal>("G2NLocal");

		// The parameter is a discount id as a string, and the command opens the detail form for
		// that existing discount (RequestedNew false); a string that is not a GUID makes the Guid
		// constructor throw.
		OpenUrlCommand = ReactiveCommand.Create(delegate (string url)
		{
			var discount = new G2NDiscountBO(new G2NDiscountVO(new Guid(url)))
			{
				RequestedNew = false
			};
			GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.GrossToNetDetail, discount);
		});

		HideProductIdno = G2NLocal.GetG2NModuleSettings().HideProductIdno;

		ShowProductCode = G2NLocal.GetG2NModuleSettings().ShowProductCode;
	}

	/// <summary>
	/// Returns false when the module setting skips deactivation here, after setting
	/// EndAllIntersectionsOnAction so that CreateDto asks the server to end intersections.
	/// Otherwise it deactivates the listed items with an end date one day before the ValidFrom of
	/// the DTO from CreateDto (ValidFrom on the 10th gives the 9th) and returns true.
	/// </summary>
	internal bool DeactivateCollidingG2NItems(List<Guid> collisionList)
	{
		if (G2NLocal.GetG2NModuleSettings().CheckCollision_SkipDeactivationOnViewModel)
		{
			EndAllIntersectionsOnAction = true;
			return false;
		}

		ServerProxy.Instance.DeactivateG2NItems(collisionList, CreateDto().ValidFrom.Value.AddDays(-1D));
		return true;
	}

	public virtual bool ShowActualConditionsButton
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	///     Vytvoří a plní viewmodel
	/// </summary>
	/// <typeparam name="T">Typ viewmodelu</typeparam>
	/// <param name="obj">G2NDiscountDetail, případně null (pokud se má vytvořit nový objekt)</param>
	/// <returns>Plněný ViewModel</returns>
	public static T Create<T>(G2NDiscountDto obj) where T : DiscountViewModelBase, new()
	{
		// Every subclass with a parameterless constructor goes through FillViewModel straight
		// away, so no unfilled instance leaves this factory.
		var result = new T();
		result.FillViewModel(obj);
		return result;
	}
	public Guid Id { get; set; }

	public ReactiveCommand<Unit, Unit> DisplayHistoryCommand { get; private set; }

	public ReactiveCommand<Unit, Unit> PrintCommand { get; private set; }

	public ReactiveCommand<Unit, Unit> RemoveUnusedZCCommand { get; private set; }

	public ReactiveCommand<Unit, Unit> CreateAssessmentCommand { get; private set; }

	public string SelectedChain
	{
		get { return _selectedChain; }
		set
		{
			// A non-empty value clears SelectedChain2, so at most one of the two chains holds a
			// value. The clearing call passes null, which neither clears back nor validates, so
			// one assignment triggers at most one RunCriticalPathValidation.
			_selectedChain = value;
			if (!string.IsNullOrEmpty(_selectedChain))
				SelectedChain2 = null;
			RaisePropertyChanged(nameof(SelectedChain));
			if (value != null) RunCriticalPathValidation();
		}
	}

	public string SelectedChain2
	{
		get { return _selectedChain2; }
		set
		{
			// Mirror of SelectedChain: a non-empty value clears SelectedChain, and validation runs
			// only for non-null values.
			_selectedChain2 = value;
			if (!string.IsNullOrEmpty(_selectedChain2))
				SelectedChain = null;
			RaisePropertyChanged(nameof(SelectedChain2));
			if (value != null) RunCriticalPathValidation();
		}
	}

	public bool DisplayHolding { get; set; }
	public bool DisplayChain1 { get; set; }
	public bool DisplayChain2 { get; set; }

	public List<G2NDiscountDto> Children
	{
		get { return _children; }
		set
		{
			_children = value;
		}
	}

	public virtual DateTime MinDate
	{
		get { return _minDate; }
		set
		{
			_minDate = value;
		}
	}

	/// <summary>
	/// Plněný transformátor 
	/// </summary>
	/// <param name="discountDto">plněný podklad</param>
	public virtual void FillViewModel(G2NDiscountDto discountDto)
	{
		// Copies the DTO in a fixed order; Type and State are read without null checks, so the DTO
		// must carry both.
		pDisableTemplateItemLoading = discountDto.DontLoadTemplateItems;
		if (discountDto.OwnerOrgUnits != null)
			UserOrgUnits = string.Join(",", discountDto.OwnerOrgUnits.ToArray());
		Id = discountDto.Id;
		// A new discount (empty Id) opens with the header in edit mode; the field is written
		// directly, which skips EditHeader's IsEditable check and its notifications.
		_editHeader = Id == Guid.Empty;
		TypeId = discountDto.Type.Id;
		TypeKey = discountDto.Type.Key;
		StateId = discountDto.State.Id;
		StateName = discountDto.State.Name;
		TypeName = discountDto.Type.Name;
		User = discountDto.Owner;
		Date = discountDto.Date;
		Number = discountDto.Number;
		ApplianceDate = discountDto.ApplianceDate;
		DontDeleteMissingItems = discountDto.DontDeleteMissingItems;
		EndAllIntersectionsOnAction = discountDto.EndAllIntersectionsOnAction;
		// Items are rebuilt before the template is stored, and the template goes into the backing
		// field rather than SelectedTemplate, so filling does not start a PopulateDetail reload.
		GetItems(discountDto);
		_selectedTemplate = discountDto.Template;
		Bonus = discountDto.Bonus;
		Note = discountDto.Note;
		DistributorNumber = discountDto.DistributorNumber;
		Name = discountDto.Name;
		RequestedFrom = discountDto.RequestedFrom;
		RequestedTo = discountDto.RequestedTo;
		if (discountDto.ValidFrom != null) ValidFrom = discountDto.ValidFrom.Value;
		if (discountDto.ValidTo != null) ValidTo = discountDto.ValidTo.Value;

		// An empty item list with a positive TotalItemCount means the server left the items out,
		// and the user is told why nothing is shown.
		if (discountDto.Items != null && discountDto.Items.Count == 0 && discountDto.TotalItemCount > 0)
			AppMessageBox.Show(
				$"Položky slevy nelze zobrazit, protože jich obsahuje příliš mnoho ({discountDto.TotalItemCount}).");

		DisableCreatingTo = discountDto.DisableCreatingTO;

		IsViewHistoryUser = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewHistory");
		RaisePropertyChanged("IsViewHistoryUser");
		// Assessment creation is offered only when this type is listed as a child in some
		// ParentChildTypePairs entry and the current state is one of ParentPossibleStates.
		CanCreateAssessment = G2NLocal.GetG2NModuleSettings().ParentChildTypePairs.Any(x => x.Value.Contains(discountDto.Type.Id)) && G2NLocal.GetG2NModuleSettings().ParentPossibleStates.Contains(discountDto.State.Id);
	}

	public virtual ObservableCollection<G2NDiscountDistribInstDto> DistributorInstitutions { get; set; }

	/// <summary>
	/// By default every item counts as changed, so CreateDto sends all items; subclasses can narrow
	/// this. It is null when Items is null.
	/// </summary>
	public virtual List<DiscountItemViewModelBase> ChangedItems => Items?.ToList();
	public virtual ItemsChangeObservableCollection<DiscountItemViewModelBase> Items { get; set; }

	public ObservableCollection<UniversalProfileViewModel> Profiles
	{
		get => _profiles;
		set => this.RaiseAndSetIfChanged(ref _profiles, value);
	}

	/// <summary>
	/// Profiles are replaced only when the DTO carries UPItems; a null list keeps the current ones.
	/// Each profile takes IsEditable at creation, and later IsEditable changes reach only Items,
	/// not profiles.
	/// </summary>
	public virtual void FillProfiles(G2NDiscountDto discountDto)
	{
		if (discountDto.UPItems != null)
		{
			var profiles = new ObservableCollection<UniversalProfileViewModel>();

			foreach (var upDudto in discountDto.UPItems)
			{
				profiles.Add(new UniversalProfileViewModel(upDudto.Item, upDudto.Value, upDudto.Id, upDudto.BinaryId,
					IsEditable));
			}

			Profiles = profiles;
		}
	}

	public Guid TypeId
	{
		get { return _typeId; }
		set
		{
			if (value.Equals(_typeId)) return;
			_typeId = value;
			RaisePropertyChanged(nameof(TypeId));
		}
	}

	public string TypeKey
	{
		get { return _typeKey; }
		set
		{
			if (value == _typeKey) return;
			_typeKey = value;
			RaisePropertyChanged(nameof(TypeKey));
		}
	}

	public Guid StateId
	{
		get { return _stateId; }
		set
		{
			if (value.Equals(_stateId)) return;
			_stateId = value;
			RaisePropertyChanged(nameof(StateId));
		}
	}

	public string StateName
	{
		get { return _stateName; }
		set
		{
			if (value == _stateName) return;
			_stateName = value;
			RaisePropertyChanged(nameof(StateName));
		}
	}

	public string TypeName
	{
		get { return _typeName; }
		set
		{
			if (value == _typeName) return;
			_typeName = value;
			RaisePropertyChanged(nameof(TypeName));
			// WindowTitle is built from TypeName, so its change is raised here too.
			RaisePropertyChanged(nameof(WindowTitle));
		}
	}

	public string WindowTitle => SharedStringsHelper.Text("srchG2NDiscountName", "G2N Discount") + ": " + TypeName;

	public UserDto User
	{
		get
		{
			return _user;
		}
		set
		{
			// A null value always passes and raises, even when the owner was already null; an
			// equal non-null owner is ignored.
			if (value != null && value.Equals(_user)) return;
			_user = value;
			RaisePropertyChanged(nameof(User));
		}
	}

	public List<UserDto> Users
	{
		get
		{
			// The getter appends the current owner to the stored list when it is missing, so an
			// owner who is not among the active users still appears; nothing is added while the
			// list or User is null.
			if (_users == null || User == null ||
				 _users.Any(x => x.Id == User.Id))
				return _users;
			_users.Add(User);
			return _users;
		}
		set
		{
			if (value.Equals(_users)) return;
			_users = value;
			RaisePropertyChanged(nameof(Users));
		}
	}

	public string UserOrgUnits
	{
		get { return _userOrgUnits; }
		set
		{
			if (value == _userOrgUnits)
				return;
			_userOrgUnits = value;
			RaisePropertyChanged(nameof(UserOrgUnits));
		}
	}

	public string Number
	{
		get { return _number; }
		set
		{
			if (value == _number) return;
			_number = value;
			RaisePropertyChanged(nameof(Number));
			// NumberNormalized depends on Number, so both are raised.
			RaisePropertyChanged(nameof(NumberNormalized));
		}
	}

	public string Note
	{
		get { return _note; }
		set
		{
			if (value == _note) return;
			_note = value;
			RaisePropertyChanged(nameof(Note));
		}
	}

	public bool DisableCreatingTo
	{
		get => _disableCreatingTo;
		set
		{
			_disableCreatingTo = value;
			RaisePropertyChanged(nameof(DisableCreatingTo));
		}
	}

	public virtual decimal Bonus { get; set; }

	public virtual bool DontDeleteMissingItems { get; set; }

	/// <summary>
	///     Hranice, podle kterých se vypočítávají ohodnocení artiklů
	/// </summary>
	public BindingList<G2NDiscountBoundaryDto> Boundaries { get; set; }
	public ObservableCollection<G2NDiscountCommentDto> Comments { get; set; }

	/// <summary>
	/// A null or empty Number shows a localized placeholder instead.
	/// </summary>
	public string NumberNormalized
	{
		get
		{
			if (!string.IsNullOrEmpty(Number))
				return Number;
			return SharedStringsHelper.Text("G2N_NumberNotSet", "[G2N Number not set]");
		}
	}

	/// <summary>
	/// With no owner this yields ", ", since both parts become empty.
	/// </summary>
	public string UserInfo => $"{User?.Email}, {User?.Phone}";

	public virtual DateTime Date
	{
		get => _date;
		set
		{
			if (_date == value) return;
			_date = value;
			RaisePropertyChanged(nameof(Date));
		}
	}

	/// <summary>
	///     Aplikační datum
	/// </summary>
	public DateTime? ApplianceDate
	{
		get { return _applianceDate; }
		set
		{
			if (value.Equals(_applianceDate)) return;
			_applianceDate = value;
			RaisePropertyChanged(nameof(ApplianceDate));
		}
	}

	/// <summary>
	///     dynamické datum převzaté z prvního vyplněného pole
	/// </summary>
	public DateTime RozhodneDatum
	{
		get
		{
			// Date wins whenever it holds anything but DateTime.MinValue, even when ValidFrom is
			// also set; DisplayActualConditions uses the result as its reference date.
			if (Date != DateTime.MinValue)
				return Date;
			if (ValidFrom != null && ValidFrom != DateTime.MinValue)
				return ValidFrom.Value;
			if (ValidFrom != null && ValidTo != DateTime.MinValue)
				return ValidTo.Value;

			// Today is the fallback when none of the checks above returns.
			return DateTime.Today;
		}
	}


	public virtual DateTime RequestedFrom { get; set; }

	public virtual DateTime RequestedTo { get; set; }

	public virtual DateTime? ValidFrom
	{
		get => _validFrom;
		// Only a real change notifies here; ValidTo below is a plain property and raises nothing.
		set => this.RaiseAndSetIfChanged(ref _validFrom, value);
	}

	public virtual DateTime? ValidTo { get; set; }

	public virtual DramerexTypeDto Frequency { get; set; }

	private IEnumerable<G2NTemplateDto> _templates = new List<G2NTemplateDto>();

	public virtual IEnumerable<G2NTemplateDto> Templates
	{
		get { return _templates; }
		set
		{
			// Only a new list instance counts as a change. With no template chosen yet, the first
			// one is selected, and SelectedTemplate's setter then starts GetTemplateItemsAsync; a
			// null or empty list leaves the selection null.
			if (ReferenceEquals(_templates, value)) return;
			_templates = value;
			RaisePropertyChanged(nameof(Templates));
			if (SelectedTemplate == null)
				SelectedTemplate = this.Templates?.Count() > 0 ? this.Templates.First() : SelectedTemplate;
		}
	}

	public virtual G2NTemplateDto SelectedTemplate
	{
		get { return _selectedTemplate; }
		set
		{
			// Any different template, null included, raises and reloads items; for null,
			// GetTemplateItemsAsync just clears Items.
			if (_selectedTemplate == value)
				return;
			_selectedTemplate = value;
			RaisePropertyChanged(nameof(SelectedTemplate));
			GetTemplateItemsAsync();
		}
	}

	protected IList<G2NTemplateDto> GetTemplates()
	{
		G2NDiscountDto ctx = CreateDto();
		// Items are set to null before the call, so the server receives only the header data of
		// the discount.
		ctx.Items = null;
		return ServerProxy.Instance.GetTemplates(ctx);
	}

	public virtual void GetTemplatesAsync()
	{
		// The fetch runs in the RunAsync work delegate, and the completion delegate raises
		// Templates once more after the setter has run.
		RunAsync(() =>
		{
			Templates = GetTemplates();
		}, () => RaisePropertyChanged("Templates"));
	}

	public virtual void GetTemplateItemsAsync()
	{
		// With no template the items are reset to an empty collection at once, without a server
		// call.
		if (SelectedTemplate == null)
		{
			Items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
			RaisePropertyChanged(nameof(Items));
			return;
		}

		RunAsync(() =>
		{
			DateTime time = DateTime.Now;
			Log.Warning($"G2N Discount Detail Id {Id} requested a PopulateDetail");
			BusyMessage = SharedStringsHelper.Text("G2N_RecalcRunning", "Probíhá přepočet dat...");
			SetBusy();
			var ctx = CreateDto();
			if (Items.Any() && Id != Guid.Empty)
				ctx.Template = SelectedTemplate;
			// PopulateDetail returns a task, and Result blocks this work delegate until the server
			// has rebuilt the detail for the chosen template.
			var result = ServerProxy.Instance.PopulateDetail(ctx).Result;
			// Server items are kept only for products already present, e.g. current products P1
			// and P2 with server items for P1 and P3 leave only P1; the id list is rebuilt for
			// each server item.
			if (pDisableTemplateItemLoading)
			{
				result.Items = result.Items.Where(x =>
					Items.Select(i => i.ProductId).ToList().Contains(x.Product.Id)).ToList();
			}
			// Items and Profiles are both replaced from the same server result.
			GetItems(result);
			FillProfiles(result);
			Log.Warning($"G2N Discount Detail Id {Id} finished a PopulateDetail in {(DateTime.Now - time).TotalMilliseconds} ms");
		}, () =>
		{
			// The busy state ends only after Items has been raised.
			RaisePropertyChanged(nameof(Items));
			BusyMessage = "";
			SetIdle();
		});
	}

	public IList<DramerexTypeDto> Frequencies
	{
		get
		{
			return _frequencies;
		}
		set
		{
			_frequencies = value;
			RaisePropertyChanged("Frequencies");
		}
	}



	public virtual bool IsEditable
	{
		get
		{
			return _isEditable;
		}
		set
		{
			if (_isEditable == value) return;
			_isEditable = value;
			UiRaisePropertyChanged("IsEditable");
			UiRaisePropertyChanged("ShowOwnerLabel");
			// Every current item receives the new value; items created later get it in GetItems.
			Items.ForEach(i => i.IsEditable = value);
			RaisePropertyChanged("Items");
		}
	}

	public bool IsSuperUser
	{
		get
		{
			return _isSuperUser;
		}
		set
		{
			if (_isSuperUser == value) return;
			_isSuperUser = value;
			RaisePropertyChanged("IsSuperUser");
			RaisePropertyChanged("ShowActualConditionsButton");
			// Items receive the new value, and ShowActualConditionsButton is raised because
			// subclasses may base it on this flag.
			Items.ForEach(i => i.IsSuperUser = value);
		}
	}

	public bool CanViewCogs
	{
		get
		{
			return _canViewCogs;
		}
		set
		{
			if (_canViewCogs == value) return;
			_canViewCogs = value;
			RaisePropertyChanged("CanViewCogs");
		}
	}

	public bool CanViewMargin
	{
		get
		{
			return _canViewMargin;
		}
		set
		{
			if (_canViewMargin == value) return;
			_canViewMargin = value;
			RaisePropertyChanged("CanViewMargin");
		}
	}

	public bool CanPrint
	{
		get
		{
			return _canPrint;
		}
		set
		{
			// An unsaved discount (empty Id) can never be printable, whatever is assigned;
			// IsPrintable true from LoadActions still gives false for a new discount.
			value = value && Id != Guid.Empty;
			if (_canPrint == value) return;
			_canPrint = value;
			RaisePropertyChanged("CanPrint");
		}
	}

	public bool CanChangeOwner
	{
		get
		{
			return _canChangeOwner;
		}
		set
		{
			if (_canChangeOwner == value)
				return;
			_canChangeOwner = value;
			if (_canChangeOwner)
			{
				// Only the switch to true loads users: active users between ValidFrom and ValidTo,
				// each defaulting to today, sorted by name. Switching back to false keeps the
				// loaded list.
				var urd = ManageOrgStructureService.ListActiveUsers(ValidFrom ?? DateTime.Today, ValidTo ?? DateTime.Today);
				Users = urd.OrderBy(x => x.Name).ToList();
				RaisePropertyChanged(nameof(User));
			}

			RaisePropertyChanged("CanChangeOwner");
		}
	}

	public bool CanViewAuctionPrice
	{
		get
		{
			return _canViewAuctionPrice;
		}
		set
		{
			if (_canViewAuctionPrice == value) return;
			_canViewAuctionPrice = value;
			RaisePropertyChanged(nameof(CanViewAuctionPrice));
		}
	}

	public string BusyMessage
	{
		get
		{
			return _busyMessage;
		}
		set
		{
			if (_busyMessage == value) return;
			_busyMessage = value;
			RaisePropertyChanged("BusyMessage");
		}
	}

	public bool IsViewHistoryUser
	{
		get
		{
			return _isViewHistoryUser;
		}
		set
		{
			if (_isViewHistoryUser == value) return;
			_isViewHistoryUser = value;
			RaisePropertyChanged(nameof(IsViewHistoryUser));
		}
	}

	public bool IsImportableType
	{
		get
		{
			return _isImportableType;
		}
		set
		{
			if (_isImportableType == value) return;
			_isImportableType = value;
			RaisePropertyChanged(nameof(IsImportableType));
		}
	}

	public string ImportButtonTooltip
	{
		get
		{
			return _isImportButtonTooltip;
		}
		set
		{
			if (_isImportButtonTooltip == value) return;
			_isImportButtonTooltip = value;
			RaisePropertyChanged(nameof(ImportButtonTooltip));
		}
	}



	public virtual bool SelectAllProducts
	{
		// On an empty item list All returns true, so the select-all box reads as checked.
		get { return Items.All(x => x.Checked); }
		set
		{
			foreach (DiscountItemViewModelBase discountItemViewModelBase in Items)
			{
				discountItemViewModelBase.Checked = value;
			}
		}
	}

	public bool CanRemoveUnusedZC
	{
		get { return _canRemoveUnusedZC; }
		set
		{
			if (_canRemoveUnusedZC == value) return;
			_canRemoveUnusedZC = value;
			RaisePropertyChanged(nameof(CanRemoveUnusedZC));
		}
	}

	public bool CanCreateAssessment
	{
		get { return _canCreateAssessment; }
		set
		{
			_canCreateAssessment = value;
			RaisePropertyChanged(nameof(CanCreateAssessment));
		}
	}

	/// <summary>
	/// Builds a fresh collection in which each DTO item is wrapped by GetItem and given the current
	/// IsEditable and a back-reference to this view model, then passes it through Sort. A null item
	/// list gives an empty collection.
	/// </summary>
	public virtual void GetItems(G2NDiscountDto obj)
	{
		var items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
		if (obj.Items != null)
		{
			foreach (G2NDiscountItemDto item in obj.Items)
			{
				DiscountItemViewModelBase I = GetItem(item);
				I.IsEditable = IsEditable;
				I.DiscountViewModel = this;
				items.Add(I);
			}
		}

		Items = Sort(items);

		// IsInitialized runs only after Items is assigned, on each item created above.
		foreach (DiscountItemViewModelBase I in items)
		{
			I.IsInitialized();
		}
		UiRaisePropertyChanged(nameof(Items));
	}

	/// <summary>
	/// Hook for subclass ordering; the base returns the collection unchanged.
	/// </summary>
	protected virtual ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
	{
		return items;
	}

	/// <summary>
	/// Snapshot of the current state for server calls. Date and ApplianceDate go through ToUtcDate,
	/// a missing ApplianceDate is sent as DateTime.MinValue, and CanCreateCollision is the inverse
	/// of CheckIntersections_DisableIntersectionOption.
	/// </summary>
	public virtual G2NDiscountDto CreateDto()
	{
		var result = new G2NDiscountDto
		{
			Id = Id,
			Number = Number,
			Items = ChangedItems.Select(x => x.CreateDto()).ToList(),
			DistributorInstitutions = DistributorInstitutions,
			Date = Date.ToUtcDate(),
			Template = SelectedTemplate,
			Type = new DramerexTypeDto(TypeId) { Key = TypeKey, Name = TypeName },
			State = new DramerexTypeDto(StateId) { Name = StateName },
			Owner = User,
			Note = Note,
			Bonus = Bonus,
			DistributorNumber = DistributorNumber,
			ApplianceDate = ApplianceDate?.ToUtcDate() ?? DateTime.MinValue,
			DontDeleteMissingItems = DontDeleteMissingItems,
			Name = Name,
			EndAllIntersectionsOnAction = EndAllIntersectionsOnAction,
			CanCreateCollision = !CheckIntersections_DisableIntersectionOption,
			CheckCollision = CheckIntersections,
			DisableCreatingTO = DisableCreatingTo
		};
		// Only profiles marked dirty are sent; with Profiles null, UPItems keeps the DTO's
		// default.
		if (Profiles != null)
			result.UPItems = Profiles.Where(x => x.IsDirty).Select(x => new UpValueDto
			{
				Item = x.UpItem,
				Value = x.Value,
				Id = x.Id,
				BinaryId = x.BinaryId,
				FilePath = x.FilePath,
				MarkForDelete = x.MarkForDelete
			}).ToList();

		return result;
	}

	public virtual string DistributorNumber { get; set; }

	public virtual string Name
	{
		get { return _Name; }
		set
		{
			_Name = value;
			RaisePropertyChanged(nameof(Name));
		}
	}

	private List<string> _Chains = new List<string>();

	public List<string> Chains
	{
		get { return _Chains; }
		set
		{
			_Chains = value;
			RaisePropertyChanged("Chains");
		}
	}

	private List<string> _Chains2 = new List<string>();
	/// <summary>
	/// Initial text of SearchChain2Label until its setter replaces it.
	/// </summary>
	private string searchChain2Label = "Všechna ZČ Virt.Řetězce:";

	public List<string> Chains2
	{
		get { return _Chains2; }
		set
		{
			_Chains2 = value;
			RaisePropertyChanged("Chains2");
			RaisePropertyChanged("Chains2Visible");
		}
	}

	public bool Chains2Visible
	{
		get
		{
			// Depends on the list count, which is why the Chains2 setter raises this name.
			return _Chains2 != null && _Chains2.Count > 0;
		}
	}

	public virtual DistributorWithCheckboxCollection DistributorsWithCheckbox { get; set; }

	public virtual StringWithCheckboxCollection ChainsWithCheckbox { get; set; }

	public IList<ActionViewModel> AvailableActionButtons { get; protected set; }

	public ReactiveCommand<ActionResultDto<G2NDiscountDto>, Unit> ActionPerformed { get; private set; }

	public ReactiveCommand<object, Unit> ItemAdded { get; }

	public ReactiveCommand<string, Unit> OpenUrlCommand { get; private set; }

	/// <summary>
	/// Asks the server which state-machine actions fit the current DTO and turns them into buttons,
	/// giving the reserved description "__SAVE__" the label "Uložit". Edit and print rights come
	/// from the same response, and CanPrint still stays off for an unsaved discount.
	/// </summary>
	public virtual async Task LoadActions()
	{
		G2NDiscountDto discount = CreateDto();
		G2NActionsDto actionsDto = await ServerProxy.Instance.GetAvailableActions(discount);

		AvailableActionButtons = actionsDto.Actions.Select(a => new ActionViewModel
		{ Action = a.Id, IsVirtual = a.IsVirtual, Text = a.Description == "__SAVE__" ? "Uložit" : a.Description }).ToList();
		RaisePropertyChanged(nameof(AvailableActionButtons));

		IsEditable = actionsDto.IsEditable;
		CanPrint = actionsDto.IsPrintable;
	}

	protected virtual async void OnActionPerformed(ActionResultDto<G2NDiscountDto> result)
	{
		SetBusy();
		BusyMessage = SharedStringsHelper.Text("G2N_RecalcRunning", "Probíhá přepočet dat...");
		G2NDiscountDto loadedDiscountDto = new G2NDiscountDto();
		RunAsync(() =>
		{
			// Valid reloads the full detail from the server, and OkWithWarnings without messages
			// reuses the returned data. Anything else, including warnings that carry messages,
			// gives null, so the view stays as it was and only the busy state ends.
			loadedDiscountDto = result.Result == StateMachineActionResult.Valid
				? ServerProxy.Instance.GetDetail(result.Data.Id, true, true, true)
				: result.Result == StateMachineActionResult.OkWithWarnings && result.Messages == null ? result.Data : null;
		}, () =>
		{
			if (loadedDiscountDto == null)
			{
				BusyMessage = "";
				SetIdle();
				return;
			}
			FillViewModel(loadedDiscountDto);
			GetItems(loadedDiscountDto);
			// LoadActions is started without being awaited, so buttons and edit rights refresh
			// after this handler returns.
			LoadActions();

			// After an action the header is read-only; the field is written directly, so no
			// EditHeader notification is raised.
			_editHeader = false;

			BusyMessage = "";
			SetIdle();
		});
	}

	private void OnItemAddedPerformedInternal(object column)
	{
		// The grid passes its unbound column data context, whose RowData is the new row's item
		// view model; any other parameter type makes the cast throw.
		var item = (DiscountItemViewModelBase)((Infragistics.Controls.Grids.UnboundColumnDataContext)column).RowData;
		OnItemAddedPerformed(item);
	}

	/// <summary>
	/// Hook for subclasses; the base does nothing with the added item.
	/// </summary>
	protected virtual void OnItemAddedPerformed(DiscountItemViewModelBase item)
	{
	}

	/// <summary>
	///     Nastavuje zda jsou položky hlavičky editovatelné. Pokud nejsou, zobrazují se v headeru natvrdo.
	/// </summary>
	public virtual bool EditHeader
	{
		get { return _editHeader; }
		set
		{
			// Header editing cannot be switched on for a non-editable discount, while switching it
			// off is always allowed; EditDetail is its inverse and is raised with it.
			if (value.Equals(_editHeader))
				return;
			if (value && !IsEditable)
				return;
			_editHeader = value;
			RaisePropertyChanged(nameof(EditHeader));
			RaisePropertyChanged(nameof(EditDetail));
		}
	}

	public bool EditDetail => !EditHeader;

	public bool CheckIntersections { get; set; }
	public bool ShowActualActionsAvailable { get; protected set; }
	public ReactiveCommand<Unit, Unit> StepBackCommand { get; private set; }

	/// <summary>
	/// Perform action with discount and call delegate upon completion
	/// </summary>
	/// <param name="actionKey">Action key</param>
	/// <param name="discount"></param>
	/// <param name="action">Completion action</param>
	/// <param name="userActionKey">User action key</param>
	/// 
	public virtual void PerformAction(string actionKey, G2NDiscountDto discount,
		Action<ActionResultDto<G2NDiscountDto>> action, string userActionKey = null)
	{
		BusyMessage = "Probíhá odesílání dat na server, čekejte prosím...";
		ActionResultDto<G2NDiscountDto> actionResult = null;
		RunAsync(() =>
		{
			// Binary profile attachments are handled first, on the work thread: a binary item with
			// an id and an empty value has its stored data deleted, and any other binary item is
			// uploaded under its id.
			if (discount.UPItems != null)
				foreach (var item in discount.UPItems.Where(x => x.Item.TypeKey == UpItemDto.UpItemEnum.Binary))
				{
					if (item.BinaryId.HasValue && string.IsNullOrEmpty(item.Value))
					{
						var servicePreferences = new UserProfileServices();
						servicePreferences.DeleteBinaryData(item.BinaryId.Value, AppSession.Instance.CurrentUserName);
					}
					else
					{
						// A new attachment without a binary id gets a fresh one, which the DTO then
						// carries to the server action.
						item.BinaryId ??= Guid.NewGuid();
						if (!new UserProfileServices().UploadBinaryData(item.BinaryId.Value, item.FilePath))
						{
							// A failed upload builds a warning result that carries the discount
							// and one message per failed file; the remaining uploads still run.
							actionResult = actionResult ?? new ActionResultDto<G2NDiscountDto>();
							actionResult.Result = StateMachineActionResult.OkWithWarnings;
							actionResult.Messages ??= new List<string>();
							actionResult.Messages.Add("Přílohu " + item.Value + " se nepodařilo nahrát na server.");
							actionResult.Data = discount;
						}
					}
				}
			// The server action runs only when every upload succeeded; otherwise the warning
			// result goes to the callback, and since it has Messages, OnActionPerformed would not
			// reload from it.
			actionResult ??= ServerProxy.Instance.PerformAction(actionKey, discount, userActionKey);
		}, () => { action(actionResult); });
	}

	/// <summary>
	/// velký vzorek dat - odesílání po kouskách
	/// </summary>
	/// <param name="actionKey"></param>
	/// <param name="disc"></param>
	/// <param name="action"></param>
	public void PerformLargeAction(string actionKey, G2NDiscountDto disc,
		Action<ActionResultDto<G2NDiscountDto>> action)
	{
		BusyMessage = "Probíhá odesílání velkých dat na server, čekejte prosím...";
		ActionResultDto<G2NDiscountDto> actionResult = null;
		RunAsync(() =>
		{
			var list = disc.Items;
			// The items go through PreparePerformAction in the parts returned by Split(1000), each
			// tagged with the full TotalItemCount and ItemBatchIndex 0, 1, 2 and so on, e.g. three
			// parts carry indexes 0 to 2 and the same total.
			disc.ItemBatchIndex = 0;
			disc.TotalItemCount = list.Count;
			var parts = list.Split(1000);
			foreach (var part in parts)
			{
				disc.Items = part.ToList();
				ServerProxy.Instance.PreparePerformAction(disc);
				disc.ItemBatchIndex++;
			}

			// After the loop disc.Items holds the last part; clearing it makes the final
			// PerformAction call carry no items, only the header and batch data.
			disc.Items.Clear();
			actionResult = ServerProxy.Instance.PerformAction(actionKey, disc, null);
		}, () => { action(actionResult); });
	}

	/// <summary> Display actual conditions. </summary>
	protected void DisplayActualConditions()
	{
		// Queries actual conditions for the reference date RozhodneDatum and the distributor
		// institutions of the current DTO, then shows them in a modal dialog bound to a DataView
		// over the returned table.
		BusyMessage = SharedStringsHelper.Text("G2N_ActualConditions_Searching", "Searching actual conditions, please wait");
		DataView discs = null;
		RunAsync(() =>
		{
			var dto = CreateDto();
			var dtdt = ServerProxy.Instance
					 .ActualConditions(RozhodneDatum.ToUtcDate(), dto.DistributorInstitutions);
			discs = new DataView(dtdt);
		}, () =>
		{
			var win = new ActualConditionsControl {DataContext = discs};
			win.ShowDialog();
			BusyMessage = "";
		});
	}


	public virtual string Error
	{
		get
		{
			// Collects the critical-path error, or a generic message when the view model is
			// invalid without one, then the message of each column in ValidatedColums; empty
			// messages are dropped and the rest joined with CRLF.
			var result = new List<string>();
			if (!IsValid)
			{
				result.Add(_criticalPathErrors ?? "Zkontrolujte jednotlivé položky");
			}

			foreach (var validatedColum in ValidatedColums)
			{
				result.Add(this[validatedColum]);
			}

			return string.Join("\r\n", result.Where(e => e != string.Empty).ToArray());
		}
	}

	protected virtual IEnumerable<string> ValidatedColums
	{
		get
		{
			// By default only Items feeds Error; subclasses add their own columns.
			return new[] { "Items" };
		}
	}

	public virtual string this[string columnName]
	{
		get
		{
			switch (columnName)
			{
				case "SelectedTemplate":
					if (SelectedTemplate == null)
					{
						return Strings.g2n_Validation_SelectedTemplate;
					}

					break;

				case nameof(Items):
					// Null or all-zero amounts fail first, and an empty list fails too, since All
					// is true for no elements. Amounts 0 and -1 pass this check and hit the
					// negative rule below.
					if (Items == null || Items.All(i => i.Amount == 0))
					{
						return
							"Alespoň jedna položka podmínky musí mít nenulový počet kusů.";
					}

					if (Items.Any(i => i.Amount < 0))
					{
						return
							"Záporné počty kusů nejsou povolny.";
					}

					break;
			}

			return string.Empty;
		}
	}

	/// <summary>
	/// Hook for subclass checks; null means the critical path is valid.
	/// </summary>
	protected virtual string ValidateCriticalPath()
	{
		return null;
	}

	public void RunCriticalPathValidation()
	{
		// Skipped while pTemplateItemsLoaded is true. Any error shows a warning box on every run,
		// even when the message is unchanged.
		if (pTemplateItemsLoaded) return;
		var error = ValidateCriticalPath();
		if (error != null)
		{
			AppMessageBox.Show(error, "Dalnetix", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.None);
		}

		// ValidationError hears only about transitions: true when a first error appears and false
		// when it clears; a change from one message to another just stores the new text.
		if (_criticalPathErrors != error)
		{
			if (_criticalPathErrors == null && error != null)
			{
				ValidationError(true);
			}

			if (_criticalPathErrors != null && error == null)
			{
				ValidationError(false);
			}

			_criticalPathErrors = error;
		}
	}

	/// <summary>
	/// The role is checked again on every read.
	/// </summary>
	public bool CanViewHistory => AppSession.Instance.IsUserInRole(SectionType.GrossToNet,
		welvolor.dalnetix.Core.Values.ActionType.ViewDetail);

	private void DisplayHistory()
	{
		BusyMessage = SharedStringsHelper.Text("G2N_Historical_Searching", "Searching historical data, please wait");
		// The window is built before the fetch and shown modally once the history list is loaded,
		// with the list as its data context.
		var hCtrl = new HistoryControl();
		IList<G2NHistoryDto> result = null;
		Window window = new()
		{
			Title = SharedStringsHelper.Text("G2N_Historical_Changes", "History of changes"),
			Content = hCtrl,
			Width = 650
		};

		RunAsync(() => { result = ServerProxy.Instance.GetHistory(Id); }, () =>
		{
			window.DataContext = result;
			window.ShowDialog();
			BusyMessage = "";
		});
	}

	protected bool AreDateRangesIntersecting(DateTime? pValidFrom1, DateTime? pValidTo1,
		DateTime? pValidFrom2, DateTime? pValidTo2)
	{
		// Missing bounds are open-ended: a null start becomes DateTime.MinValue and a null end
		// DateTime.MaxValue. Both ends are inclusive, so days 1 to 10 and 10 onward intersect,
		// while 1 to 9 and 10 onward do not.
		var validFrom1 = !pValidFrom1.HasValue ? DateTime.MinValue : pValidFrom1.Value;
		var validTo1 = !pValidTo1.HasValue ? DateTime.MaxValue : pValidTo1.Value;
		var validFrom2 = !pValidFrom2.HasValue ? DateTime.MinValue : pValidFrom2.Value;
		var validTo2 = !pValidTo2.HasValue ? DateTime.MaxValue : pValidTo2.Value;
		return validFrom1 <= validTo2 && validFrom2 <= validTo1;
	}

	public void Print()
	{
		try
		{
			// Asks the server for a printable attachment of the current DTO, writes it under the
			// returned name into the export folder from system info, or a fixed drive path when
			// that is null, and opens it with the shell. Any exception is shown to the user rather
			// than thrown.
			var discount = CreateDto();
			Common.Service.Contract.Dto.AttachmentDto result = ServerProxy.Instance.Print(discount, Guid.Empty);
			if (result == null)
			{
				AppMessageBox.Show("Tisk selhal.", "Error");
				return;
			}

			string filename = Path.Combine(AppSession.Instance.SystemInfo.Values.ExportFolder ?? @"D:\",
				result.Name);

			File.WriteAllBytes(filename, result.Data);

			ShellHelper.OpenFile(filename);
		}
		catch (Exception ex)
		{
			AppSession.showErrorMessage(ex);
		}
	}

	/// <summary>
	/// Subclasses override this; the base never invokes the callback.
	/// </summary>
	public virtual void Import(byte[] data, Action<ImportResultDto> action)
	{
	}

	public virtual void RemovetUnusedZC()
	{
	}

	protected virtual void CreateAssessment()
	{
		// Finds the parent type whose child list contains this TypeId; if several do, the last
		// match wins.
		Guid? requestForType = null;

		foreach (KeyValuePair<Guid, List<Guid>> pair in Locator.Get<IG2NLocal>("G2NLocal").GetG2NModuleSettings()
			.ParentChildTypePairs)
		{
			if (pair.Value.Contains(TypeId))
				requestForType = pair.Key;
		}

		// Takes the first create-child shift whose action key contains the parent type id in upper
		// case, or any create-child shift when no parent type was found; with no match the method
		// returns silently.
		var shift = AppSession.Instance.StateMachine
			.GetShiftsForSectionAndState(SectionType.GrossToNet, null)
			.FirstOrDefault(x => x.ShiftActionKey.Contains("CREATE_NEW_CHILD")
				&& (requestForType == null || x.ShiftActionKey.Contains(requestForType.ToString().ToUpper())));
		if (shift == null)
			return;

		var sm = AppSession.Instance.StateMachine;
		var parameter = new G2NExecuterParameter
		{
			Discount = new G2NDiscountBO(new G2NDiscountVO(Id))
		};

		// Only institutions with a distributor id are passed on, as pairs of id and institution
		// code; a null DistributorInstitutions gives a null list.
		parameter.DistributorInstitutionIds = DistributorInstitutions
			?.Where(x => x.DistributorId != null)
			.Select(x => new Tuple<Guid, string>(x.DistributorId.Value, x.DistributorInstitutionCode)).ToList();
		sm.ExecuteStateShift(parameter, shift);
	}

	/// <summary>
	/// Sent to the server by CreateDto; DeactivateCollidingG2NItems turns it on when deactivation
	/// is left to the server action.
	/// </summary>
	public bool EndAllIntersectionsOnAction
	{
		get => _EndAllIntersectionsOnAction;
		set
		{
			if (value == _EndAllIntersectionsOnAction) return;
			_EndAllIntersectionsOnAction = value;
			RaisePropertyChanged(nameof(EndAllIntersectionsOnAction));
		}
	}

	public bool Any_ExistujiciSnizenaCena
	{
		get
		{
			// True when some item has an existing reduced price that is non-zero and differs from
			// its product price. Like the flags below, it is recomputed from Items on every read
			// and raises no change notification.
			return Items.Any(x => x.ExistujiciSnizenaCena != 0 && x.ExistujiciSnizenaCena != x.ProductPrice);
		}
	}

	public bool Any_ExistujiciFinancniBonus
	{
		get
		{
			return Items.Any(x => x.ExistujiciFinancniBonus != 0);
		}
	}

	public bool Any_MtpPrice
	{
		// True when any item has a non-zero MtpPrice.
		get { return Items.Any(x => x.MtpPrice != 0); }
	}

	public bool Any_MinMaxAvg
	{
		get
		{
			// True when any item has a non-zero minimum, maximum or average price.
			return Items.Any(x => x.MinPrice != 0 || x.MaxPrice != 0 || x.AvgPrice != 0);
		}
	}
}
