/*
 * Backs the discount form for this type. It builds item view models from DTOs, hands them to a
 * SummaryViewModelE that recalculates totals on every item change, and uses a
 * CustomerByDistributorViewModel to pick distributor and institution. Date changes flow both ways
 * between this model and CustomerByDistributor. Selecting an institution runs
 * ValidateCriticalPath, which reloads templates and looks the institution up through a located
 * service. Bonus is copied to items as BonusNaPodmince, and in read-only mode Items shows only
 * lines with a positive Amount.
 */
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.Helpers;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;

namespace Dalnetix.Client.Win.GrossToNet.Types.E_FB_TO_APPROVE
{
	public class DiscountViewModelE : DiscountViewModelBase
	{
		private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items = null!;

		private IG2NLocal Service { get; set; }

		public DiscountViewModelE()
		{
			CustomerByDistributor = new CustomerByDistributorViewModel();
			CustomerByDistributor.PropertyChanged += CustomerByDistributor_PropertyChanged;
			Summary = new SummaryViewModelE();
			// Resolved once by the key "G2NLocal"; FillViewModel needs it for the institution
			// lookup.
			Service = Core.ServiceLocator.Locator.Get<IG2NLocal>("G2NLocal");
		}

		public CustomerByDistributorViewModel CustomerByDistributor { get; protected set; }

		internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
		{
			var item = DiscountItemViewModelE.Create(itemDto);
			// New items take the current header Bonus so their ObratFb matches it from the start.
			item.BonusNaPodmince = Bonus;
			return item;
		}

		public override void FillViewModel(G2NDiscountDto discountDto)
		{
			base.FillViewModel(discountDto);
			// An unset date becomes today; going through the Date setter also updates Summary and
			// CustomerByDistributor and revalidates.
			Date = discountDto.Date == default ? DateTime.Today : discountDto.Date;
			GetItems(discountDto);

			// Only the first stored institution is used. Distributor becomes null if its Id is
			// missing from Distributors. Setting Selected from the lookup fires
			// ValidateCriticalPath through the PropertyChanged handler.
			if (discountDto.DistributorInstitutions != null && discountDto.DistributorInstitutions.Any())
			{
				G2NDiscountDistribInstDto distrib = discountDto.DistributorInstitutions.First();
				if (distrib.DistributorId.HasValue)
				{
					CustomerByDistributor.Distributor =
						CustomerByDistributor.Distributors.FirstOrDefault(d => d.Id == distrib.DistributorId);
					var distrInsts = Service.GetDistributorInstitutionsList(
						discountDto.RozhodneDatum,
						distrib.DistributorId.Value,
						distrib.DistributorInstitutionCode,
						null,
						null);
					if (distrInsts.Any())
						CustomerByDistributor.Selected = distrInsts.First();
				}
			}
		}

		public override IEnumerable<G2NTemplateDto> Templates
		{
			get => base.Templates;
			set
			{
				// A null list shows a message and is replaced by an empty one, so bindings never
				// receive null.
				if (value == null)
				{
					welvolor.dalnetix.Client.Win.Base.Forms.Dialogs.AppMessageBox.Show("Není možné realizovat TO s FB");
					base.Templates = new List<G2NTemplateDto>();
				}
				else
				{
					base.Templates = value;
				}
			}
		}

		public override DateTime Date
		{
			get => base.Date;
			set
			{
				if (base.Date == value) return;
				base.Date = value;
				Summary.RozhodneDatum = value;
				CustomerByDistributor.Date = value;
				RunCriticalPathValidation();
			}
		}

		public override string DistributorNumber
		{
			get => base.DistributorNumber;
			set
			{
				base.DistributorNumber = value;
				RaisePropertyChanged("DistributorNumber");
			}
		}

		public override bool IsEditable
		{
			get => base.IsEditable;
			set
			{
				base.IsEditable = value;
				CustomerByDistributor.IsEditable = value;
			}
		}

		public override ObservableCollection<G2NDiscountDistribInstDto> DistributorInstitutions
		{
			get
			{
				// Built anew on each read from the current selection, holding zero or one entry;
				// changes to the returned collection are not kept.
				ObservableCollection<G2NDiscountDistribInstDto> distribInsts = new();
				if (CustomerByDistributor.Selected != null)
				{
					distribInsts.Add(new G2NDiscountDistribInstDto
					{
						DistributorId = CustomerByDistributor.Selected!.DistributorId,
						DistributorInstitutionCode = CustomerByDistributor.Selected.Code
					});
				}

				return distribInsts;
			}
		}

		public override List<DiscountItemViewModelBase> ChangedItems
		{
			get
			{
				if (Items == null)
					return new List<DiscountItemViewModelBase>();
				return Items.Where(x => x.Amount > 0).ToList();
			}
		}

		protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
		{
			var result = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
			// OrderByDescending on a bool puts lines with Amount > 0 first; ties are ordered by
			// ProductName.
			foreach (var item in items.OrderByDescending(i => i.Amount > 0).ThenBy(i => i.ProductName))
				result.Add(item);
			return result;
		}

		public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
		{
			get
			{
				// Editable mode returns the stored collection itself; read-only mode returns a new
				// filtered copy on each read.
				if (IsEditable || _items == null)
					return _items;
				ItemsChangeObservableCollection<DiscountItemViewModelBase> r = new();
				foreach (var i in _items.Where(x => x.Amount > 0))
					r.Add(i);
				return r;
			}
			set
			{
				if (_items == value) return;
				_items = value;
				// Once subscribed, any item change recalculates Summary; the new collection is
				// also summed at once.
				_items.ItemChanged += Items_ItemChanged;
				RaisePropertyChanged("Items");
				Summary.Recalculate(_items);
			}
		}

		private void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
		{
			Summary.Recalculate(_items);
		}

		public override void GetTemplatesAsync()
		{
			// Templates are requested only with a set date and a selected institution; otherwise
			// the list is emptied.
			if (Date > DateTime.MinValue && CustomerByDistributor.Selected != null)
				base.GetTemplatesAsync();
			else
				Templates = new List<G2NTemplateDto>();
		}

		private void CustomerByDistributor_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(CustomerByDistributor.Selected):
					ValidateCriticalPath();
					break;

				case nameof(CustomerByDistributor.Date):
					// This writes base.Date directly, so the change is not pushed back into
					// CustomerByDistributor.
					base.Date = CustomerByDistributor.Date;
					RunCriticalPathValidation();
					break;
			}
		}

		protected override string? ValidateCriticalPath()
		{
			StringBuilder sb = new StringBuilder();

			if (CustomerByDistributor.Selected != null)
			{
				IList<G2NTemplateDto> templ = GetTemplates();
				// A selected template missing from the fresh list is appended so it stays
				// displayable, and an error line is recorded.
				if (_selectedTemplate != null && templ.Any(t => t.Id == _selectedTemplate.Id) == false)
				{
					templ.Add(_selectedTemplate);
					sb.AppendLine(dalnetix.Client.Win.SharedStrings.Resources.Strings.errG2NTemplateNotAvailable);
				}

				Templates = templ;

				var service = Core.ServiceLocator.Locator.Get<IMaintainDistributorService>("MaintainDistributorService");
				// Distributor is taken as non-null whenever Selected is set. The method returns
				// the collected messages, or null when there are none.
				var distrInst = service.GetInstitutionForCode(CustomerByDistributor.Distributor!.Id, CustomerByDistributor.Selected.Code, Date);
				if (distrInst == null)
					sb.AppendFormat(dalnetix.Client.Win.SharedStrings.Resources.Strings.errG2NInstitutionNotFound, CustomerByDistributor.Distributor.Name, CustomerByDistributor.Selected.Code).AppendLine();
			}

			if (sb.Length > 0)
				return sb.ToString();
			return null;
		}

		public SummaryViewModelE Summary { get; protected set; }

		public override void UninitializeData()
		{
			if (_items != null)
			{
				// Handlers are detached before base cleanup so the item collection and
				// CustomerByDistributor no longer call into this instance.
				_items.ItemChanged -= Items_ItemChanged;
				_items.Clear();
			}
			CustomerByDistributor.PropertyChanged -= CustomerByDistributor_PropertyChanged;
			base.UninitializeData();
		}

		public static DiscountViewModelE Create(G2NDiscountDto obj)
		{
			var vm = new DiscountViewModelE();
			vm.FillViewModel(obj);
			return vm;
		}

		public override G2NTemplateDto? SelectedTemplate
		{
			get => base.SelectedTemplate;
			set
			{
				base.SelectedTemplate = value;
				// Every assignment, even of the same template, starts reloading the template's
				// items.
				GetTemplateItemsAsync();
			}
		}

		public override decimal Bonus
		{
			get => base.Bonus;
			set
			{
				if (base.Bonus == value) return;
				base.Bonus = value;
				// This goes through Items, so in read-only mode only lines with a positive Amount
				// receive the new value.
				Items.OfType<DiscountItemViewModelE>().ForEach(i =>
				{
					i.BonusNaPodmince = value;
				});
			}
		}

		#region Validation

		protected override IEnumerable<string> ValidatedColums => base.ValidatedColums.Union(new[] { "Bonus", "DistributorNumber", "Date" }).ToArray();

		public override string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "Bonus":
						// Bonus must lie from 0 to 100 inclusive, the date may not be after today,
						// and DistributorNumber is required; all other columns go to the base
						// indexer.
						if (Bonus > 100 || Bonus < 0)
							return "Bonus musí být mezi 0 a 100%";
						return string.Empty;

					case "DistributorNumber":
						if (string.IsNullOrEmpty(DistributorNumber))
							return "Číslo objednávky distributora je povinné";
						return string.Empty;

					case "Date":
						if (Date.Date > DateTime.Today)
							return "Datum objednávky nesmí být v budoucnosti";
						return string.Empty;
				}
				return base[columnName];
			}
		}

		#endregion Validation
	}
}
