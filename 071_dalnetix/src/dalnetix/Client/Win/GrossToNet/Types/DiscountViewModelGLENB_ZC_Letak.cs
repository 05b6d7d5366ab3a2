/*
 * Holds a discount header together with its distributor institutions, templates and items, and
 * builds the DTO to save from them. FillViewModel loads the DTO while _updateRunning is set, which
 * keeps institution-change handling and template validation quiet until loading ends. Validation
 * then rebuilds the template list and can auto-select the first template. Items are sorted when
 * loaded, and any item change makes Summary recalculate its totals.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using Dalnetix.Client.Win.GrossToNet.Types.B_SNIZ_CENA;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.Base.UIControls;
using System.Text;
using System;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModelGLENB_ZC_Letak : DiscountViewModelB, IMultipleCustomersViewModel
	{
		public UserDto CurrentUser => SecurityService.CurrentUser;

		/// <summary>
		/// Set for the length of FillViewModel; while it is true, ValidateCriticalPath and
		/// OnDistributorInstitutionViewModelsChanged return at once.
		/// </summary>
		protected bool _updateRunning;
		
		private bool _dontCallPopulateView;

		private RangeObservableCollection<CustomerCodeViewModel> _DistributorInstitutionViewModels = new RangeObservableCollection<CustomerCodeViewModel>();

		public DiscountViewModelGLENB_ZC_Letak()
		{
			Summary = new SummaryViewModelGLENB_ZC_Letak();
			// Any add, remove or clear of an institution resets the template choice when needed
			// and re-runs validation.
			DistributorInstitutionViewModels.CollectionChanged += (sender, args) => OnDistributorInstitutionViewModelsChanged();
			CheckIntersections = true;
			SearchChain2Label = "Všechna ZČ Lékárny nemocnice:";
			SyncLock = new object();
			// With a shared lock object, WPF can bind to this collection even when it is changed
			// off the UI thread under that lock.
			BindingOperations.EnableCollectionSynchronization(DistributorInstitutionViewModels, SyncLock);
		}

		public override G2NDiscountDto CreateDto()
		{
			var dto = base.CreateDto();

			if (ValidFrom.HasValue) dto.ValidFrom = ValidFrom.Value.ToUtcDate();
			if (ValidTo.HasValue) dto.ValidTo = ValidTo.Value.ToUtcDate();
			dto.DistributorNumber = DistributorNumber;
			dto.DistributorInstitutions = DistributorInstitutionViewModels
				.Select(x => x.CreateDto(false))
				.ToList();
			return dto;
		}

		public override bool EditHeader
		{
			get
			{
				return base.EditHeader;
			}
			set
			{
				// Leaving header editing loads the template items before the base flag changes.
				if (!value) GetTemplateItemsAsync();
				base.EditHeader = value;
			}
		}

		public override bool ShowActualConditionsButton => true;

		/// <summary>
		/// Only items with a non-zero bonus or lowered price count as changed; when there are no
		/// items, this is an empty list.
		/// </summary>
		public override List<DiscountItemViewModelBase> ChangedItems => Items == null ? new List<DiscountItemViewModelBase>() : Items.Where(x => x.FinBonus != 0 || x.LoweredPrice != 0).ToList();

		public override void FillViewModel(G2NDiscountDto discountDto)
		{
			_updateRunning = true;
			_dontCallPopulateView = discountDto.DontLoadTemplateItems;

			base.FillViewModel(discountDto);
			
			// When no start date was loaded, default to the first day of the previous month, e.g.
			// on 15 March it steps back 14 days to 1 March and then back one month to 1 February.
			if (!ValidFrom.HasValue)	ValidFrom = DateTime.Today.AddDays(-DateTime.Today.Day + 1).AddMonths(-1);
			// Defaults to the last day of the previous month: on 15 March, stepping back 15 days
			// gives the end of February.
			if (!ValidTo.HasValue)	ValidTo	= DateTime.Today.AddDays(-DateTime.Today.Day);
			
			// Only distributors valid today are offered, sorted by name.
			Distributors = Dalnetix.EnumerationTables.AbstractEnumerationTable<Distributors, DistributorDto>.ET.Parent
				   .IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo)
				   .OrderBy(d => d.Name)
				   .ToList();
			RaisePropertyChanged("Distributors");

			// Cleared before refilling, so a reload does not duplicate entries. The change events
			// this raises are ignored because _updateRunning is still set.
			DistributorInstitutionViewModels.Clear();
			if (discountDto.DistributorInstitutions != null)
			{
				foreach (var d in discountDto.DistributorInstitutions)
				{
					DistributorInstitutionViewModels.Add(new CustomerCodeViewModel(d, Date));
				}
			}
			
			CanViewCogs = SecurityService.IsUserInRole("WinClient.GrossToNet.ViewCostPrice");
			RaisePropertyChanged("CanViewCogs");
			RaisePropertyChanged("Any_MtpPrice");
			// Cleared before validation, because ValidateCriticalPath returns nothing while the
			// flag is set.
			_updateRunning = false;
			RunCriticalPathValidation();
		}

		protected void OnDistributorInstitutionViewModelsChanged()
		{
			if (_updateRunning || IsUpdating_DistributorInstitutionViewModels) return;

			// Once no institutions remain, the selected template and the template list are
			// dropped.
			if (SelectedTemplate != null && !DistributorInstitutionViewModels.Any())
			{
				SelectedTemplate = null;
				Templates = null;
			}

			RunCriticalPathValidation();
		}

		protected override string ValidateCriticalPath()
		{
			if (_updateRunning) return null;
			var sb = new StringBuilder();
			var templates = GetTemplates();

			// A selected template that is no longer available is appended to the list, so it can
			// still be shown, and an error message is reported.
			if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
			{
				templates.Add(_selectedTemplate);
				sb.AppendLine(dalnetix.Client.Win.SharedStrings.Resources.Strings.errG2NTemplateNotAvailable);
			}

			Templates = templates;

			return sb.Length > 0 ? sb.ToString() : null;
		}

		public override IEnumerable<G2NTemplateDto> Templates
		{
			get { return base.Templates; }
			set
			{
				if (Templates == value) return;
				base.Templates = value;
				RaisePropertyChanged("Templates");
				// When nothing is selected, the first available template becomes the selection.
				if (SelectedTemplate == null && Templates != null && Templates.Count() > 0) { SelectedTemplate = Templates.First(); }
			}
		}

		public override DateTime? ValidFrom
		{
			get { return base.ValidFrom; }
			set
			{
				if (ValidFrom == value) return;
				base.ValidFrom = value;
				RaisePropertyChanged("ValidFrom");
				// A new start date re-runs validation; a change to ValidTo does not.
				RunCriticalPathValidation();
			}
		}

		public override DateTime? ValidTo
		{
			get { return base.ValidTo; }
			set
			{
				if (ValidTo == value) return;
				base.ValidTo = value;
				RaisePropertyChanged("ValidTo");
			}
		}

		protected override IEnumerable<string> ValidatedColums => new List<string>()
		{
			"SelectedTemplate",
			"ValidFrom",
			"ValidTo",
			"Name"
		};

		public override void GetItems(G2NDiscountDto obj)
		{
			ItemsChangeObservableCollection<DiscountItemViewModelBase> items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
			if (obj.Items != null)
			{
				foreach (var item in obj.Items)
				{
					var itemViewModel = GetItem(item);
					items.Add(itemViewModel);
				}
			}

			Items = Sort(items);
		}

		protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
		{
			ItemsChangeObservableCollection<DiscountItemViewModelBase> sortedItems = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
			// Descending order on a boolean puts items with a positive correction first; each
			// group is then sorted by product name.
			foreach (var item in items.OrderByDescending(i => i.G2NKorekce > 0).ThenBy(i => i.ProductName))
			{
				sortedItems.Add(item);
			}
			return sortedItems;
		}

		internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
		{
			var vm=DiscountItemViewModelGLENB_ZC_Letak.Create(itemDto);
			vm.IsSuperUser = IsSuperUser;
			return vm;
		}

		private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;
		public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
		{
			get
			{
				return _items;
			}
			set
			{
				if (_items == value) return;
				_items = value;
				// Subscribing here makes each edit to an item recalculate the summary.
				_items.ItemChanged += Items_ItemChanged;
				RaisePropertyChanged("Any_MtpPrice");
				RaisePropertyChanged("Items");

				Summary.Recalculate(_items);
			}
		}

		private void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
		{
			Summary.Recalculate(_items);
		}

		public override void UninitializeData()
		{
			if (_items != null)
			{
				// Unsubscribes before clearing, so clearing the items does not trigger another
				// recalculation.
				_items.ItemChanged -= Items_ItemChanged;
				_items.Clear();
			}

			base.UninitializeData();
		}

		public RangeObservableCollection<CustomerCodeViewModel> DistributorInstitutionViewModels
		{
			get
			{
				return _DistributorInstitutionViewModels;
			}
			set
			{
				_DistributorInstitutionViewModels = value;
				RaisePropertyChanged("DistributorInstitutionViewModels");
			}
		}

		/// <summary>
		/// Falls back to DateTime.MinValue when no start date is set.
		/// </summary>
		public DateTime SearchDate => ValidFrom ?? DateTime.MinValue;

		protected override void OnItemAddedPerformed(DiscountItemViewModelBase item)
		{
			var i = (DiscountItemViewModelGLENB_ZC_Letak)item;
			// Copies the added item through a DTO round trip. The copy starts the day after the
			// original ends, so a ValidTo of 31 January gives 1 February, or null when there is no
			// end date. It is open-ended, gets an empty Id so it counts as new, and is inserted
			// directly after the original.
			var ni = DiscountItemViewModelGLENB_ZC_Letak.Create(i.CreateDto());
			ni.ValidFrom = i.ValidTo?.AddDays(1);
			ni.ValidTo = null;
			ni.Id = Guid.Empty;

			Items.Insert(Items.IndexOf(i) + 1, ni);
		}
	}
}
