/*
 * Drives the editing of one discount of this type. It fills itself from a G2NDiscountDto and
 * builds its items through DiscountItemViewModelA. It ties a distributor and institution picker
 * and a running summary to the discount's date and items. Setting Date pushes the value into the
 * summary and the picker and reruns critical-path validation. A date change in the picker flows
 * back through CustomerByDistributor_PropertyChanged, and each item change recalculates the
 * summary. UninitializeData detaches the handlers attached in the constructor and the Items
 * setter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using dalnetix.Client.Win.Base.UIControls;
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Dalnetix.Core.Dto;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Types.A_SPEC_CENA
{
  public class DiscountViewModelA : DiscountViewModelBase
  {
    /// <summary>
    /// Resolved from the locator in the constructor; FillViewModel uses it to fetch the
    /// institutions of the distributor stored on the discount.
    /// </summary>
    IG2NLocal Service { get; set; }

    /// <summary>
    /// Backing list for Items; the Items getter hands it out whole while editable and a filtered
    /// copy otherwise.
    /// </summary>
    private ItemsChangeObservableCollection<DiscountItemViewModelBase> _items;

    /// <summary>
    /// The picker handler attached here is removed in UninitializeData, so each instance must be
    /// uninitialized to drop that subscription.
    /// </summary>
    public DiscountViewModelA()
      : base()
    {
      CustomerByDistributor = new CustomerByDistributorViewModel();
      CustomerByDistributor.PropertyChanged += CustomerByDistributor_PropertyChanged;
      Summary = new SummaryViewModelA();
      this.Service = Locator.Get<IG2NLocal>("G2NLocal");
    }
    public CustomerByDistributorViewModel CustomerByDistributor { get; protected set; }

    internal override DiscountItemViewModelBase GetItem(G2NDiscountItemDto itemDto)
    {
      var item = DiscountItemViewModelA.Create(itemDto);
      return item;
    }

    public override void FillViewModel(G2NDiscountDto discountDto)
    {
      base.FillViewModel(discountDto);
      // An unset date (default DateTime) becomes today, so a new discount opens dated today; going
      // through the setter also updates the summary and the picker.
      this.Date = discountDto.Date == default(DateTime) ? DateTime.Today : discountDto.Date;

      this.GetItems(discountDto);

      // Without distributor institutions the picker stays empty; when there are several, only the
      // first is used.
      if (discountDto.DistributorInstitutions == null)
        return;

      if (discountDto.DistributorInstitutions.Any())
      {
        var dist = discountDto.DistributorInstitutions.First();
        if (dist.DistributorId.HasValue)
        {
          // FirstOrDefault leaves Distributor null when the stored id is not in the picker's list;
          // the institutions are then fetched for RozhodneDatum and the first one is selected.
          CustomerByDistributor.Distributor = CustomerByDistributor.Distributors.FirstOrDefault(d => d.Id == dist.DistributorId);
          var instsList = Service.GetDistributorInstitutionsList(discountDto.RozhodneDatum, dist.DistributorId.Value, dist.DistributorInstitutionCode, null, null);
          if (instsList.Any())
            CustomerByDistributor.Selected = instsList.First();
        }
      }
    }

    protected override ItemsChangeObservableCollection<DiscountItemViewModelBase> Sort(ItemsChangeObservableCollection<DiscountItemViewModelBase> items)
    {
      var result = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
      // Items with a positive Amount come first, because descending order on a bool puts true
      // before false, and each group is ordered by product name; for example A(0), B(5), C(2)
      // becomes B, C, A.
      foreach (var item in items.OrderByDescending(i => i.Amount > 0).ThenBy(i => i.ProductName))
        result.Add(item);
      return result;
    }

    public override bool IsEditable
    {
      get
      {
        return base.IsEditable;
      }
      set
      {
        base.IsEditable = value;
        // Keeps the picker's editability in step with the discount.
        CustomerByDistributor.IsEditable = value;
      }
    }

    public override DateTime Date
    {
      get
      {
        return base.Date;
      }
      set
      {
        // An unchanged date returns early, so nothing is propagated or revalidated.
        if (base.Date == value)
          return;
        base.Date = value;
        Summary.RozhodneDatum = value;
        CustomerByDistributor.Date = value;
        this.RunCriticalPathValidation();
      }
    }

    public override ObservableCollection<G2NDiscountDistribInstDto> DistributorInstitutions
    {
      get
      {
        // Built fresh on each read from the picker's current selection, so it holds zero or one
        // entry and never the DTO's original list.
        ObservableCollection<G2NDiscountDistribInstDto> result = new ObservableCollection<G2NDiscountDistribInstDto>();
        if (CustomerByDistributor.Selected != null)
          result.Add(new G2NDiscountDistribInstDto() { DistributorId = CustomerByDistributor.Selected.DistributorId, DistributorInstitutionCode = CustomerByDistributor.Selected.Code });
        return result;
      }
    }

    public override List<DiscountItemViewModelBase> ChangedItems
    {
      get
      {
        if (Items == null)
          return new List<DiscountItemViewModelBase>();
        // Only items with a positive Amount count as changed; zero or negative amounts are left
        // out.
        return Items.Where(x => x.Amount > 0).ToList();
      }
    }

    public override ItemsChangeObservableCollection<DiscountItemViewModelBase> Items
    {
      get
      {
        // While editable, or before items are set, the backing list itself is returned. Otherwise
        // a new collection keeps only items with a positive Amount or LoweredPrice.
        if (this.IsEditable || _items == null)
          return _items;
        var result = new ItemsChangeObservableCollection<DiscountItemViewModelBase>();
        foreach (var item in _items.Where(x => (x.Amount > 0) || x.LoweredPrice > 0m))
          result.Add(item);
        return result;
      }
      set
      {
        // Assigning the same reference is ignored, which also keeps ItemChanged from being
        // subscribed twice to one list.
        if (_items == value)
          return;
        _items = value;
        _items.ItemChanged += Items_ItemChanged;
        RaisePropertyChanged("Items");
        Summary.Recalculate(_items);
      }
    }

    void Items_ItemChanged(object sender, PropertyChangedEventArgs e)
    {
      // Totals are recomputed over the whole backing list, not the filtered Items view.
      Summary.Recalculate(_items);
    }

    public override void GetTemplatesAsync()
    {
      // Templates load only once a date and an institution are chosen; otherwise the list is set
      // to null.
      if (Date > DateTime.MinValue && CustomerByDistributor.Selected != null)
        base.GetTemplatesAsync();
      else
        Templates = null;
    }

    public SummaryViewModelA Summary { get; protected set; }

    public override void UninitializeData()
    {
      if (_items != null)
      {
        _items.ItemChanged -= Items_ItemChanged;
        _items.Clear();
      }
      CustomerByDistributor.PropertyChanged -= CustomerByDistributor_PropertyChanged;
      base.UninitializeData();
    }

    /// <summary>
    /// Hides the base factory so that callers get this type, already filled from the DTO.
    /// </summary>
    public new static DiscountViewModelA Create(G2NDiscountDto obj)
    {
      var model = new DiscountViewModelA();
      model.FillViewModel(obj);
      return model;
    }

    public override G2NTemplateDto SelectedTemplate
    {
      get
      {
        return base.SelectedTemplate;
      }
      set
      {
        base.SelectedTemplate = value;
        // Choosing a template starts loading its items at once.
        GetTemplateItemsAsync();
      }
    }

    protected override IEnumerable<string> ValidatedColums
    {
      get
      {
        // Adds Items, Date and Name to the base columns; Union drops any duplicates.
        return base.ValidatedColums.Union(new string[] { "Items", "Date", "Name" }).ToArray();
      }
    }

    public override string this[string columnName]
    {
      get
      {
        switch (columnName)
        {
          // An empty Name returns the localized message; a filled Name breaks out to the base
          // check.
          case "Name":
            if (!string.IsNullOrEmpty(this.Name))
              break;
            return Strings.g2n_Validation_Name;
          case "Date":
            // Compares by day only, so any time today passes and tomorrow returns the fixed
            // message.
            if (this.Date.Date <= DateTime.Today)
              return string.Empty;
            return "Datum nesmí být v budoucnosti";
        }
        return base[columnName];
      }
    }

    private void CustomerByDistributor_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "Selected":
          // A new selection reruns the check, which also reloads Templates; the returned text is
          // not used here.
          ValidateCriticalPath();
          break;
        case "Date":
          // Writes base.Date so this class's setter, which would push the date back into the
          // picker, is bypassed.
          base.Date = CustomerByDistributor.Date;
          this.RunCriticalPathValidation();
          break;
      }
    }

    /// <summary>
    /// Runs only when an institution is selected. It refreshes Templates, keeping the current
    /// selected template even if the new list lacks it. It then checks that the institution exists
    /// for this distributor on Date, and returns null when nothing failed or the formatted message
    /// otherwise.
    /// </summary>
    protected override string ValidateCriticalPath()
    {
      StringBuilder result = new StringBuilder();
      if (this.CustomerByDistributor.Selected != null)
      {
        var templates = this.GetTemplates();
        if (_selectedTemplate != null && !templates.Any(t => t.Id == _selectedTemplate.Id))
          templates.Add(_selectedTemplate);
        this.Templates = templates;

        var inst = Locator.Get<IMaintainDistributorService>("MaintainDistributorService")
          .GetInstitutionForCode(CustomerByDistributor.Distributor.Id, CustomerByDistributor.Selected.Code, Date);
        if (inst == null)
          result.AppendFormat(Strings.errG2NInstitutionNotFound, CustomerByDistributor.Distributor.Name, CustomerByDistributor.Selected.Code).AppendLine();
      }
      return result.Length <= 0 ? null : result.ToString();
    }
  }
}
