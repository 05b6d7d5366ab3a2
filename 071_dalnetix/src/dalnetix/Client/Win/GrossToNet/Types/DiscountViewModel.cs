/*
 * Edits one discount for one or more customer codes and a chosen template, in a WPF view model
 * whose item rows are loaded from the server. FillViewModel copies a dto into the properties and
 * the customer-code collection. Changing the template, the header mode or the codes reloads the
 * items in the background through GetTemplateItemsAsync and GetTemplateItems, which in turn call
 * GetItems, GetItem and Sort. Changing the codes or ValidFrom runs the critical-path validation,
 * which refreshes the template list and the per-code sales volumes. CreateDto turns the current
 * state back into a dto and is also used to build every server request.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
	public class DiscountViewModel0 : Q_FIN_BONUS_KOREKCE.DiscountViewModelQ, IMultipleCustomersViewModel
	{

		/// <summary>
		/// Customer codes the discount applies to; each change to the collection runs
		/// OnDistributorInstitutionViewModelsChanged.
		/// </summary>
		private welvolor.dalnetix.Client.Win.Base.Services.RangeObservableCollection<CustomerCodeViewModel> _DistributorInstitutionViewModels =
			new welvolor.dalnetix.Client.Win.Base.Services.RangeObservableCollection<CustomerCodeViewModel>();


		/// <summary>
		/// Copied from the dto's DontLoadTemplateItems in FillViewModel; when set, GetTemplateItems
		/// keeps only server items whose product is already in Items.
		/// </summary>
		private bool _dontCallPopulateView;

		/// <summary>Set while the view model is filled from the dto (see FillViewModel).</summary>
		private bool _isFilling;

		private decimal _paid;

		public DiscountViewModel0()
		{
			Summary = new Q_FIN_BONUS_KOREKCE.SummaryViewModel0();
			// Subscribed before any code is added, so FillViewModel's Clear and Add calls already
			// reach the handler, which skips them while _isFilling is set.
			DistributorInstitutionViewModels.CollectionChanged += (sender, args) => OnDistributorInstitutionViewModelsChanged();
			CheckIntersections = true;
			CheckIntersections_DisableIntersectionOption = true;
			SearchHoldingProfileId = G2NLocal.GetG2NModuleSettings().HoldingsProfileId;
			SearchChain1ProfileId = G2NLocal.GetG2NModuleSettings().Chains1ProfileId;
			SearchChain2ProfileId = G2NLocal.GetG2NModuleSettings().Chains2ProfileId;

			CanRemoveUnusedZC = true;

			SyncLock = new Object();
			// Registers SyncLock with WPF so the bound collection can be changed from the
			// background work started by RunAsync.
			BindingOperations.EnableCollectionSynchronization(DistributorInstitutionViewModels, SyncLock);
		}

		public object SyncLock { get; set; }

		public override void RemovetUnusedZC()
		{
			// Walks backwards so RemoveAt does not shift an unvisited element into the index just
			// checked; each removal raises CollectionChanged and may run a validation.
			for (int i = DistributorInstitutionViewModels.Count - 1; i >= 0; i--)
			{
				if (!DistributorInstitutionViewModels[i].UsedInFinBonus)
				{
					DistributorInstitutionViewModels.RemoveAt(i);
				}
			}
		}

		public override bool EditHeader
		{
			get
			{
				return base.EditHeader;
			}
			set
			{
				// Leaving header edit mode reloads the items before the base setter stores the new
				// value.
				if (!value) GetTemplateItemsAsync();
				base.EditHeader = value;
			}
		}


		/// <summary>
		/// Converts information from viewModel to output dto
		/// </summary>
		public override G2NDiscountDto CreateDto()
		{
			G2NDiscountDto dto = base.CreateDto();
			dto.Paid = Paid;
			if (ValidFrom.HasValue)
				dto.ValidFrom = ValidFrom.Value.ToUtcDate();

			if (ValidTo.HasValue)
				dto.ValidTo = ValidTo.Value.ToUtcDate();

			dto.DistributorNumber = DistributorNumber;
			// Each customer code is converted with CreateDto(false); the dates above are converted
			// with ToUtcDate only when they are set.
			dto.DistributorInstitutions = DistributorInstitutionViewModels.Select(x => x.CreateDto(false)).ToList();
			dto.LoadAllSales = LoadAllSales;
			return dto;
		}

		public override List<DiscountItemViewModelBase> ChangedItems
		{
			// Only checked items count as changed; with no Items an empty list is returned, not
			// null.
			get { return Items == null ? new List<DiscountItemViewModelBase>() : Items.Where(x => x.Checked).ToList(); }
		}

		public override G2NTemplateDto SelectedTemplate
		{
			get
			{
				return base.SelectedTemplate;
			}
			set
			{
				// Writes the backing field directly and then reloads the items for the new
				// template.
				if (_selectedTemplate == value) return;
				_selectedTemplate = value;
				RaisePropertyChanged("SelectedTemplate");
				GetTemplateItemsAsync();
			}
		}


		/// <summary>
		/// Formats items for DiscountPage
		/// </summary>
		public override void GetTemplateItemsAsync()
		{
			// With no template or no customer code there is nothing to load, so Items is replaced
			// by an empty collection, which also recalculates the summary to empty.
			if (SelectedTemplate == null || DistributorInstitutionViewModels.Count == 0)
			{
				Items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
				RaisePropertyChanged("Items");
				return;
			}
			// GetTemplateItems runs in the background; property notification and validation run
			// only after it finishes.
			RunAsync(GetTemplateItems, () =>
			{
				RaisePropertyChanged("Items");
				RunCriticalPathValidation();
			});
		}

		private void GetTemplateItems()
		{
			G2NDiscountDto itemsDto = CreateDto();
			// For a saved discount that already has items, the stored detail is fetched from the
			// server instead, and only the template is taken from the current selection.
			if (Items.Any() && Id != Guid.Empty)
			{
				itemsDto = ServerProxy.Instance.GetDetail(Id, false, false, true);
				itemsDto.Template = SelectedTemplate;
			}

			// Blocks on the task result, which is acceptable here because this method is run
			// through RunAsync.
			G2NDiscountDto dto = ServerProxy.Instance.PopulateDetail(itemsDto).Result;
			if (_dontCallPopulateView)
			{
				// Example: if Items holds products A and B and the server returns A, B and C, only
				// the rows for A and B are kept.
				dto.Items = dto.Items.Where(x => Items.Select((i) => i.ProductId).ToList().Contains(x.Product.Id)).ToList();
			}
			// Each pair's value becomes the link text and its key the link target; a null map
			// gives an empty list and an empty name string.
			EvaluatedDiscounts = new ObservableCollection<LinkItem>(dto.EvaluatedDiscounts?.Select(x => new LinkItem(x.Value, x.Key.ToString())) ?? Enumerable.Empty<LinkItem>());
			EvaluatedDiscountNames = string.Join(", ", dto.EvaluatedDiscounts?.Select(x => x.Value) ?? Array.Empty<string>());

			//synchronizace od importu
			if (DistributorInstitutionViewModels is not null)
			{
				foreach (var distrInst in dto.DistributorInstitutions.Where(x => x.DistributorInstitutionCode != null))
				{
					// A code is matched on both distributor id and code text, so the same code
					// under two distributors stays separate.
					var instViewModel = DistributorInstitutionViewModels.FirstOrDefault(x =>
						x.Distributor.Id == distrInst.DistributorId &&
						x.CustomerCode == distrInst.DistributorInstitutionCode);

					if (instViewModel != null)
					{
						instViewModel.UsedInFinBonus = distrInst.UsedInFinBonus;
					}
				}
			}

			GetItems(dto);
		}

		public override void FillViewModel(G2NDiscountDto discountDto)
		{
			// SetBusy is paired with the SetIdle at the end of this method.
			SetBusy();
			// _isFilling stays set while the view model is filled; ValidateCriticalPath and
			// OnDistributorInstitutionViewModelsChanged return early during that time, so the
			// Clear and Add calls below do not trigger a validation or a sales reload for each
			// customer code.
			_isFilling = true;
			_dontCallPopulateView = discountDto.DontLoadTemplateItems;

			base.FillViewModel(discountDto);
			LoadAllSales = discountDto.LoadAllSales;
			if (!ValidFrom.HasValue)
				ValidFrom = DateTime.Today.AddDays(-DateTime.Today.Day + 1).AddMonths(-1);
			if (!ValidTo.HasValue)
				ValidTo = DateTime.Today.AddDays(-DateTime.Today.Day);

			// Only distributors whose validity range includes today are offered, sorted by name.
			Distributors = TOrder.Service.Contract.ET.Distributors.ET.Parent.IsDateValidInclusive(d => DateTime.Today, d => d.ToValidFrom, d => d.ToValidTo).OrderBy(d => d.Name).ToList();
			RaisePropertyChanged("Distributors");

			DistributorInstitutionViewModels.Clear();
			if (discountDto.DistributorInstitutions != null)
			{
				foreach (G2NDiscountDistribInstDto distributorInstitutionViewModel in discountDto.DistributorInstitutions)
				{
					DistributorInstitutionViewModels.Add(new CustomerCodeViewModel(distributorInstitutionViewModel, this.Date));
				}
			}

			ModifiedByPerformAction = discountDto.ModifiedByPerformAction;

			_isFilling = false;
			// One validation for the whole fill, after the flag is cleared, replaces the ones
			// suppressed during the Add calls and the ValidFrom and ValidTo setters.
			RunCriticalPathValidation();
			SetIdle();
		}

		protected void OnDistributorInstitutionViewModelsChanged()
		{
			// A caller can set IsUpdating_DistributorInstitutionViewModels to make a batch of
			// changes without a validation for each one.
			if (_isFilling || IsUpdating_DistributorInstitutionViewModels) return;
			if (SelectedTemplate != null && !DistributorInstitutionViewModels.Any())
			{
				// Removing the last code drops the template; the SelectedTemplate setter then
				// resets Items to an empty collection.
				SelectedTemplate = null;
				Templates = null;
			}
			RunCriticalPathValidation();
		}

		protected override string ValidateCriticalPath()
		{
			if (_isFilling) return null;
			var sb = new System.Text.StringBuilder();
			var templates = GetTemplates();
			// Keeps the selected template in the list even when GetTemplates no longer returns it,
			// so the bound selection still has a matching entry.
			if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
				templates.Add(_selectedTemplate);

			Templates = templates;
			G2NDiscountDto criticalPathTestDiscountConditionDto = CreateDto();
			// Volumes are loaded only when a template, at least one code and both dates are
			// present.
			if (criticalPathTestDiscountConditionDto.Template != null && criticalPathTestDiscountConditionDto.DistributorInstitutions.Count > 0 && ValidFrom != default(DateTime) && ValidTo != default(DateTime))
			{
				ReloadVolumesForInstitutionCodes();
			}
			if (sb.Length > 0) return sb.ToString();
			return null;
		}

		/// <summary>
		/// Pouze nacte dostupne obraty pro EntryEdit plosinu
		/// pro moznost vybrani obratu
		/// </summary>
		protected override void ReloadVolumesForInstitutionCodes()
		{
			G2NDiscountDto discDto = CreateDto();
			discDto.Items = Items.Select(x => x.CreateDto()).ToList();
			if (discDto.DistributorInstitutions.Count == 0 || !discDto.ValidFrom.HasValue || !discDto.ValidTo.HasValue) return;

			// Returns the sales found on the server for each customer code in the discount's date
			// range.
			List<DistributorCodeAndSalesDto> res = ServerProxy.Instance.GetActualSalesPerInsitutionCodeForDiscount(discDto, ValidFrom, ValidTo, false);
			if (res == null) return;

			foreach (CustomerCodeViewModel distrInst in DistributorInstitutionViewModels)
			{
				// Codes that have no sales on the server are added with an empty volume, so every
				// code appears in the list.
				if (!res.Any(x => x.DistributorCode == distrInst.CustomerCode && x.DistributorId == distrInst.Distributor.Id))
				{
					// pocituju se take predchozekodka - musi se zbraky pridat, aby se i vyhodnocily
					res.Add(new DistributorCodeAndSalesDto { DistributorCode = distrInst.CustomerCode, DistributorId = distrInst.Distributor.Id });
				}
			}
			foreach (DistributorCodeAndSalesDto dcs in res)
			{
				// Example: volume 1234.5 is shown as "1,234.50" under an English culture, since N2
				// formats with group separators and two decimals.
				if (dcs.DistributorId.HasValue)
					dcs.DisplayText = TOrder.Service.Contract.ET.Distributors.ET[dcs.DistributorId.Value].Name + ": " + dcs.DistributorCode + " (" + dcs.Volume.ToString("N2") + "Kč )";
			}

			// Highest volume first, and equal volumes ordered by code.
			ParentsInstitutionCodes = res.OrderByDescending(x => x.Volume).ThenBy(x => x.DistributorCode).ToList();
		}

		public welvolor.dalnetix.Client.Win.Base.Services.RangeObservableCollection<CustomerCodeViewModel> DistributorInstitutionViewModels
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

		#region overrides DiscountViewModelQ

		/// <summary>
		/// Preferred validity date for new sales in detail
		/// </summary>
		public DateTime SearchDate
		{
			get
			{
				// With no ValidFrom this is DateTime.MinValue rather than null.
				return ValidFrom ?? DateTime.MinValue;
			}
		}

		public IList<TOrder.Service.Contract.Dto.DistributorDto> Distributors { get; private set; }

		public override DateTime? ValidFrom
		{
			get
			{
				return base.ValidFrom;
			}
			set
			{
				if (ValidFrom == value) return;
				base.ValidFrom = value;
				RaisePropertyChanged("ValidFrom");
				// Only a change of ValidFrom runs validation and reloads volumes; the ValidTo
				// setter below only raises the notification.
				RunCriticalPathValidation();
			}
		}

		public override DateTime? ValidTo
		{
			get
			{
				return base.ValidTo;
			}
			set
			{
				if (ValidTo == value) return;
				base.ValidTo = value;
				RaisePropertyChanged("ValidTo");
			}
		}

		/// <summary>
		/// Zaplaceno v J01
		/// </summary>
		public decimal Paid
		{
			get
			{
				return _paid;
			}
			set
			{
				if (_paid != value)
				{
					_paid = value;
					RaisePropertyChanged("Paid");
				}
			}
		}

		public override bool DisplayBillTo
		{
			get { return false; }
		}

		private bool _loadAllSales;

		public bool LoadAllSales
		{
			get
			{
				return _loadAllSales;
			}
			set
			{
				if (_loadAllSales == value) return;
				_loadAllSales = value;
				RaisePropertyChanged("LoadAllSales");
			}
		}


		internal void LoadSales()
		{
			// Each item must be a DiscountItemViewModel0, as the loop casts every element.
			var alSales = ServerProxy.Instance.GetActualSales(Parent.Id, ValidFrom, ValidTo);
			foreach (DiscountItemViewModel0 item in Items)
			{
				// An item with no ValidFrom or ValidTo matches a sales row on any date; a set date
				// must equal the row's date.
				var sales = alSales.FirstOrDefault(x =>
					x.ProductId == item.ProductId &&
					(item.ValidFrom == null ||
					 (item.ValidFrom.HasValue && item.ValidFrom == x.ValidFrom)) &&
					(item.ValidTo == null ||
					 (item.ValidTo != null && item.ValidTo == x.ValidTo)));
				if (sales != null)
				{
					item.Sales = sales.Sales;
					item.Amount = sales.Sales;
					item.LoweredPrice = sales.Price;
				}
				else
				{
					// Without a matching sales row, the amount becomes 0 and the lowered price
					// returns to the product price.
					item.Amount = 0;
					item.LoweredPrice = item.ProductPrice;
				}
			}
			UiRaisePropertyChanged("Items");
		}

		protected override IEnumerable<string> ValidatedColums
		{
			// Union adds the four columns to the base list and drops duplicates.
			get { return base.ValidatedColums.Union(new[] { "SelectedTemplate", "ValidFrom", "ValidTo", "Name" }); }
		}

		public override string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "Name":
						if (string.IsNullOrEmpty(Name)) return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_Name;
						break;
					case "SelectedTemplate":
						if (SelectedTemplate == null) return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_SelectedTemplate;
						break;
					case "ValidFrom":
					case "ValidTo":
						// Nullable comparison is false when either date is null, so a missing date
						// never reports this error.
						if (ValidFrom > ValidTo) return dalnetix.Client.Win.SharedStrings.Resources.Strings.g2n_Validation_ValidFromTo;
						break;
				}
				// An empty string means the column is valid.
				return string.Empty;
			}
		}

		public override void GetItems(G2NDiscountDto obj)
		{
			var items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
			if (obj.Items != null)
			{
				foreach (G2NDiscountItemDto itemDto in obj.Items)
				{
					var item = GetItem(itemDto);
					// On a discount not yet saved (empty Id), items with a positive FinBonusDleSD
					// start checked.
					if (((ObjectWithIdDto)obj).Id == Guid.Empty && item.FinBonusDleSD > decimal.Zero)
						item.Checked = true;
					items.Add(item);
				}
			}
			Items = Sort(items);
		}

		protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
		{
			var Items = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
			// OrderByDescending on a bool puts rows with positive G2NKorekce first; each group is
			// then ordered by product name.
			foreach (var item in items.OrderByDescending(i => i.G2NKorekce > 0).ThenBy(i => (i.ProductName)))
			{
				Items.Add(item);
			}
			return Items;
		}

		internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
		{
			DiscountItemViewModel0 item = DiscountItemViewModel0.Create(itemDto);
			if (item.Id == Guid.Empty || ModifiedByPerformAction)
			{
				// For a new item or one modified by a perform action, Amount is Sales truncated to
				// an integer (12.7 becomes 12) and G2NKorekce is the absolute G2N (-250 becomes
				// 250).
				item.Amount = (int)item.Sales;
				if (item.G2N != 0)
				{
					item.G2NKorekce = Math.Abs(item.G2N);
				}
			}

			if (ModifiedByPerformAction && item.Checked)
			{
				// A checked item stays checked only when its financial bonus or absolute bonus is
				// positive.
				item.Checked = itemDto.FinancialBonus > 0 || itemDto.BonusAbsolut > 0;
			}
			item.IsSuperUser = IsSuperUser;
			return item;
		}

		public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
		{
			get { return _items; }
			set
			{
				if (_items == value) return;
				_items = value;
				// The summary is recalculated when the collection is replaced and again on every
				// item change.
				_items.ItemChanged += Items_ItemChanged;
				RaisePropertyChanged("Items");
				Summary.Recalculate(_items);
			}
		}

		void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
		{
			Summary.Recalculate(_items);
		}

		public override void UninitializeData()
		{
			if (_items != null)
			{
				// Unsubscribes the current collection's handler before clearing it.
				_items.ItemChanged -= Items_ItemChanged;
				_items.Clear();
			}
			base.UninitializeData();
		}

		public bool IsUpdating_DistributorInstitutionViewModels { get; set; }

		#endregion

		#region Methods from ItemsViewModel

		public override bool SelectAllProducts
		{
			// True for an empty collection, because All holds for no elements.
			get { return Items.All(x => x.Checked); }
			set
			{
				if (value)
				{
					foreach (DiscountItemViewModelBase viewModel in Items)
					{
						// Selecting all checks only items with a positive FinBonus or
						// BonusAbsolut, so the getter can still return false afterwards.
						viewModel.Checked = viewModel.FinBonus > 0 || viewModel.BonusAbsolut > 0;
					}
				}
				else
				{
					foreach (DiscountItemViewModelBase viewModel in Items)
					{
						viewModel.Checked = false;
					}
				}
				UiRaisePropertyChanged("Items");
			}
		}

		private dalnetix.Client.Win.Base.UIControls.ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;

		#endregion
	}
}
