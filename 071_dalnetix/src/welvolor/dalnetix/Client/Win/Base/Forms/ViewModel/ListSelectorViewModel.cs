/*
 * Backs a list picker dialog. DisplayDialog stores the items, subscribes a token-filtered
 * completion handler to GuiRequestor and asks it to show the ListSelector form with this view
 * model as a parameter. The form binds to Items, a filtered copy driven by FilterText, while the
 * commands change Selected flags on the full list. On OK the handler sets Accepted and
 * ReturnObject, either the single SelectedItem's value or the list of selected values, and then
 * unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using dalnetix.Client.Presentation.Shared;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.Base.Forms.ViewModel
{
  public class ListSelectorViewModel : BaseViewModel
  {
    readonly DialogListener _browseDL = new DialogListener();

    #region Properties

    string _FilterText = "";
    /// <summary>
    /// Filter text entered by the user to limit the items shown in the window.
    /// </summary>
    public string FilterText
    {
      get { return _FilterText; }
      set {
        _FilterText = value;
        RaisePropertyChanged("FilterText");
        // Items builds a new filtered list on every get, so raising its change makes bound views
        // refilter.
        RaisePropertyChanged("Items"); // will update filtered list
      }
    }

    string _Counter = "";
    public string Counter
    {
      get { return _Counter; }
      set { 
        _Counter = value;
        RaisePropertyChanged("Counter");
      }
    }

    bool _sortedAscending = false;
    public bool SortedAscending
    {
      get { return _sortedAscending; }
      set { _sortedAscending = value; RaisePropertyChanged("SortedAscending"); }
    }

    bool _sortAscending = false;
    bool _allSelected;

    public bool AllSelected
    {
      get { return _allSelected; }
      set { _allSelected = value; RaisePropertyChanged("AllSelected"); }
    }

    bool _singleSelect;

    public bool SingleSelect
    {
      get { return _singleSelect; }
      private set { _singleSelect = value; RaisePropertyChanged(nameof(SingleSelect)); RaisePropertyChanged(nameof(IsMultiSelect)); }
    }

    public bool IsMultiSelect => !SingleSelect;
    ListSelectorItem? _selectedItem;
    /// <summary>
    /// this will be used for a single select
    /// </summary>
    public ListSelectorItem? SelectedItem
    {
      get { return _selectedItem; }
      set { 
        if (value == null  // to be able to clear selection
          && !string.IsNullOrEmpty(FilterText) // only for active filter
          && _Items.Contains(_selectedItem)) // only if list still contains selected item
          return; // don't clear selection while a filter is active
        // A non-null value, or null with an empty filter, always replaces the selection.
        _selectedItem = value; RaisePropertyChanged("SelectedItem"); }
    }

    List<ListSelectorItem> _Items = new List<ListSelectorItem>();

    public bool Accepted { get; private set; }

    public void RefreshSelectionText()
    {
      RaisePropertyChanged("SelectionText");
    }
    public string SelectionText
    {
      get
      {
       // Counts the full list, not the filtered view: 3 selected of 10 shows "3/10" even while a
       // filter hides some items.
       if (Items is not null)
        return string.Format("{0}/{1}", _Items.Count(x => x.Selected),_Items.Count);
       return "?";
      }
    }

    /// <summary>
    /// List of items to be selected from.
    /// </summary>
    public List<ListSelectorItem> Items {
      get 
      {
        // Matching ignores case through ToLower, and an empty FilterText keeps every item. The
        // copy holds the same item objects, so Selected changes made through it stick.
        return _Items
          .Where(x=>x.DisplayName.ToLower().Contains(FilterText.ToLower()))
          .ToList(); //send filtered copy
      }
      set 
      { 
        // Compares references, so reassigning the same list instance raises no notification.
        if( _Items == value ) return;
        // The caller's list is kept by reference, not copied.
        _Items = value; 
        RaisePropertyChanged("Items");
        RaisePropertyChanged("SelectionText");
      } 
    }

    void Items_ItemChanged( object sender, System.ComponentModel.PropertyChangedEventArgs e )
    {
      RaisePropertyChanged("SelectionText");
    }

    public override void UninitializeData()
    {
      // Because _Items is the caller's list, clearing it also empties the list that was passed to
      // DisplayDialog.
      if (_Items != null)
        _Items.Clear();
      base.UninitializeData();
    }
    #endregion Properties

    public ListSelectorViewModel()
    {
      _browseDL.EventExtHandler += browse_DialogCompletedExt;
    }

    public void DisplayDialogSingle(List<ListSelectorItem> items, Form? owner=null)
    {
      SingleSelect = true;
      // Preselects the first item already flagged Selected, or none, before the shared display
      // path runs.
      SelectedItem = items.FirstOrDefault(x => x.Selected) ?? null;
      DisplayDialog(items,null, owner);
    }

    public void DisplayDialog(List<ListSelectorItem> items, Point point)
    {
      DisplayDialog(items, point, null);
    }

    public void DisplayDialog(List<ListSelectorItem> items, Point? point, Form? owner)
    {
      Items = items;
      // On an empty list All returns true, so AllSelected starts true.
      AllSelected = Items.All(x => x.Selected);
      Accepted = false;
      ReturnObject = null;
      // A fresh token per display means completions from earlier dialogs fail the token check in
      // the handler.
      _browseDL.NewToken();
      GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseDL.EventExtHandler;

      // Parameter order is token, this view model, then the optional point and the optional owner.
      var parameters = new List<Object>
      {
        _browseDL.Token,
        this
      };

      if (point.HasValue)
      {
        parameters.Add(point.Value);
      }

      if (owner != null)
        parameters.Add(owner);
      
      GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.ListSelector, parameters.ToArray());
    }

    void browse_DialogCompletedExt(object? sender, DialogCompletedEventArgs e)
    {
      try
      {
        if (e is null) return;
        if (e.Token is null) return;
        if (!e.Token.Equals(_browseDL.Token)) return;
        if (e.DialogResult.Equals(DialogResult.OK))
        {
          Accepted = true;
          // Multi mode collects values from the full list, including selected items hidden by the
          // current filter.
          ReturnObject = SingleSelect ? SelectedItem?.Value
            : _Items.Where(x => x.Selected).Select(x => x.Value).ToList();
        }
        // Runs for any result with the matching token, including cancel, in which case Accepted
        // stays false.
        GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseDL.EventExtHandler;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    #region Commands

    internal void SelectAll()
    {
      // Toggles rather than forcing true. With 2 of 5 selected, AllSelected starts false, so the
      // first call selects all 5 and a second call clears them.
      AllSelected = !AllSelected;
      foreach (var item in _Items)
      {
        item.Selected = AllSelected;
      }
      RaisePropertyChanged("Items");
      RaisePropertyChanged("SelectionText");
    }

    internal void ClearAll()
    {
      foreach (var item in _Items)
      {
        item.Selected = false;
      }
      RaisePropertyChanged("Items");
      RaisePropertyChanged("SelectionText");
    }
    #endregion Commands
  }
}
