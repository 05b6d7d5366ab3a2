/*
 * Builds a filter row on an Infragistics toolbar, with a label, a combo of saved filters and save
 * and delete buttons, and keeps CurrentFilter in step with the combo selection. Filters of one
 * FilterType are loaded from ExtraDataBO records by the storage key of the matching filter class:
 * general filters first, then, outside general edit mode, those of the data owner user. Each
 * record's XML is parsed back into a filter object. Choosing a combo entry sets CurrentFilter and
 * raises OnFilterChangedMessageHandler. Saving asks for a name and raises
 * OnSaveRequestMessageHandler so the host can fill CurrentFilter, then persists it and updates the
 * combo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using welvolor.dalnetix.Client.Win.Base.Services;
using dalnetix.Client.Win.SharedResources;
using dalnetix.Client.Win.SharedStrings.Resources;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.SearchObjects;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using Seltevan.Common.Utils;


namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// A component that renders a user filter toolbar consisting of a combo,
    /// buttons and input dialog.
    /// </summary>
    public class UserFilterToolbar
    {
        /// <summary>
        /// Filter request types.
        /// </summary>
        public enum FilterType
        {
            /// <summary>
            /// Filter for person search.
            /// </summary>
            UserFilterPerson,

            /// <summary>
            /// Filter for institution search.
            /// </summary>
            UserFilterInstitution,

            /// <summary>
            /// Filter for sales data.
            /// </summary>
            UserFilterSalesData,

            /// <summary>
            /// Filter for contract.
            /// </summary>
            UserFilterContract,

            /// <summary>
            /// Filter for pricing planner.
            /// </summary>
            UserFilterPlanner,

            /// <summary>
            /// Filter for transfer orders
            /// </summary>
            UserFilterTransferOrders,

            /// <summary>
            /// Filter for gross to net discounts
            /// </summary>
            UserFilterGrossToNet,

            /// <summary>
            /// Filter for issues
            /// </summary>
            UserFilterIssues

        }

        /// <summary>
        /// Event passed in OnSaveRequestMessageHandler
        /// </summary>
        public class SaveRequestEventArgs : EventArgs
        {
            /// <summary>
            /// NewName is the name typed in the save dialog; the save button always passes false
            /// for IsDefault.
            /// </summary>
            public readonly string NewName;
            public readonly bool IsDefault;

            public SaveRequestEventArgs(string name, bool isDefault)
            {
                NewName = name;
                IsDefault = isDefault;
            }
        }

        /// <summary>
        /// Occurs when a save request is made (by specifying save name).
        /// </summary>
        public event EventHandler<SaveRequestEventArgs> OnSaveRequestMessageHandler;

        /// <summary>
        /// Occurs when the selection is changed (or the filter content changes).
        /// </summary>
        public event EventHandler OnFilterChangedMessageHandler;

        /// <summary>
        /// Custom delete toolbar button.
        /// </summary>
        private readonly ButtonTool _deleteTool;

        /// <summary>
        /// Custom filter toolbar combo.
        /// </summary>
        private readonly ComboBoxTool _filterCombo;

        /// <summary>
        /// Holds the list of user values for easier lookup.
        /// </summary>
        private ValueList _userFilterList;

        /// <summary>
        /// Member holding the filter type for the filters displayed.
        /// </summary>
        private readonly FilterType _filterType;

        /// <summary>
        /// When true, only general filters are listed, general filters may be overwritten and
        /// deleted, and every saved filter is marked general. Only setGeneralEditMode sets it.
        /// </summary>
        private bool _generalEditMode;

        /// <summary>
        /// Builds a default <see cref="UserFilterToolbar"/>.
        /// </summary>
        /// <param name="tbFilter">The toolbar to which the component belongs.</param>
        /// <param name="type">Filter request type (defines stored filter type read).</param>
        public UserFilterToolbar(UltraToolbar tbFilter, FilterType type)
        {
            // _filterType must be set before loadFilters, which reads it to choose the storage key
            // and parser. _generalEditMode is still false here, so the first list also holds the
            // user's own filters.
            _filterType = type;
            _userFilterList = loadFilters();

            CommonGuiServices.addLabelItem(tbFilter, "UFT_Filter_Label", SharedStringsHelper.Text("filter", "Filter:"));
            _filterCombo = CommonGuiServices.addMenuComboBox(tbFilter, "UFT_FilterCombo", _userFilterList, 100);
            var SaveTool = addMenuItem(tbFilter, "UFT_FilterSave", SharedStringsHelper.Text("saveNewFilter", "Save new Filter"), ImageListFRM.Instance.ilstGetImageFromName("Save.png"));
            _deleteTool = addMenuItem(tbFilter, "UFT_FilterDelete", SharedStringsHelper.Text("deleteFilter", "Delete Filter"), ImageListFRM.Instance.ilstGetImageFromName("Delete.png"));
            // Delete stays disabled until ComboValueChanged selects a filter the user may delete.
            _deleteTool.SharedProps.Enabled = false;

            SaveTool.ToolClick += SaveToolClick;
            _deleteTool.ToolClick += DeleteToolClick;
            _filterCombo.ToolValueChanged += ComboValueChanged;
        }

        public void SetSelectedDefault()
        {
            // Index 0 is the "(none)" entry that loadFilters always adds first, so this selects no
            // filter. Nothing happens while the combo has no value list.
            if(_filterCombo?.ValueList!=null)
            {
                _filterCombo.SelectedIndex = 0;
            }
        }

        public BaseUserFilter CurrentFilter
        {
            get;
            set;
        }

        /// <summary>
        /// Create IValueList of filters stored for the current user.
        /// </summary>
        /// <returns></returns>
        private ValueList loadFilters()
        {
            ValueList lstFilter = new ValueList();

            // This first item has a null data value, which ComboValueChanged and findFilter treat
            // as no filter.
            lstFilter.ValueListItems.Add(null, SharedStringsHelper.Text("FilterNoneSelected", "(none)"));
            foreach (BaseUserFilter f in LoadFilters(_filterType, _generalEditMode))
            {
                // General filters are drawn in bold green to set them apart from the user's own.
                // Both kinds carry the filter object as data value and its Name as display text.
                if (f.IsGeneral)
                {
                    lstFilter.ValueListItems.Add(f, f.Name);
                    lstFilter.ValueListItems[lstFilter.ValueListItems.Count - 1].Appearance.ForeColor = System.Drawing.Color.Green;
                    lstFilter.ValueListItems[lstFilter.ValueListItems.Count - 1].Appearance.FontData.Bold = DefaultableBoolean.True;
                }
                else
                {
                    lstFilter.ValueListItems.Add(f, f.Name);
                }
            }
            return lstFilter;
        }

        /// <summary>
        /// Loads saved filters from data store for the current user and the specified type
        /// </summary>
        /// <param name="filterType">Filter type</param>
        /// <param name="generalEditMode"></param>
        /// <returns>List of filters</returns>
        public static List<BaseUserFilter> LoadFilters(FilterType filterType, bool generalEditMode)
        {
            ArrayList extraDatas = new ArrayList();
            String extraDataKey;
            List<BaseUserFilter> filters = new List<BaseUserFilter>();

            // Person and institution share SearchUserFilter's key. Types with no case here reach
            // default, and because their filter also stays null below, they yield an empty list.
            switch (filterType)
            {
                case FilterType.UserFilterPerson:
                    extraDataKey = new SearchUserFilter().getKey();
                    break;
                case FilterType.UserFilterInstitution:
                    extraDataKey = new SearchUserFilter().getKey();
                    break;
                case FilterType.UserFilterSalesData:
                    extraDataKey = new SalesDataUserFilter().getKey();
                    break;
                case FilterType.UserFilterContract:
                    extraDataKey = new ContractUserFilter().getKey();
                    break;
                case FilterType.UserFilterTransferOrders:
                    extraDataKey = new TransferOrdersUserFilter().getKey();
                    break;
                case FilterType.UserFilterGrossToNet:
                    extraDataKey = new G2NUserFilter().getKey();
                    break;
                default:
                    extraDataKey = string.Empty;
                    break;
            }

            //Загружаем все фильтры по коллекции
            extraDatas = ExtraDataBO.findAllByOwnerAndKey(SearchFilterTypeBO.getGeneralFilterId(), extraDataKey);

            // General filters are read first, so they appear above the user's own in the combo,
            // and findFilter returns the general one when a personal filter has the same name. In
            // general edit mode the data owner user's filters are not loaded.
            if (!generalEditMode)
                extraDatas.AddRange(ExtraDataBO.findAllByOwnerAndKey(AppSession.Instance.DataOwnerUser.Values.Id, extraDataKey));

            //Парсим все фильтры по коллекции
            foreach (ExtraDataVO extraData in extraDatas)
            {
                // A record that fails to parse is shown as an error and skipped; the remaining
                // records still load.
                try
                {
                    BaseUserFilter filter;
                    switch (filterType)
                    {
                        case FilterType.UserFilterPerson:
                            filter = SearchUserFilter.CreateSearchUserFilter(extraData.Data);
                            break;
                        case FilterType.UserFilterInstitution:
                            filter = SearchUserFilter.CreateSearchUserFilter(extraData.Data);
                            break;
                        case FilterType.UserFilterSalesData:
                            filter = SalesDataUserFilter.CreateSalesDataUserFilter(extraData.Data);
                            break;
                        case FilterType.UserFilterContract:
                            filter = ContractUserFilter.CreateContractUserFilter(extraData.Data);
                            break;
                        case FilterType.UserFilterTransferOrders:
                            filter = TransferOrdersUserFilter.CreateTransferOrdersFilter(extraData.Data);
                            break;
                        case FilterType.UserFilterGrossToNet:
                            filter = G2NUserFilter.CreateFilter(extraData.Data);
                            break;
                        default:
                            filter = null;
                            break;
                    }

                    // Person and institution records share one key, so the type of the parsed
                    // search object decides where a SearchUserFilter belongs. For example, an
                    // institution search found while loading person filters is skipped.
                    if (filterType == FilterType.UserFilterPerson && !(((SearchUserFilter)filter).BaseUserSearch is PersonSearchVO))
                        continue;
                    if (filterType == FilterType.UserFilterInstitution && !(((SearchUserFilter)filter).BaseUserSearch is InstitutionSearchVO))
                        continue;

                    if (filter != null) filters.Add(filter);
                }
                catch (Exception ex)
                {
                    AppSession.showErrorMessage(ex);
                }
            }
            return filters;
        }

        /// <summary>
        /// Matches by Name only and returns the first hit, skipping the "(none)" item whose data
        /// value is null. Returns null when no listed filter has that name.
        /// </summary>
        private BaseUserFilter findFilter(string name)
        {
            return
                _userFilterList.ValueListItems.Cast<ValueListItem>().Where(item => item.DataValue != null && ((BaseUserFilter)item.DataValue).Name == name).Select(item => (BaseUserFilter)item.DataValue).FirstOrDefault();
        }

        private void ComboValueChanged(object sender, ToolEventArgs e)
        {
            BaseUserFilter newFilter = null;
            // The selected item can be null, in which case the data is null and delete is
            // disabled, the same as for "(none)".
            var dv = ((ValueListItem)((ComboBoxTool)e.Tool).SelectedItem)?.DataValue;
            if (dv != null)
            {
                newFilter = (BaseUserFilter)dv;
                // Outside general edit mode a general filter cannot be deleted; in that mode any
                // listed filter can.
                _deleteTool.SharedProps.Enabled = _generalEditMode || !newFilter.IsGeneral;
            }
            else
            {
                _deleteTool.SharedProps.Enabled = false;
            }
            
            CurrentFilter = newFilter;
            // Subscribers read CurrentFilter, so it is assigned before the event; for "(none)"
            // they see null.
            OnFilterChangedMessageHandler?.Invoke(this, EventArgs.Empty);
        }

        private void SaveToolClick(object sender, ToolClickEventArgs e)
        {
            // The name dialog opens 50 pixels left of the save button and 10 pixels below it. Any
            // result other than true cancels the save.
            UserFilterName dlg = new UserFilterName { Left = e.Tool.Bounds.Left - 50, Top = e.Tool.Bounds.Bottom + 10 };

            if (dlg.ShowDialog() != true)
                return;

            string fltName = dlg.FilterName;
            BaseUserFilter currentFilter = findFilter(fltName);

            if (currentFilter != null)
            {
                // Outside general edit mode a general filter with the typed name is read-only, so
                // the save stops with a warning and never offers to overwrite.
                if (currentFilter.IsGeneral && !_generalEditMode)
                {
                    MessageDialog.Show(Strings.msg_readonly, fltName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // No is the default button (Button2), so confirming by Enter keeps the existing
                // filter.
                if (MessageDialog.Show(Strings.msg_Overwrite + " \"" + fltName + "\"?", fltName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                    return;
            }

            // Set only once the save goes ahead: null for a new name, so the handler leaves no
            // filter to reuse, or the matched filter for an existing name.
            CurrentFilter = currentFilter;

            // CurrentFilter is read again after this event, so whatever the handler leaves in it
            // is what gets saved.
            OnSaveRequestMessageHandler?.Invoke(this, new SaveRequestEventArgs(fltName, false));

            // In general edit mode the filter is stored as general, which makes
            // BaseUserFilter.save use the general filter owner rather than the data owner user.
            if(_generalEditMode)
            {
                CurrentFilter.IsGeneral = true;
            }
            
            // A failed save shows the error and returns before the combo is touched, so the list
            // keeps its previous items.
            try
            {
                CurrentFilter.save();
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
                return;
            }

            // currentFilter is the lookup result from before the event. A new name adds and
            // selects a new combo item; an existing name swaps the data value of the item whose
            // text matches.
            if (currentFilter == null)
            {
                _filterCombo.SelectedItem = _filterCombo.ValueList.ValueListItems.Add(CurrentFilter, CurrentFilter.Name);
            }
            else
            {
                // Items are matched by display text, which loadFilters and the add above both set
                // to the filter Name.
                foreach (ValueListItem item in _filterCombo.ValueList.ValueListItems)
                {
                    if (item.DisplayText == fltName)
                    {
                        item.DataValue = CurrentFilter;
                        _filterCombo.SelectedItem = item;
                        break;
                    }
                }
            }
        }

        private void DeleteToolClick(object sender, ToolClickEventArgs e)
        {
            if (CurrentFilter != null)
            {
                // Blocks deleting a general filter in user mode even though ComboValueChanged
                // already disables the button for one.
                if (CurrentFilter.IsGeneral && !_generalEditMode)
                {
                    MessageDialog.Show(Strings.msg_deleteGeneral);
                    return;
                }

                if (MessageDialog.Show(Strings.msg_delete + " \"" + CurrentFilter.Name + "\"?", CurrentFilter.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    // BaseUserFilter.delete does nothing for a general filter, so general filters
                    // go through deleteGeneral.
                    if (CurrentFilter.IsGeneral)
                        CurrentFilter.deleteGeneral();
                    else 
                        CurrentFilter.delete();

                    // The item is matched on both Name and IsGeneral, so deleting a personal
                    // filter never removes a general one of the same name, or the reverse. The
                    // selection then returns to "(none)" and CurrentFilter is cleared.
                    ValueListItem deletedItem = _filterCombo.ValueList.ValueListItems.Cast<ValueListItem>().FirstOrDefault(i => i.DataValue is BaseUserFilter f && f.Name == CurrentFilter.Name && f.IsGeneral == CurrentFilter.IsGeneral);
                    if (deletedItem != null)
                        _filterCombo.ValueList.ValueListItems.Remove(deletedItem);
                    _filterCombo.SelectedIndex = 0;
                    CurrentFilter = null;
                }
            }
        }

        private ButtonTool addMenuItem(UltraToolbar tbFilter, string pKey, string pCaption, object pImage)
        {
            // Buttons show their image only. The caption is looked up through LocalizationHelper
            // with the key, and the given caption is passed along.
            var result = new ButtonTool(pKey)
            {
                SharedProps =
                {
                    Caption = LocalizationHelper.Instance.getResString(this, pKey, pCaption),
                    DisplayStyle = ToolDisplayStyle.ImageOnly
                }
            };

            if (pImage != null)
                result.SharedProps.AppearancesSmall.Appearance.Image = pImage;

            // The tool is first added to the toolbars manager's collection and then placed on this
            // toolbar.
            tbFilter.ToolbarsManager.Tools.Add(result);
            tbFilter.Tools.Add(result);

            return result;
        }

        /// <summary>
        /// Sets the flag first, then rebuilds the list so it holds only general filters, and
        /// rebinds the combo to the new list.
        /// </summary>
        public void setGeneralEditMode()
        {
            _generalEditMode = true;
            _userFilterList = loadFilters();
            _filterCombo.ValueList = _userFilterList;
        }
    }
}
