/*
 * Text editor used inside a parent grid cell, with a dropdown grid of check boxes for picking
 * several items. The caller sets DataSource, DisplayMember and SelectedValueMembers, then calls
 * RefreshData, which wraps each item in a DisplayItemVO and builds the joined display text. Before
 * the dropdown opens, the active cell's text is split on the separator and matching rows are
 * checked. When it closes, the checked rows are joined again and written back to the cell.
 * m_processedDataSource, m_selectedString and SelectedValueMembers are the state these steps
 * share.
 */
using System.Collections;
using System.Collections.Generic;

namespace welvolor.dalnetix.Client.Win.Base.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using welvolor.dalnetix.Core.Objects;
    using Infragistics.Win.UltraWinEditors;
    using Infragistics.Win.UltraWinGrid;

    public class MultiSelectTextEditor : Infragistics.Win.UltraWinEditors.UltraTextEditor
    {
        //===================================================================
        // region -                    ATTRIBUTES
        //===================================================================

        private UltraGrid m_parentGrid;
        /// <summary>
        /// Owns bindingSource1 and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Grid shown in the dropdown, one row per DisplayItemVO.
        /// </summary>
        private UltraGrid grdOptions;
        private System.Windows.Forms.BindingSource bindingSource1;
        /// <summary>
        /// One wrapper per DataSource item, rebuilt by RefreshData; the grid edits its Checked
        /// flags.
        /// </summary>
        private List<DisplayItemVO> m_processedDataSource = new List<DisplayItemVO>();
        /// <summary>
        /// Display strings of the selected items joined by the separator; compared on close-up to
        /// decide whether to write back.
        /// </summary>
        private string m_selectedString = "";
        /// <summary>
        /// Split treats each character of the separator as its own delimiter, so "; " splits on
        /// both ';' and ' '.
        /// </summary>
        private string m_separator = "|";

        //===================================================================
        // endregion - ATTRIBUTES
        //===================================================================

        //===================================================================
        // region -                    PROPERTIES
        //===================================================================

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList SelectedValueMembers { get; set; }

        /// <summary>
        /// RefreshData leaves the list unchanged while this is null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList DataSource { get; set; }

        /// <summary>
        /// Name of a public property read by reflection; empty means ToString is used.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayMember { get; set; }

        //===================================================================
        // endregion - PROPERTIES
        //===================================================================

        //===================================================================
        // region -                    CONSTRUCTORS
        //===================================================================

        public MultiSelectTextEditor(UltraGrid parentGrid, string separator)
        {
            m_parentGrid = parentGrid;
            m_separator = separator;
            // Starts empty, so items show through ToString until a caller sets a property name.
            this.DisplayMember = string.Empty;
            this.InitializeComponent();
            // Must run after InitializeComponent, which creates grdOptions.
            this.InitializeComponents();
        }

        //===================================================================
        // endregion - CONSTRUCTORS
        //===================================================================

        //===================================================================
        // region -                    Initialize, Populate, Setup
        //===================================================================

        private void InitializeComponents()
        {
            // add dropdown toggle
            DropDownEditorButton dropDown = new DropDownEditorButton();
            // The grid becomes the popup of the dropdown button.
            dropDown.Control = this.grdOptions;
            this.ButtonsRight.Add(dropDown);

            // disable context menu
            this.ContextMenuStrip = new ContextMenuStrip();

            // initialize columns
            this.InitializeOptionColumns();
        }

        /// <summary>
        /// Column keys Checked, DM and VM are the DisplayItemVO members filled in RefreshData.
        /// </summary>
        private void InitializeOptionColumns()
        {
            UltraGridBand band = new UltraGridBand("DisplayItemVO", -1);
            UltraGridColumn ugcChecked = new UltraGridColumn("Checked", 0);
            UltraGridColumn ugcDM = new UltraGridColumn("DM", 1);
            UltraGridColumn ugcVM = new UltraGridColumn("VM", 2);

            ugcChecked.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ugcChecked.DataType = typeof(System.Boolean);
            ugcChecked.Header.VisiblePosition = 0;

            ugcDM.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            // The text column is read-only and a click selects the row, so only the check box can
            // be edited.
            ugcDM.CellActivation = Activation.NoEdit;
            ugcDM.CellClickAction = CellClickAction.RowSelect;
            ugcDM.Header.VisiblePosition = 1;

            ugcVM.AutoCompleteMode = Infragistics.Win.AutoCompleteMode.Append;
            ugcVM.DataType = typeof(System.Object);
            ugcVM.Header.VisiblePosition = 2;
            // VM holds the original object and is never shown.
            ugcVM.Hidden = true;

            band.ColHeadersVisible = false;
            band.Header.Enabled = false;
            band.Columns.AddRange(new Object[] {ugcChecked, ugcDM, ugcVM});

            // Defines the layout before any data is bound.
            this.grdOptions.DisplayLayout.BandsSerializer.Add(band);

            this.grdOptions.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            this.grdOptions.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
        }

        //===================================================================
        // endregion - Initialize, Populate, Setup
        //===================================================================

        //===================================================================
        // region -                    Event handlers, Utils
        //===================================================================

        public void RefreshData()
        {
            // With no DataSource, the list is not rebuilt but the grid is still resized below.
            if (DataSource != null && DisplayMember != null)
            {
                m_processedDataSource.Clear();
                // Reset here because IsChecked appends to it for each selected item.
                m_selectedString = string.Empty;

                foreach (Object obj in DataSource)
                {
                    DisplayItemVO displayItem = new DisplayItemVO();

                    // IsChecked also extends m_selectedString, so DataSource order decides the
                    // order in the text.
                    displayItem.Checked = this.IsChecked(obj);
                    displayItem.DM = GetDisplayMember(obj);
                    displayItem.VM = obj;

                    m_processedDataSource.Add(displayItem);
                }

                // The editor text changes only when a selection list was supplied.
                if(SelectedValueMembers != null)
                {
                    this.Text = m_selectedString;
                }
                
                bindingSource1.DataSource = m_processedDataSource;
                this.grdOptions.DataSource = bindingSource1;
                // The same list instance is reused, so the bindings are reset to show the new
                // contents.
                bindingSource1.ResetBindings(false);
            }

            // 20 pixels per row with a minimum of 20: 5 items give 100, none give 20.
            this.grdOptions.Size = new System.Drawing.Size(this.grdOptions.Size.Width, Math.Max(20,m_processedDataSource.Count * 20 ));
        }

        /// <summary>
        /// Null gives an empty string. Otherwise the named property is read by reflection, and that
        /// property must exist and be non-null on every item.
        /// </summary>
        private string GetDisplayMember(Object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }

          
            if (DisplayMember == null || DisplayMember.Length == 0)
            {
                return obj.ToString();
            }
            else
            {
                return obj.GetType().GetProperty(DisplayMember).GetValue(obj, null).ToString();
            }

        }

        private bool IsChecked(Object obj)
        {
            // Contains uses the list's equality check, so selected objects must equal the
            // DataSource items.
            if (SelectedValueMembers != null && SelectedValueMembers.Contains(obj))
            {
                if(m_selectedString.Length > 0)
                {
                    // The separator goes only between entries: A and B give "A|B".
                    m_selectedString += m_separator;    
                }

                m_selectedString += GetDisplayMember(obj);
                return true;
            }
            else
            {
                return false;
            }
        }

        //===================================================================
        // endregion - Event handlers, Utils
        //===================================================================

        private void MultiSelectTextEditor_AfterEditorButtonCloseUp(object sender, EditorButtonEventArgs e)
        {

            // Closing with no active row leaves the selection and the cell untouched.
            if (this.grdOptions.ActiveRow == null)
            {
                return;
            }
            string newVal = string.Empty;
            // The selection is rebuilt entirely from the Checked flags.
            SelectedValueMembers = new List<Object>();

            foreach(DisplayItemVO displayItem in m_processedDataSource)
            {
                if (displayItem.Checked)
                {
                    SelectedValueMembers.Add(displayItem.VM);

                    if (newVal.Length > 0)
                    {
                        newVal += m_separator;
                    }

                    newVal += GetDisplayMember(displayItem.VM);
                }
            }

            // Only a changed string is written to the parent grid's active cell value and tooltip.
            if (newVal != m_selectedString)
            {
                m_selectedString = newVal;
                // Needs an active cell in the parent grid.
                m_parentGrid.ActiveCell.Value = m_selectedString;
                m_parentGrid.ActiveCell.ToolTipText = m_selectedString;
            }
        }

        private void MultiSelectTextEditor_BeforeEditorButtonDropDown(object sender, BeforeEditorButtonDropDownEventArgs e)
        {
            SelectedValueMembers = new List<Object>();
            // The cell value is the starting point; a null value becomes an empty string.
            m_selectedString = Convert.ToString(m_parentGrid.ActiveCell.Value);

            foreach(DisplayItemVO displayItem in m_processedDataSource)
            {
                // All checks are cleared before the cell text re-applies them.
                displayItem.Checked = false;
            }

            // "Red|Blue" yields Red and Blue; an empty cell yields one empty item.
            foreach(string item in m_selectedString.Split(m_separator.ToCharArray()))
            {
                foreach (DisplayItemVO displayItem in m_processedDataSource)
                {
                    // Matching ignores case and stops at the first match, so of two items with the
                    // same text only the first is checked.
                    if (item.Equals(GetDisplayMember(displayItem.VM), StringComparison.OrdinalIgnoreCase))
                    {
                        displayItem.Checked = true;
                        SelectedValueMembers.Add(displayItem.VM);
                        break;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid and binding source and wires the dropdown-open and close-up handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grdOptions = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.grdOptions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grdOptions
            // 
            this.grdOptions.DataSource = this.bindingSource1;
            this.grdOptions.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdOptions.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
            this.grdOptions.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.grdOptions.Location = new System.Drawing.Point(0, 0);
            this.grdOptions.Name = "grdOptions";
            this.grdOptions.Size = new System.Drawing.Size(220, 160);
            this.grdOptions.TabIndex = 0;
            this.grdOptions.Text = "ultraGrid1";
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(DisplayItemVO);
            // 
            // MultiSelectTextEditor
            // 
            this.Size = new System.Drawing.Size(100, 21);
            this.AfterEditorButtonCloseUp += new Infragistics.Win.UltraWinEditors.EditorButtonEventHandler(this.MultiSelectTextEditor_AfterEditorButtonCloseUp);
            this.BeforeEditorButtonDropDown += new Infragistics.Win.UltraWinEditors.BeforeEditorButtonDropDownEventHandler(this.MultiSelectTextEditor_BeforeEditorButtonDropDown);
            ((System.ComponentModel.ISupportInitialize)(this.grdOptions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
