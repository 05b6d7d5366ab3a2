/*
 * Presents a read-only text editor that opens a popup grid of checkable rows and shows the checked
 * items' display text joined by Separator. RefreshData wraps each DataSource item, plus any
 * selected value missing from it, in a DisplayItemVO row, checks the rows found in
 * SelectedValueMembers and binds them to the grid through bindingSource1. Clicking the editor
 * sizes and shows the popup; closing it reads the Checked flags back into a new
 * SelectedValueMembers list and SelectedString, raising SelectionChanged when the text differs.
 * Set DataSource (and DisplayMember) and call RefreshData before the editor is clicked, since the
 * click handler reads DataSource.Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.UltraWinGrid;
using CellEventArgs = Infragistics.Win.UltraWinGrid.CellEventArgs;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    public partial class MultiSelectComboCTRL : AppBaseUserControl
    {

        /// <summary>
        /// Flipped by each qualifying double-click and starts false, so the first double-click
        /// checks every row whatever the rows' current states.
        /// </summary>
        private bool _checkedAll; 
        /// <summary>
        /// Wrapper rows bound to the grid; the same list is cleared and refilled on each refresh,
        /// and the popup close handler reads its Checked flags.
        /// </summary>
        private readonly List<DisplayItemVO> _processedDataSource = new List<DisplayItemVO>();
        private bool _allowMultiSelect = true; 
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList DataSource { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayMember { get; set; } = "";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList SelectedValueMembers { get; set; } = new List<object>();
        /// <summary>
        /// Filled as a side effect of isChecked during RefreshData, and rebuilt from the checked
        /// rows when the popup closes.
        /// </summary>
        public string SelectedString { get; private set; } = "";

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MultiLine
        {
            get => teCombo.Multiline;
            set => teCombo.Multiline = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowMultiSelect
        {
            get => _allowMultiSelect;
            set
            {
                _allowMultiSelect = value;
                // Switching to single-select clears a selection of two or more values entirely; a
                // single selected value is kept.
                if (!_allowMultiSelect)
                {
                    if (SelectedValueMembers != null && SelectedValueMembers.Count > 1)
                    {
                        SelectedValueMembers.Clear();
                    }
                }
                RefreshData();
            }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Separator { get; set; } = ";";


        public delegate void MultiComboSelectionChangedEventHandler(object sender, EventArgs e);
        public event MultiComboSelectionChangedEventHandler SelectionChanged;
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        public MultiSelectComboCTRL()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Does nothing while DataSource is null, so setting properties before data arrives is
        /// harmless.
        /// </summary>
        public void RefreshData()
        {
            if (DataSource != null && DisplayMember != null)
            {
                _processedDataSource.Clear();

                // Must be emptied before the loop because isChecked appends each selected item's
                // text to it.
                SelectedString = "";
                DisplayItemVO di;
                foreach (var o in DataSource)
                {
                    di = new DisplayItemVO();
                    di.Checked = this.isChecked(o);
                    di.DM = getDisplayMember(o);
                    di.VM = o;
                    _processedDataSource.Add(di);
                }
                // Selected values absent from DataSource get extra rows, so they still appear
                // checked and survive the next popup close.
                if (SelectedValueMembers != null)
                {
                    foreach (var selectedValueMember in SelectedValueMembers)
                    {
                        if (!DataSource.Contains(selectedValueMember))
                        {
                            di = new DisplayItemVO();
                            di.Checked = this.isChecked(selectedValueMember);
                            di.DM = getDisplayMember(selectedValueMember);
                            di.VM = selectedValueMember;
                            _processedDataSource.Add(di);
                        }
                    }

                    if (SelectedString == string.Empty)
                        foreach (DisplayItemVO pd in _processedDataSource)
                        {
                            if (pd.Checked)
                            {
                                if (SelectedString.Length > 0)
                                {
                                    SelectedString += Separator;
                                }
                                SelectedString += getDisplayMember(pd.VM);
                            }
                        }


                    // The editor text is only rewritten when SelectedValueMembers is not null.
                    teCombo.Text = SelectedString;
                }

                bindingSource1.DataSource = _processedDataSource;
                grdOptions.DataSource = bindingSource1;
                bindingSource1.ResetBindings(false);

                toolTip1.SetToolTip(teCombo, SelectedString);

                // Replaces the designer's ExtendLastColumn, leaving column widths as teCombo_Click
                // sets them.
                grdOptions.DisplayLayout.AutoFitStyle = AutoFitStyle.None;
            }
        }

        /// <summary>
        /// Besides answering membership, appends the item's display text; with Separator ";" and
        /// items A then B selected, SelectedString becomes "A;B".
        /// </summary>
        private bool isChecked(object p)
        {
            if (SelectedValueMembers != null && SelectedValueMembers.Contains(p))
            {
                if (SelectedString.Length > 0)
                {
                    SelectedString += Separator;
                }
                SelectedString += getDisplayMember(p);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sizes the checkbox column to 20 px and the text column to fit the widest row text.
        /// Example: editor 350 px wide, widest text 100 px, 5 items: text column max(124, 326) =
        /// 326, grid 20+326+6 = 352 wide and 18*5+30 = 120 high; above 8 items the height is fixed
        /// at 160 and 22 px is added for the scrollbar.
        /// </summary>
        private void teCombo_Click(object sender, EventArgs e)
        {
            grdOptions.DisplayLayout.Bands[0].Columns[0].Width = 20;
            var col = grdOptions.DisplayLayout.Bands[0].Columns[1];
            Double maxWidth = 0;
            using (Graphics g = CreateGraphics())
            {
                foreach (UltraGridRow row in grdOptions.Rows)
                {
                    maxWidth = Math.Max(g.MeasureString(row.GetCellText(col), grdOptions.Font).Width, maxWidth);
                }
            }
            
            col.Width = (int)Math.Max(maxWidth + 24, teCombo.Size.Width -24);


            grdOptions.Size = new Size(20 + col.Width +(DataSource.Count>8 ? 22 : 6), DataSource.Count > 8 ? 160 : 18 * DataSource.Count + 30);

            popUpContainer.PreferredDropDownSize = grdOptions.Size;

            // Places the popup in screen coordinates directly below the editor.
            popUpContainer.Show(teCombo, new Point(teCombo.PointToScreen(teCombo.Location).X, teCombo.PointToScreen(teCombo.Location).Y + teCombo.Height));
        }

        /// <summary>
        /// Assigns a new list rather than clearing the old one, so a list the caller passed in is
        /// left unchanged.
        /// </summary>
        private void popUpContainer_Closed(object sender, EventArgs e)
        {
            string previousValue = SelectedString;
            SelectedString = "";

            SelectedValueMembers = new List<object>();
            foreach (DisplayItemVO di in _processedDataSource)
            {
                if (di.Checked)
                {
                    SelectedValueMembers.Add(di.VM);
                    if (SelectedString.Length > 0)
                    {
                        SelectedString += Separator;
                    }
                    SelectedString += getDisplayMember(di.VM);
                }
            }
            teCombo.Text = SelectedString;
            teCombo.Tag = SelectedString;
            // Tooltip reads checked/total:text, for example "2/5:A;B".
            string toolTip = $"{SelectedValueMembers.Count}/{_processedDataSource.Count}:{SelectedString}";
            toolTip1.SetToolTip(teCombo, toolTip);
            
            // Compares display text only, so swapping between items with identical text raises no
            // event.
            if (SelectedString != previousValue)
            {
                OnSelectionChanged(new EventArgs());
            }
        }

        /// <summary>
        /// Toggles every row's check state at once, only in multi-select mode and only for mouse
        /// double-clicks.
        /// </summary>
        private void grdOptions_DoubleClick(object sender, EventArgs e)
        {
            if (!(e is MouseEventArgs s && _allowMultiSelect))
            {
                return;
            }

            Infragistics.Win.UIElement el = grdOptions.DisplayLayout.UIElement.ElementFromPoint(new Point(s.X, s.Y));
            // Double-clicks on scrollbar arrows, track or thumb are ignored so fast scrolling does
            // not toggle all rows.
            if (el is Infragistics.Win.UltraWinScrollBar.ScrollArrowUIElement || el is Infragistics.Win.UltraWinScrollBar.ScrollTrackSubAreaUIElement || el is Infragistics.Win.UltraWinScrollBar.ScrollThumbUIElement)
            {
                return;
            }
            
            _checkedAll = ! _checkedAll;
            
            foreach (DisplayItemVO di in _processedDataSource)
            {
                di.Checked = _checkedAll;
            }
            // Refreshes the grid because the Checked flags were changed on the objects directly.
            bindingSource1.ResetBindings(false);
        }
        /// <summary>
        /// With an empty DisplayMember the object's ToString is used; otherwise the named property
        /// is looked up by reflection on the runtime type.
        /// </summary>
        private string getDisplayMember(object obj)
        {
            if (string.IsNullOrEmpty(DisplayMember)) return obj.ToString();
            return obj.GetType().GetProperty(DisplayMember).GetValue(obj, null).ToString();
        }

        /// <summary>
        /// Clears the existing selection list in place, then rebuilds rows and text.
        /// </summary>
        public void Reset()
        {
            this.SelectedValueMembers.Clear();
            this.RefreshData();
        }

        /// <summary>
        /// In single-select mode clicking a checked row clears the selection, and clicking an
        /// unchecked row makes it the only selection; bindingSource1.Current is taken as the
        /// clicked row. RefreshData then rebuilds all rows from the new selection.
        /// </summary>
        private void grdOptions_ClickCell(object sender, ClickCellEventArgs e)
        {
            if (!AllowMultiSelect)
            {
                bool isChecked = ((DisplayItemVO)bindingSource1.Current).Checked;
                SelectedValueMembers.Clear();
                if (!isChecked)
                {
                    SelectedValueMembers.Add(((DisplayItemVO)bindingSource1.Current).VM);                    
                }
                RefreshData();
            }
        }

        /// <summary>
        /// Applies the given style set to the text editor only, the same as the StyleSetName
        /// setter.
        /// </summary>
        public void SetRedStyle(string pStyleSetName)
        {
            this.teCombo.StyleSetName = pStyleSetName;
        }
        /// <summary>
        /// Write-only; the editor's current style set cannot be read back through this control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StyleSetName
        {
            set
            {
                this.teCombo.StyleSetName = value;
            }
        }
    }
}
