/*
 * A user control that lets the user pick a person or an institution, either by typing into a combo
 * box or by opening a browse dialog. Typing only records the text. A background thread started at
 * construction polls that text, and once it has settled and has at least three non-blank
 * characters it runs a full search off the UI thread and marshals the results back into the combo.
 * The browse buttons request an external dialog and match its completion by token. Both paths set
 * SelectedItem and raise ItemSelected, and _comboChanging keeps text written by code from being
 * treated as user input.
 */
using dalnetix.Client.Win.SharedResources;
using TelsaVio.Client.Win.Base.Services;
using static TelsaVio.Client.Win.Base.Services.GuiRequestor;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using welvolor.Common.Utils;
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using Infragistics.Win;
using UltraWinToolTip = Infragistics.Win.UltraWinToolTip;
using Misc = Infragistics.Win.Misc;
using UltraWinEditors = Infragistics.Win.UltraWinEditors;
using System.Linq;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class PersInstQuickSelectorCTRL : AppBaseUserControl
    {
        /// <summary>
        /// Chooses which business search Search runs, and is passed as a string to the browse
        /// dialog.
        /// </summary>
        public enum QuickSelectorType
        {
            Person,
            Institution
        }

        /// <summary>
        /// True while code, not the user, is writing the combo; Search returns early while it is
        /// set.
        /// </summary>
        private bool _comboChanging;
        private BaseVO _selectedItem;

        /// <summary>
        /// Holds the token of the latest browse request, so completions for other requests are
        /// ignored.
        /// </summary>
        private readonly DialogListener _browseItemsDL = new DialogListener();

        private Thread _delayThread;
        /// <summary>
        /// Set from the Disposed handler and read by the polling thread; volatile so the loop sees
        /// the change without taking the lock.
        /// </summary>
        private volatile bool _stopped;

        private const int CHANGED_DELAY = 1000;
        /// <summary>
        /// Text state shared between the TextChanged handler and the polling thread under _lockObj:
        /// _lastSearched stops the same text being searched twice, and _previousText holds the text
        /// seen at the last tick.
        /// </summary>
        private string _lastSearched;
        private string _currentText;
        private string _previousText;
        private readonly object _lockObj = new object();

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// Raises ItemSelected on the caller's thread; nothing happens when no handler is attached.
        /// </summary>
        private void OnItemSelected(object sender, ItemSelectedEventArgs e)
        {
            if(ItemSelected != null)
                ItemSelected.Invoke(sender, e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BaseVO SelectedItem
        {
            get => _selectedItem;
            // Writing all four text fields with the same value leaves the polling thread no
            // pending change and nothing new to search, so setting the item in code never triggers
            // a search. A null item clears the text.
            set
            {
                _selectedItem = value;
                _comboChanging = true;
                cmbPicker.Text = _lastSearched = _currentText = _previousText = (_selectedItem != null ? _selectedItem.DisplayName : string.Empty);
                _comboChanging = false;
            }
        }

        /// <summary>
        /// Hidden keeps the designer from writing these properties into InitializeComponent, so
        /// callers set them at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public QuickSelectorType SelectorType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool FilterOnlyInTG { get; set; }

        /// <summary>
        /// Used only for institution searches, where it is passed as the inverse of onlyActive.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SearchAlsoInactive { get; set; }

        /// <summary>
        /// Each button's visibility is forwarded straight to the button.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PersonButtonVisible
        {
            get => btnSelectPerson.Visible;
            set => btnSelectPerson.Visible = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool InstitutionButtonVisible
        {
            get => btnSelectInstitution.Visible;
            set => btnSelectInstitution.Visible = value;

        }

        public PersInstQuickSelectorCTRL()
        {
            FilterOnlyInTG = false;

            // InitializeComponent must run first, because InitializeComponents configures the
            // buttons and tooltip manager it creates.
            InitializeComponent();
            InitializeComponents();
        }

        private void InitializeComponents()
        {
            // In the designer, no resources are loaded and no polling thread is started.
            if (IsDesignMode)
                return;

            WinFormStyleHelper.Instance.LoadResources(this);
            btnSelectInstitution.Appearance.Image = ImageListFRM.Instance.ilstGetImageFromName("Institution_add.png");
            btnSelectPerson.Appearance.Image = ImageListFRM.Instance.ilstLargeGetImageFromName("NewPerson");

            this.ttManager.SetUltraToolTip(this.btnSelectInstitution, new UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnBrowseInstitutions", "Browse Institutions"), ToolTipImage.Default, "", DefaultableBoolean.True));
            this.ttManager.SetUltraToolTip(this.btnSelectPerson, new UltraWinToolTip.UltraToolTipInfo(LocalizeKey("btnBrowsePersons", "Browse Persons"), ToolTipImage.Default, "", DefaultableBoolean.True));

            // The completion handler is stored here but subscribed only per request, in
            // BrowseItems.
            _browseItemsDL.EventExtHandler = new DialogCompletedEventHandler(browseItems_DialogCompletedExt);

            // Disposal only raises the stop flag, and the thread checks it after its current
            // sleep, so it can run up to one more tick.
            Disposed += (s, e) => _stopped = true;
            lock (_lockObj)
            {
                // A background thread, so it does not keep the process alive on exit.
                _delayThread = new Thread(SleepingThread){IsBackground = true};
                _delayThread.Start(this);
            }
        }

        /// <summary>
        /// Polls once per CHANGED_DELAY (1000 ms) and searches only after the text has stayed
        /// unchanged for a full tick. Example: typing "abc" and then stopping means the first tick
        /// copies the text into _previousText and the next tick searches. Each keystroke restarts
        /// that wait. The loop exits once the control is disposed.
        /// </summary>
        private void SleepingThread(object runningObject)
        {
            while (!_stopped)
            {
                Thread.Sleep(CHANGED_DELAY);
                lock (_lockObj)
                {
                    // A change since the last tick restarts the wait instead of searching.
                    if (_previousText != _currentText)
                    {
                        _previousText = _currentText;
                        continue;
                    }
                    // Skips text that was already searched and text with fewer than three
                    // non-blank characters; for example "ab " trims to two characters and is
                    // ignored.
                    if (_lastSearched == _currentText || _currentText == null || _currentText.Trim().Length < 3)
                        continue;
                    _lastSearched = _currentText;
                }

                try
                {
                    Search(_currentText);
                }
                catch (Exception ex)
                {
                    // Once the control is gone, an error ends the thread silently instead of being
                    // shown.
                    if (_stopped || IsDisposed)
                        return;
                    try
                    {
                        // The error is shown on the UI thread. BeginInvoke throws
                        // InvalidOperationException when the window handle no longer exists, and
                        // that also ends the thread.
                        BeginInvoke((Action)(() => AppSession.showErrorMessage(ex)));
                    }
                    catch (InvalidOperationException)
                    {
                        return;
                    }
                }
            }
        }

        private void cmbPicker_TextChanged(object sender, EventArgs e)
        {
            lock (_lockObj)
            {
                _currentText = cmbPicker.Text;
            }
        }

        /// <summary>
        /// Runs on the polling thread. It checks the combo state synchronously on the UI thread,
        /// runs the query on the polling thread, then hands the results back asynchronously.
        /// </summary>
        private void Search(string text)
        {
            bool done = Invoke(new Func<bool>(() =>
            {
                if (_comboChanging)
                    return true;

                // When the combo has a selected entry with a value, that value becomes the
                // selection and no search is run.
                if (cmbPicker.SelectedItem != null && cmbPicker.SelectedItem.DataValue != null)
                {
                    _selectedItem = cmbPicker.SelectedItem.DataValue as BaseVO;
                    return true;
                }

                // Empty text clears the selection through the setter, which also resets the shared
                // text fields.
                if (cmbPicker.Text.Length == 0)
                {
                    SelectedItem = null;
                    return true;
                }
                return false;
            }));
            if (done)
                return;

            // The queries below run on the background thread, so typing stays responsive while
            // they execute.
            bool filterByTg = AppSession.Instance.FilterByTag;
            ValueListItem[] items;
            switch (SelectorType)
            {
                case QuickSelectorType.Person:
                    // Each person is shown as sort name, workplace institution name and workplace
                    // address, with the value object as the item's data.
                    items = PersonBO.FullSearch(text, showPrimaryWorkplace:true, showactivedWorkplace:true, resultCount:0, owner:AppSession.Instance.DataOwnerUser.Values, tgOnly:false, filterByTag:filterByTg)
                                    .Select(p => new {p, label = $"{p.Values.SortName}, {p.Workplace.Values.Institution.CompanyName}, {p.Workplace.Values.Address.PrintName}"})
                                    .Select((a) => new ValueListItem(a.p.Values, a.label))
                                    .ToArray();
                    break;
                case QuickSelectorType.Institution:
                    items = InstitutionBO.FullSearch(text, resultCount:0, owner:AppSession.Instance.DataOwnerUser.Values, tgOnly:false, onlyActive:!SearchAlsoInactive, filterByTag:filterByTg)
                                         .Select(i => new {i, label = $"{i.CompanyName}, {i.Address.PrintName}"})
                                         .Select((a) => new ValueListItem(a.i, a.label))
                                         .ToArray();
                    break;

                default:
                    // An unknown type throws here, and the polling thread catches it and reports
                    // it through showErrorMessage.
                    throw new ArgumentOutOfRangeException(nameof(SelectorType), SelectorType, "Unknown selection");
            }

            // Sets _comboChanging, the same guard Search checks, while the list is replaced, then
            // opens the drop-down to show the matches.
            Action action = delegate
            {
                _comboChanging = true;
                cmbPicker.Enabled = false;
                cmbPicker.BeginUpdate();
                cmbPicker.Items.Clear();
                cmbPicker.Items.AddRange(items);
                cmbPicker.EndUpdate();
                cmbPicker.Enabled = true;
                cmbPicker.DropDown();
                _comboChanging = false;
            };

            BeginInvoke(action);
        }

        /// <summary>
        /// Enter confirms the current selection by raising ItemSelected, even when that selection
        /// is null.
        /// </summary>
        private void cmbPicker_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == 13) //return key
            {
                OnItemSelected(this, new ItemSelectedEventArgs(SelectedItem));
            }
        }

        /// <summary>
        /// Both buttons open the same dialog; what it browses comes from SelectorType, not from the
        /// button that was clicked.
        /// </summary>
        private void btnSelectPerson_Click(object sender, EventArgs e)
        {
            BrowseItems();
        }

        private void btnSelectInstitution_Click(object sender, EventArgs e)
        {
            BrowseItems();
        }

        private void BrowseItems()
        {
            try
            {
                // Each request gets a fresh token, and the handler is subscribed just before the
                // dialog is demanded and removed in the completion handler.
                _browseItemsDL.NewToken();
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler += _browseItemsDL.EventExtHandler;
                GuiRequestor.Instance.DemandFormDisplay(GuiRequestor.FormTypes.PersonAndAddress
                                                       ,true
                                                       ,_browseItemsDL.Token
                                                       ,SelectorType.ToString()
                                                       ,GuiRequestor.DialogCompletedNotifyType.DialogCompletedExt);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        private void browseItems_DialogCompletedExt(object sender, DialogCompletedEventArgs e)
        {
            try
            {
                // Completions with another token belong to other requests and leave the
                // subscription in place.
                if (!e.Token.Equals(_browseItemsDL.Token))
                    return;
                _browseItemsDL.Parameters = e.Parameters;
                _browseItemsDL.DialogResult = e.DialogResult;
                if (e.DialogResult.Equals(System.Windows.Forms.DialogResult.OK) && e.Parameters.Length > 0)
                {
                    // The first parameter is cast to an ArrayList whose first element is the
                    // chosen item. A business object is loaded before its value object is taken;
                    // any other element is cast to BaseVO, which gives null when it is not one.
                    var arrayList = (ArrayList)e.Parameters[0];
                    if (arrayList.Count > 0)
                    {
                        if (arrayList[0] is IBusinessObject)
                        {
                            if (arrayList[0] is InstitutionBO)
                            {
                                ((InstitutionBO)arrayList[0]).ensureLoaded();
                                SelectedItem = ((InstitutionBO)arrayList[0]).Values;
                            }
                            else if (arrayList[0] is PersonBO)
                            {
                                ((PersonBO)arrayList[0]).ensureLoaded(false, false, false);
                                SelectedItem = ((PersonBO)arrayList[0]).Values;
                            }
                        }
                        else
                        {
                            SelectedItem = arrayList[0] as BaseVO;
                        }
                        // Raised once per accepted dialog result, after the SelectedItem setter
                        // has updated the combo text.
                        OnItemSelected(this, new ItemSelectedEventArgs(SelectedItem));
                    }
                }
                // Reached for matching completions whatever the dialog result, so a cancelled
                // request also removes its subscription.
                GuiRequestor.Instance.OnDialogCompletedExtMessageHandler -= _browseItemsDL.EventExtHandler;
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// An empty selection keeps the previous item, but the event is still raised with it.
        /// </summary>
        private void cmbPicker_SelectionChanged(object sender, EventArgs e)
        {
            if (cmbPicker.SelectedItem != null)
            {
                _selectedItem = cmbPicker.SelectedItem.DataValue as BaseVO;
            }
            OnItemSelected(sender, new ItemSelectedEventArgs(_selectedItem));
        }

        /// <summary>
        /// Clears the selection, the text and the list of earlier matches.
        /// </summary>
        public void Reset()
        {
            SelectedItem = null;
            cmbPicker.Text = "";
            cmbPicker.Items.Clear();
        }

        /// <summary>
        /// Carries the chosen item, which is null when nothing is selected.
        /// </summary>
        public class ItemSelectedEventArgs : EventArgs
        {
            public BaseVO SelectedItem { get; private set; }

            public ItemSelectedEventArgs(BaseVO item)
            {
                SelectedItem = item;
            }
        }
    }
}
