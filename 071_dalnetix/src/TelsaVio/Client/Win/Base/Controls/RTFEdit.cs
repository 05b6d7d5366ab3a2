/*
 * Wraps a RichTextBox in a user control and adds an Infragistics toolbar and menu set for basic
 * rich-text formatting: bold, italic, underline, alignment, colour, font, size, cut, copy, paste
 * and undo. Callers read and write the content through the plain-text and RTF properties, and can
 * switch the editor to read-only. Tool clicks and value changes are routed by tool key to handlers
 * that change the formatting of the current selection. When the selection moves, the toolbar's
 * checked states, font name and size are updated to match the text under the caret.
 */
using TelsaVio.Client.Win.Base.Services;
using welvolor.dalnetix.Client.Win.Base.Controls;
using Infragistics.Win.UltraWinToolbars;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TelsaVio.Client.Win.Base.Controls
{
    /// <summary>
    /// The designer layout places the rich text box in a fill panel and surrounds it with four
    /// toolbar dock areas; only the top area has height (28 pixels), and it holds the "Formatting"
    /// toolbar.
    /// </summary>
    public class RTFEdit : UserControl
    {
        #region Constructor(s)

        /// <summary>
        /// The designer-built controls must exist before anything else runs. InitializeComponents
        /// has an empty body, so the second call currently adds nothing.
        /// </summary>
        public RTFEdit()
        {
            InitializeComponent();

            InitializeComponents();
        }

        #endregion


        #region Properties

        /// <summary>
        /// Hidden from designer serialization, so a host form never writes this value into its own
        /// generated code. Setting it replaces the whole content, so any earlier formatting is
        /// lost.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string PlainText
        {
            get
            {
                return this.rtxtNotes.Text;
            }
            set
            {
                this.rtxtNotes.Text = value;
            }
        }

        /// <summary>
        /// Exposes the full RTF markup of the editor, so a caller can save and reload the text with
        /// its formatting.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string RtfText
        {
            get
            {
                return this.rtxtNotes.Rtf;
            }
            set
            {
                this.rtxtNotes.Rtf = value;
            }
        }

        /// <summary>
        /// Read-only is implemented by disabling the whole rich text box, not through
        /// RichTextBox.ReadOnly, so the getter simply reports the inverse of Enabled.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ReadOnly
        {
            get
            {
                return !this.rtxtNotes.Enabled;
            }
            set
            {
                this.rtxtNotes.Enabled = !value;

                // Passes the box's resulting Enabled state, so the toolbar tools follow the text
                // box.
                EnableToolbars(this.rtxtNotes.Enabled);
            }
        }

        #endregion


        #region Enable Toolbars

        /// <summary>
        /// Enables or disables the editing tools by key. The keys must match the ones created in
        /// InitializeComponent, because the Tools indexer looks each one up by name.
        /// </summary>
        private void EnableToolbars(bool enable)
        {
            tbmNotes.Tools["Undo"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Cut"].SharedProps.Enabled = enable;
            // Copy stays enabled even in read-only mode, so text can still be copied out of a
            // disabled editor.
            tbmNotes.Tools["CopyRTF"].SharedProps.Enabled = true;
            tbmNotes.Tools["PasteRTF"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Font"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Font Size"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Bold"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Italic"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Underline"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Align Left"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Align Center"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Align Right"].SharedProps.Enabled = enable;
            tbmNotes.Tools["Color"].SharedProps.Enabled = enable;
        } 

        #endregion


        /// <summary>
        /// Clean Up any Resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the toolbar manager and the image list, so disposing
            // it releases both of them.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RTFEdit));
            Infragistics.Win.UltraWinToolbars.OptionSet _RTFEdit_Toolbars_Dock_Area_Left_Toolbar0_Refresh_Toolbars_caption0 = new Infragistics.Win.UltraWinToolbars.OptionSet("Align");
            Infragistics.Win.UltraWinToolbars.UltraToolbar FormattingToolBar = new Infragistics.Win.UltraWinToolbars.UltraToolbar("Formatting");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool1 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool2 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CopyRTF");
            Infragistics.Win.UltraWinToolbars.ButtonTool buttonTool3 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PasteRTF");
            Infragistics.Win.UltraWinToolbars.FontListTool fontListTool1 = new Infragistics.Win.UltraWinToolbars.FontListTool("Font");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool comboBoxTool1 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Font Size");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bold", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Italic", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool3 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Underline", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Left", "Align");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Center", "Align");
            Infragistics.Win.UltraWinToolbars.StateButtonTool stateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Right", "Align");
            Infragistics.Win.UltraWinToolbars.PopupColorPickerTool popupColorPickerTool1 = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool("Color");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool fileMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("File");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool EditToolMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Edit");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnUndo = new Infragistics.Win.UltraWinToolbars.ButtonTool("Undo");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCut = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnCopy = new Infragistics.Win.UltraWinToolbars.ButtonTool("CopyRTF");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnPaste = new Infragistics.Win.UltraWinToolbars.ButtonTool("PasteRTF");
            Infragistics.Win.UltraWinToolbars.ButtonTool btnFind = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool menuFormat = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Format");
            Infragistics.Win.UltraWinToolbars.FontListTool listFonts = new Infragistics.Win.UltraWinToolbars.FontListTool("Font");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool comboFontSize = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Font Size");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnBold = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bold", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnItalics = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Italic", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnUnderline = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Underline", "");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnLeftAlign = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Left", "Align");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnRightAlign = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Right", "Align");
            Infragistics.Win.UltraWinToolbars.StateButtonTool btnCenter = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Center", "Align");
            Infragistics.Win.UltraWinToolbars.PopupColorPickerTool btnColor = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool("Color");
            Infragistics.Win.UltraWinToolbars.PopupMenuTool windowsMenu = new Infragistics.Win.UltraWinToolbars.PopupMenuTool("Window");
            Infragistics.Win.UltraWinToolbars.MdiWindowListTool _RTFEdit_Toolbars_Dock_Area_Left_Toolbar0_Toolbar_Menu0_Button2 = new Infragistics.Win.UltraWinToolbars.MdiWindowListTool("MDIWindowListTool1");
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool29 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Cut");
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool30 = new Infragistics.Win.UltraWinToolbars.ButtonTool("CopyRTF");
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool31 = new Infragistics.Win.UltraWinToolbars.ButtonTool("PasteRTF");
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.FontListTool FontListTool1 = new Infragistics.Win.UltraWinToolbars.FontListTool("Font");
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool StateButtonTool = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Bold", "");
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool StateButtonTool2 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Italic", "");
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool StateButtonTool1 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Underline", "");
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool StateButtonTool6 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Left", "Align");
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool StateButtonTool5 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Right", "Align");
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.StateButtonTool StateButtonTool4 = new Infragistics.Win.UltraWinToolbars.StateButtonTool("Align Center", "Align");
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.PopupColorPickerTool PopColorPickerTool = new Infragistics.Win.UltraWinToolbars.PopupColorPickerTool("Color");
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool32 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Find");
            Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.ButtonTool ButtonTool33 = new Infragistics.Win.UltraWinToolbars.ButtonTool("Undo");
            Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
            Infragistics.Win.UltraWinToolbars.MdiWindowListTool _RTFEdit_Toolbars_Dock_Area_Left_Toolbar0_Toolbar_Menu0_Button4 = new Infragistics.Win.UltraWinToolbars.MdiWindowListTool("MDIWindowListTool1");
            Infragistics.Win.UltraWinToolbars.ComboBoxTool ComboBoxTool11 = new Infragistics.Win.UltraWinToolbars.ComboBoxTool("Font Size");
            Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
            Infragistics.Win.ValueList valueList11 = new Infragistics.Win.ValueList(0);
            Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem4 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem11 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem12 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem13 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem14 = new Infragistics.Win.ValueListItem();
            Infragistics.Win.ValueListItem valueListItem15 = new Infragistics.Win.ValueListItem();
            this.rtxtNotes = new System.Windows.Forms.RichTextBox();
            this.ilstTextEdit = new System.Windows.Forms.ImageList(this.components);
            this.FontDialog1 = new System.Windows.Forms.FontDialog();
            this.RTFEdit_Fill_Panel = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
            this._RTFEdit_Toolbars_Dock_Area_Left = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.tbmNotes = new Infragistics.Win.UltraWinToolbars.UltraToolbarsManager(this.components);
            this._RTFEdit_Toolbars_Dock_Area_Right = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._RTFEdit_Toolbars_Dock_Area_Top = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this._RTFEdit_Toolbars_Dock_Area_Bottom = new Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea();
            this.RTFEdit_Fill_Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbmNotes)).BeginInit();
            this.SuspendLayout();
            // 
            // rtxtNotes
            // 
            this.rtxtNotes.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtxtNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtNotes.Location = new System.Drawing.Point(0, 0);
            this.rtxtNotes.Name = "rtxtNotes";
            this.rtxtNotes.Size = new System.Drawing.Size(420, 234);
            this.rtxtNotes.TabIndex = 7;
            this.rtxtNotes.Text = "";
            this.rtxtNotes.SelectionChanged += new System.EventHandler(this.rtxtNotes_SelectionChanged);
            // 
            // ilstTextEdit
            // 
            this.ilstTextEdit.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstTextEdit.ImageStream")));
            this.ilstTextEdit.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstTextEdit.Images.SetKeyName(0, "");
            this.ilstTextEdit.Images.SetKeyName(1, "");
            this.ilstTextEdit.Images.SetKeyName(2, "");
            this.ilstTextEdit.Images.SetKeyName(3, "");
            this.ilstTextEdit.Images.SetKeyName(4, "");
            this.ilstTextEdit.Images.SetKeyName(5, "");
            this.ilstTextEdit.Images.SetKeyName(6, "");
            this.ilstTextEdit.Images.SetKeyName(7, "");
            this.ilstTextEdit.Images.SetKeyName(8, "");
            this.ilstTextEdit.Images.SetKeyName(9, "");
            this.ilstTextEdit.Images.SetKeyName(10, "");
            this.ilstTextEdit.Images.SetKeyName(11, "");
            this.ilstTextEdit.Images.SetKeyName(12, "");
            // 
            // RTFEdit_Fill_Panel
            // 
            this.RTFEdit_Fill_Panel.Controls.Add(this.rtxtNotes);
            this.RTFEdit_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            this.RTFEdit_Fill_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTFEdit_Fill_Panel.Location = new System.Drawing.Point(0, 28);
            this.RTFEdit_Fill_Panel.Name = "RTFEdit_Fill_Panel";
            this.RTFEdit_Fill_Panel.Size = new System.Drawing.Size(420, 234);
            this.RTFEdit_Fill_Panel.TabIndex = 0;
            // 
            // _RTFEdit_Toolbars_Dock_Area_Left
            // 
            this._RTFEdit_Toolbars_Dock_Area_Left.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RTFEdit_Toolbars_Dock_Area_Left.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._RTFEdit_Toolbars_Dock_Area_Left.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Left;
            this._RTFEdit_Toolbars_Dock_Area_Left.ForeColor = System.Drawing.SystemColors.ControlText;
            this._RTFEdit_Toolbars_Dock_Area_Left.Location = new System.Drawing.Point(0, 28);
            this._RTFEdit_Toolbars_Dock_Area_Left.Name = "_RTFEdit_Toolbars_Dock_Area_Left";
            this._RTFEdit_Toolbars_Dock_Area_Left.Size = new System.Drawing.Size(0, 234);
            this._RTFEdit_Toolbars_Dock_Area_Left.ToolbarsManager = this.tbmNotes;
            this._RTFEdit_Toolbars_Dock_Area_Left.UseAppStyling = false;
            // 
            // tbmNotes
            // 
            this.tbmNotes.DesignerFlags = 1;
            this.tbmNotes.DockWithinContainer = this;
            this.tbmNotes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tbmNotes.OptionSets.Add(_RTFEdit_Toolbars_Dock_Area_Left_Toolbar0_Refresh_Toolbars_caption0);
            this.tbmNotes.ShowFullMenusDelay = 500;
            this.tbmNotes.Style = Infragistics.Win.UltraWinToolbars.ToolbarStyle.Office2007;
            FormattingToolBar.DockedColumn = 0;
            FormattingToolBar.DockedRow = 0;
            FormattingToolBar.FloatingSize = new System.Drawing.Size(406, 28);
            fontListTool1.InstanceProps.IsFirstInGroup = true;
            comboBoxTool1.InstanceProps.Width = 115;
            stateButtonTool4.InstanceProps.IsFirstInGroup = true;
            popupColorPickerTool1.InstanceProps.IsFirstInGroup = true;
            FormattingToolBar.NonInheritedTools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                    buttonTool1,
                    buttonTool2,
                    buttonTool3,
                    fontListTool1,
                    comboBoxTool1,
                    stateButtonTool1,
                    stateButtonTool2,
                    stateButtonTool3,
                    stateButtonTool4,
                    stateButtonTool5,
                    stateButtonTool6,
                    popupColorPickerTool1});
            FormattingToolBar.Text = "Formatting";
            this.tbmNotes.Toolbars.AddRange(new Infragistics.Win.UltraWinToolbars.UltraToolbar[] {
                    FormattingToolBar});
            fileMenu.SharedProps.Caption = "&File";
            EditToolMenu.SharedProps.Caption = "&Edit";
            btnCut.InstanceProps.IsFirstInGroup = true;
            btnFind.InstanceProps.IsFirstInGroup = true;
            EditToolMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                    btnUndo,
                    btnCut,
                    btnCopy,
                    btnPaste,
                    btnFind});
            menuFormat.SharedProps.Caption = "F&ormat";
            btnBold.InstanceProps.IsFirstInGroup = true;
            btnLeftAlign.InstanceProps.IsFirstInGroup = true;
            btnColor.InstanceProps.IsFirstInGroup = true;
            menuFormat.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                    listFonts,
                    comboFontSize,
                    btnBold,
                    btnItalics,
                    btnUnderline,
                    btnLeftAlign,
                    btnRightAlign,
                    btnCenter,
                    btnColor});
            windowsMenu.SharedProps.Caption = "&Window";
            windowsMenu.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                    _RTFEdit_Toolbars_Dock_Area_Left_Toolbar0_Toolbar_Menu0_Button2});
            appearance2.Image = ((System.Drawing.Image)(resources.GetObject("appearance1.Image")));
            ButtonTool29.SharedProps.AppearancesSmall.Appearance = appearance2;
            ButtonTool29.SharedProps.Caption = "Cu&t";
            ButtonTool29.SharedProps.MergeOrder = 20;
            appearance3.Image = ((System.Drawing.Image)(resources.GetObject("appearance2.Image")));
            ButtonTool30.SharedProps.AppearancesSmall.Appearance = appearance3;
            ButtonTool30.SharedProps.Caption = "&Copy";
            ButtonTool30.SharedProps.MergeOrder = 20;
            appearance4.Image = ((System.Drawing.Image)(resources.GetObject("appearance3.Image")));
            ButtonTool31.SharedProps.AppearancesSmall.Appearance = appearance4;
            ButtonTool31.SharedProps.Caption = "&Paste";
            ButtonTool31.SharedProps.MergeOrder = 20;
            appearance5.Image = ((System.Drawing.Image)(resources.GetObject("appearance4.Image")));
            appearance5.TextHAlignAsString = "Left";
            FontListTool1.SharedProps.AppearancesSmall.Appearance = appearance5;
            FontListTool1.SharedProps.Caption = "Font";
            appearance6.Image = ((System.Drawing.Image)(resources.GetObject("appearance5.Image")));
            StateButtonTool.SharedProps.AppearancesSmall.Appearance = appearance6;
            StateButtonTool.SharedProps.Caption = "&Bold";
            StateButtonTool.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlB;
            appearance7.Image = ((System.Drawing.Image)(resources.GetObject("appearance6.Image")));
            StateButtonTool2.SharedProps.AppearancesSmall.Appearance = appearance7;
            StateButtonTool2.SharedProps.Caption = "&Italic";
            StateButtonTool2.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlI;
            appearance8.Image = ((System.Drawing.Image)(resources.GetObject("appearance7.Image")));
            StateButtonTool1.SharedProps.AppearancesSmall.Appearance = appearance8;
            StateButtonTool1.SharedProps.Caption = "&Underline";
            StateButtonTool1.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlU;
            StateButtonTool6.OptionSetKey = "Align";
            appearance9.Image = ((System.Drawing.Image)(resources.GetObject("appearance8.Image")));
            StateButtonTool6.SharedProps.AppearancesSmall.Appearance = appearance9;
            StateButtonTool6.SharedProps.Caption = "Align &Left";
            StateButtonTool6.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlL;
            StateButtonTool5.OptionSetKey = "Align";
            appearance10.Image = ((System.Drawing.Image)(resources.GetObject("appearance9.Image")));
            StateButtonTool5.SharedProps.AppearancesSmall.Appearance = appearance10;
            StateButtonTool5.SharedProps.Caption = "Align &Right";
            StateButtonTool5.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
            StateButtonTool4.OptionSetKey = "Align";
            appearance11.Image = ((System.Drawing.Image)(resources.GetObject("appearance10.Image")));
            StateButtonTool4.SharedProps.AppearancesSmall.Appearance = appearance11;
            StateButtonTool4.SharedProps.Caption = "Align &Center";
            StateButtonTool4.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlE;
            PopColorPickerTool.ReplaceableColor = System.Drawing.Color.Blue;
            PopColorPickerTool.SelectedColor = System.Drawing.Color.Black;
            appearance12.Image = ((System.Drawing.Image)(resources.GetObject("appearance11.Image")));
            PopColorPickerTool.SharedProps.AppearancesSmall.Appearance = appearance12;
            PopColorPickerTool.SharedProps.Caption = "Color";
            appearance13.Image = ((System.Drawing.Image)(resources.GetObject("appearance12.Image")));
            ButtonTool32.SharedProps.AppearancesSmall.Appearance = appearance13;
            ButtonTool32.SharedProps.Caption = "&Find";
            ButtonTool32.SharedProps.MergeOrder = 30;
            appearance14.Image = ((System.Drawing.Image)(resources.GetObject("appearance13.Image")));
            ButtonTool33.SharedProps.AppearancesSmall.Appearance = appearance14;
            ButtonTool33.SharedProps.Caption = "&Undo";
            ButtonTool33.SharedProps.Enabled = false;
            ButtonTool33.SharedProps.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            _RTFEdit_Toolbars_Dock_Area_Left_Toolbar0_Toolbar_Menu0_Button4.SharedProps.Caption = "MDIWindowListTool1";
            ComboBoxTool11.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
            appearance15.Image = ((System.Drawing.Image)(resources.GetObject("appearance14.Image")));
            ComboBoxTool11.SharedProps.AppearancesSmall.Appearance = appearance15;
            ComboBoxTool11.SharedProps.Caption = "Font Size";
            ComboBoxTool11.SharedProps.DisplayStyle = Infragistics.Win.UltraWinToolbars.ToolDisplayStyle.TextOnlyAlways;
            valueListItem1.DataValue = "ValueListItem0";
            valueListItem1.DisplayText = "8";
            valueListItem4.DataValue = "ValueListItem1";
            valueListItem4.DisplayText = "10";
            valueListItem11.DataValue = "ValueListItem2";
            valueListItem11.DisplayText = "12";
            valueListItem12.DataValue = "ValueListItem3";
            valueListItem12.DisplayText = "14";
            valueListItem13.DataValue = "ValueListItem4";
            valueListItem13.DisplayText = "18";
            valueListItem14.DataValue = "ValueListItem5";
            valueListItem14.DisplayText = "24";
            valueListItem15.DataValue = "ValueListItem6";
            valueListItem15.DisplayText = "32";
            valueList11.ValueListItems.AddRange(new Infragistics.Win.ValueListItem[] {
                    valueListItem1,
                    valueListItem4,
                    valueListItem11,
                    valueListItem12,
                    valueListItem13,
                    valueListItem14,
                    valueListItem15});
            ComboBoxTool11.ValueList = valueList11;
            this.tbmNotes.Tools.AddRange(new Infragistics.Win.UltraWinToolbars.ToolBase[] {
                    fileMenu,
                    EditToolMenu,
                    menuFormat,
                    windowsMenu,
                    ButtonTool29,
                    ButtonTool30,
                    ButtonTool31,
                    FontListTool1,
                    StateButtonTool,
                    StateButtonTool2,
                    StateButtonTool1,
                    StateButtonTool6,
                    StateButtonTool5,
                    StateButtonTool4,
                    PopColorPickerTool,
                    ButtonTool32,
                    ButtonTool33,
                    _RTFEdit_Toolbars_Dock_Area_Left_Toolbar0_Toolbar_Menu0_Button4,
                    ComboBoxTool11});
            this.tbmNotes.UseAppStyling = false;
            this.tbmNotes.UseOsThemes = Infragistics.Win.DefaultableBoolean.False;
            this.tbmNotes.ToolClick += new Infragistics.Win.UltraWinToolbars.ToolClickEventHandler(this.tbmNotes_ToolClick);
            this.tbmNotes.ToolValueChanged += new Infragistics.Win.UltraWinToolbars.ToolEventHandler(this.tbmNotes_ToolValueChanged);
            this.tbmNotes.AfterToolCloseup += new Infragistics.Win.UltraWinToolbars.ToolDropdownEventHandler(this.tbmNotes_AfterToolCloseup);
            // 
            // _RTFEdit_Toolbars_Dock_Area_Right
            // 
            this._RTFEdit_Toolbars_Dock_Area_Right.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RTFEdit_Toolbars_Dock_Area_Right.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._RTFEdit_Toolbars_Dock_Area_Right.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Right;
            this._RTFEdit_Toolbars_Dock_Area_Right.ForeColor = System.Drawing.SystemColors.ControlText;
            this._RTFEdit_Toolbars_Dock_Area_Right.Location = new System.Drawing.Point(420, 28);
            this._RTFEdit_Toolbars_Dock_Area_Right.Name = "_RTFEdit_Toolbars_Dock_Area_Right";
            this._RTFEdit_Toolbars_Dock_Area_Right.Size = new System.Drawing.Size(0, 234);
            this._RTFEdit_Toolbars_Dock_Area_Right.ToolbarsManager = this.tbmNotes;
            this._RTFEdit_Toolbars_Dock_Area_Right.UseAppStyling = false;
            // 
            // _RTFEdit_Toolbars_Dock_Area_Top
            // 
            this._RTFEdit_Toolbars_Dock_Area_Top.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RTFEdit_Toolbars_Dock_Area_Top.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._RTFEdit_Toolbars_Dock_Area_Top.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Top;
            this._RTFEdit_Toolbars_Dock_Area_Top.ForeColor = System.Drawing.SystemColors.ControlText;
            this._RTFEdit_Toolbars_Dock_Area_Top.Location = new System.Drawing.Point(0, 0);
            this._RTFEdit_Toolbars_Dock_Area_Top.Name = "_RTFEdit_Toolbars_Dock_Area_Top";
            this._RTFEdit_Toolbars_Dock_Area_Top.Size = new System.Drawing.Size(420, 28);
            this._RTFEdit_Toolbars_Dock_Area_Top.ToolbarsManager = this.tbmNotes;
            this._RTFEdit_Toolbars_Dock_Area_Top.UseAppStyling = false;
            // 
            // _RTFEdit_Toolbars_Dock_Area_Bottom
            // 
            this._RTFEdit_Toolbars_Dock_Area_Bottom.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this._RTFEdit_Toolbars_Dock_Area_Bottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(191)))), ((int)(((byte)(219)))), ((int)(((byte)(255)))));
            this._RTFEdit_Toolbars_Dock_Area_Bottom.DockedPosition = Infragistics.Win.UltraWinToolbars.DockedPosition.Bottom;
            this._RTFEdit_Toolbars_Dock_Area_Bottom.ForeColor = System.Drawing.SystemColors.ControlText;
            this._RTFEdit_Toolbars_Dock_Area_Bottom.Location = new System.Drawing.Point(0, 262);
            this._RTFEdit_Toolbars_Dock_Area_Bottom.Name = "_RTFEdit_Toolbars_Dock_Area_Bottom";
            this._RTFEdit_Toolbars_Dock_Area_Bottom.Size = new System.Drawing.Size(420, 0);
            this._RTFEdit_Toolbars_Dock_Area_Bottom.ToolbarsManager = this.tbmNotes;
            this._RTFEdit_Toolbars_Dock_Area_Bottom.UseAppStyling = false;
            // 
            // RTFEdit
            // 
            this.Controls.Add(this.RTFEdit_Fill_Panel);
            this.Controls.Add(this._RTFEdit_Toolbars_Dock_Area_Left);
            this.Controls.Add(this._RTFEdit_Toolbars_Dock_Area_Right);
            this.Controls.Add(this._RTFEdit_Toolbars_Dock_Area_Top);
            this.Controls.Add(this._RTFEdit_Toolbars_Dock_Area_Bottom);
            this.Name = "RTFEdit";
            this.Size = new System.Drawing.Size(420, 262);
            this.RTFEdit_Fill_Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tbmNotes)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.RichTextBox rtxtNotes;
        /// <summary>
        /// A single toolbars manager holds every tool. The toolbar buttons and the menu items share
        /// keys, so one handler serves both.
        /// </summary>
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsManager tbmNotes;
        /// <summary>
        /// Shared by the Font and Font Size click paths. It is seeded with the current selection
        /// font before it is shown.
        /// </summary>
        internal System.Windows.Forms.FontDialog FontDialog1;
        private System.Windows.Forms.ImageList ilstTextEdit;
        private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL RTFEdit_Fill_Panel;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RTFEdit_Toolbars_Dock_Area_Left;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RTFEdit_Toolbars_Dock_Area_Right;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RTFEdit_Toolbars_Dock_Area_Top;
        private Infragistics.Win.UltraWinToolbars.UltraToolbarsDockArea _RTFEdit_Toolbars_Dock_Area_Bottom;

        private System.ComponentModel.IContainer components;

        private void InitializeComponents()
        {
        }

        private void InitializeDataToolbarsManager()
        {
            tbmNotes.ImageListSmall = this.ilstTextEdit;
        }

        /// <summary>
        /// Dispatches on e.Tool.Key. For the state buttons, Checked already holds the new toggled
        /// state when this runs, and that state decides whether the style bit is added or removed.
        /// </summary>
        private void tbmNotes_ToolClick(object sender,
                               Infragistics.Win.UltraWinToolbars.ToolClickEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "Bold":
                    {
                        if (rtxtNotes.SelectionFont == null)
                            break;
                        // new Font(prototype, style) reads SelectionFont. When the selection mixes
                        // fonts that value is null, so Bold, Italic and Underline leave it unchanged.
                        if (((StateButtonTool)e.Tool).Checked == true)
                        {
                            // Adds the bit to the existing style, e.g. Italic (2) | Bold (1) gives
                            // 3, so the other styles are kept.
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                                                          rtxtNotes.SelectionFont.Style | System.Drawing.FontStyle.Bold);
                        }
                        else
                        {
                            // Clears only the Bold bit, e.g. 3 & ~1 gives 2, leaving Italic.
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                                                          rtxtNotes.SelectionFont.Style & ~System.Drawing.FontStyle.Bold);
                        }
                        break;
                    }
                case "Italic":
                    {
                        if (rtxtNotes.SelectionFont == null)
                            break;
                        if (((StateButtonTool)e.Tool).Checked == true)
                        {
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                                                          rtxtNotes.SelectionFont.Style | System.Drawing.FontStyle.Italic);
                        }
                        else
                        {
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                                                          rtxtNotes.SelectionFont.Style & ~System.Drawing.FontStyle.Italic);
                        }
                        break;
                    }
                case "Underline":
                    {
                        if (rtxtNotes.SelectionFont == null)
                            break;
                        if (((StateButtonTool)e.Tool).Checked == true)
                        {
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                                                          rtxtNotes.SelectionFont.Style | System.Drawing.FontStyle.Underline);
                        }
                        else
                        {
                            rtxtNotes.SelectionFont = new Font(rtxtNotes.SelectionFont,
                                                          rtxtNotes.SelectionFont.Style & ~System.Drawing.FontStyle.Underline);
                        }
                        break;
                    }
                case "Align Left":
                    {
                        // Alignment applies to every paragraph touched by the selection.
                        rtxtNotes.SelectionAlignment = HorizontalAlignment.Left;
                        break;
                    }
                case "Align Center":
                    {
                        rtxtNotes.SelectionAlignment = HorizontalAlignment.Center;
                        break;
                    }
                case "Align Right":
                    {
                        rtxtNotes.SelectionAlignment = HorizontalAlignment.Right;
                        break;
                    }
                case "Color":
                    // Colour is applied here on click and also in the ToolValueChanged handler
                    // when a new colour is picked.
                    PopupColorPickerTool tool = (PopupColorPickerTool)e.Tool;
                    rtxtNotes.SelectionColor = tool.SelectedColor;
                    break;
                case "Cut":
                    rtxtNotes.Cut();

                    break;
                case "CopyRTF":
                    // With a selection, RichTextBox.Copy puts the selected text on the clipboard
                    // with its formatting. With no selection, the whole document is copied as
                    // plain text.
                    if (string.IsNullOrEmpty(rtxtNotes.SelectedText) == false)
                    {
                        rtxtNotes.Copy();
                    }
                    else
                    {
                        Clipboard.SetText(rtxtNotes.Text);
                    }
                    break;
                case "PasteRTF":
                    rtxtNotes.Paste();
                    break;
                case "Undo":
                    {
                        // The CanUndo check keeps Undo a no-op when nothing is left to undo.
                        if (rtxtNotes.CanUndo == true)
                            rtxtNotes.Undo();
                        break;
                    }
                // Clicking either the font or the size tool opens the full font dialog. The chosen
                // font replaces the selection font only when the user confirms with OK.
                case "Font":
                case "Font Size":
                    FontDialog1.Font = rtxtNotes.SelectionFont;

                    if (FontDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        rtxtNotes.SelectionFont = FontDialog1.Font;

                    }
                    break;
            }
        }

        /// <summary>
        /// Handles value edits from the font list, the size combo and the colour picker. Any
        /// exception, such as a null SelectionFont on mixed text or size text that float.Parse
        /// rejects, is caught and shown through AppSession.showErrorMessage.
        /// </summary>
        private void tbmNotes_ToolValueChanged(object sender, Infragistics.Win.UltraWinToolbars.ToolEventArgs e)
        {
            try
            {
                switch (e.Tool.Key)
                {
                    case "Color":
                        PopupColorPickerTool tool = (PopupColorPickerTool)e.Tool;
                        rtxtNotes.SelectionColor = tool.SelectedColor;
                        break;
                    case "Font":
                        FontListTool tool1 = (FontListTool)e.Tool;
                        // The new family is applied only if it supports the current style, and the
                        // size and style are kept; e.g. Arial 10 Bold becomes Tahoma 10 Bold.
                        if (new System.Drawing.FontFamily(tool1.Text).IsStyleAvailable(rtxtNotes.SelectionFont.Style))
                        {
                            rtxtNotes.SelectionFont = new System.Drawing.Font(tool1.Text, rtxtNotes.SelectionFont.Size, rtxtNotes.SelectionFont.Style);
                        }
                        break;
                    case "Font Size":
                        // The new size is read from the combo text, where the list offers 8 to 32.
                        // The name and style are kept; e.g. picking "14" on Arial 10 Bold gives
                        // Arial 14 Bold.
                        ComboBoxTool tool2 = ((ComboBoxTool)tbmNotes.Tools["Font Size"]);

                        if (new System.Drawing.FontFamily(rtxtNotes.SelectionFont.Name).IsStyleAvailable(rtxtNotes.SelectionFont.Style))
                        {
                            rtxtNotes.SelectionFont = new System.Drawing.Font(rtxtNotes.SelectionFont.Name, float.Parse(tool2.Text), rtxtNotes.SelectionFont.Style);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to the user instead of propagating out of the toolbar event.
                AppSession.showErrorMessage(ex);
            }
        }

        /// <summary>
        /// After the colour, font or size drop-down closes, focus returns to the editor so typing
        /// continues in the text.
        /// </summary>
        private void tbmNotes_AfterToolCloseup(object sender,
                                              Infragistics.Win.UltraWinToolbars.ToolDropdownEventArgs e)
        {
            switch (e.Tool.Key)
            {
                case "Color":
                case "Font":
                case "Font Size":
                    rtxtNotes.Focus();
                    break;
            }
        }

        /// <summary>
        /// Updates the toolbar from the formatting at the caret or selection. The same variable is
        /// reused: it first holds each style button in turn and is then reassigned by the alignment
        /// switch.
        /// </summary>
        private void rtxtNotes_SelectionChanged(object sender, EventArgs e)
        {
            StateButtonTool btnSelected = null;

            // The drop-down and close-up events are switched off while tool values are written,
            // and switched back on at the end of the method.
            tbmNotes.EventManager.SetEnabled(ToolbarEventIds.BeforeToolDropdown, false);
            tbmNotes.EventManager.SetEnabled(ToolbarEventIds.AfterToolCloseup, false);

            // SelectionFont is null when the selection spans several fonts. In that case the bold,
            // italic and underline states and the font name and size keep their previous values.
            if (rtxtNotes.SelectionFont != null)
            {
                btnSelected = (StateButtonTool)tbmNotes.Tools["Bold"];
                btnSelected.Checked = rtxtNotes.SelectionFont.Bold;

                btnSelected = (StateButtonTool)tbmNotes.Tools["Italic"];
                btnSelected.Checked = rtxtNotes.SelectionFont.Italic;

                btnSelected = (StateButtonTool)tbmNotes.Tools["Underline"];
                btnSelected.Checked = rtxtNotes.SelectionFont.Underline;

                ((FontListTool)tbmNotes.Tools["Font"]).Text = rtxtNotes.SelectionFont.Name;
                ((ComboBoxTool)tbmNotes.Tools["Font Size"]).Text = rtxtNotes.SelectionFont.Size.ToString();
            }
            // HorizontalAlignment has only these three values, so one of the align buttons is
            // always chosen here.
            switch (rtxtNotes.SelectionAlignment)
            {
                case HorizontalAlignment.Left:
                    btnSelected = (StateButtonTool)tbmNotes.Tools["Align Left"];
                    break;
                case HorizontalAlignment.Center:
                    btnSelected = (StateButtonTool)tbmNotes.Tools["Align Center"];
                    break;
                case HorizontalAlignment.Right:
                    btnSelected = (StateButtonTool)tbmNotes.Tools["Align Right"];
                    break;
            }

            // Checking one button is enough, because the three align buttons share the "Align"
            // option set.
            if (btnSelected != null)
                btnSelected.Checked = true;

            // Undo availability follows the text box after every selection change.
            tbmNotes.Tools["Undo"].SharedProps.Enabled = rtxtNotes.CanUndo;
            tbmNotes.EventManager.SetEnabled(ToolbarEventIds.BeforeToolDropdown, true);
            tbmNotes.EventManager.SetEnabled(ToolbarEventIds.AfterToolCloseup, true);
        }
    }
}
