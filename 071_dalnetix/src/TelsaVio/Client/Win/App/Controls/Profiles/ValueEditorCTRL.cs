/*
 * Renders one dynamic field item into a scrolling panel. It shows a caption label with optional
 * read-only, info and history icons. Below it goes either an editor that matches the item's value
 * type or a plain value label when the item cannot be edited. Assigning Item calls RefreshData,
 * which clears the panel and runs the dispLoad_ builders in order, passing a running top
 * coordinate by ref so each control stacks under the previous one. Each editor keeps the item in
 * its Tag and writes back through SetValue when validated, or on selection change for multi-value.
 * Dates become yyyy-MM-dd strings, multiple values are joined with "|", and blank input becomes
 * null. Errors in builders and handlers are caught and shown through AppSession.showErrorMessage
 * rather than thrown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.UltraWinSchedule;
using TelsaVio.Core.Values;
using Infragistics.Win.UltraWinGrid;
using System.Collections.Generic;
using Infragistics.Win.UltraWinEditors;
using System.Drawing;
using System.Linq;
using welvolor.dalnetix.Client.Win.Base.Controls;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.Misc;

namespace TelsaVio.Client.Win.App.Controls.Profiles
{
  /// <summary>
  /// Summary description for ValueEditorCTRL.
  /// </summary>
  public class ValueEditorCTRL : AppBaseUserControl
  {
    private welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL panBody;
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The item being displayed; RefreshData casts its Group without a null check, so RefreshData
    /// should only run once Item has been assigned.
    /// </summary>
    private DynFldItemVO _item = null;
    /// <summary>
    /// Horizontal offset for value controls, which are all placed at _labelWidth + 10.
    /// </summary>
    private int _labelWidth;
    private ImageList ilstMain;
    /// <summary>
    /// Width of the relation operator combo; when ShowRelation is true, date and numeric editors
    /// move right by this plus a 5-pixel gap, e.g. 40 + 5 = 45 pixels.
    /// </summary>
    private int _relationWidth = 40;
    /// <summary>
    /// When true, editors are built and enabled even if the group lacks the Write right or the item
    /// is read-only.
    /// </summary>
    private bool _overrideAllowEdit;
    private bool _showRelation;
    /// <summary>
    /// Last operator picked in the relation combo, copied from the combo's text when it is
    /// validated.
    /// </summary>
    private string _relation = "";

    #region Property Methods
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DynFldItemVO Item
    {
      get { return _item; }
      set
      {
        // Assigning null stores it but leaves the current controls in place; only a non-null item
        // triggers a rebuild.
        _item = value;
        if (_item != null)
        {
          RefreshData();
        }
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsDirty { get; set; }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool OverrideAllowEdit
    {
      // Builders read this while creating controls, so a change takes effect only at the next
      // RefreshData.
      get { return _overrideAllowEdit; }
      set { _overrideAllowEdit = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowRelation
    {
      // Read only while building date and numeric editors, so a change shows only after the next
      // RefreshData.
      get { return _showRelation; }
      set { _showRelation = value; }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string Relation
    {
      get { return _relation; }
      // Setting this does not change the relation combo; the combo overwrites it with its own text
      // when validated.
      set { _relation = value; }
    }
    #endregion

    #region Constructor Methods
    public ValueEditorCTRL()
    {
      // This call is required by the Designer.
      InitializeComponent();
      // Runs after the designer setup to give the control a transparent background.
      InitializeComponents();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The components container also owns every ToolTip created in dispLoad_Label, so those are
      // released here as well.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    public void RefreshData()
    {
      try
      {
        // Layout is suspended on both the control and the panel so the batch of added controls is
        // laid out once rather than after every add.
        SuspendLayout();
        panBody.SuspendLayout();

        // Removes the previous item's controls so repeated refreshes do not stack them in the
        // panel.
        panBody.Controls.Clear();

        // One item per control, so the index stays 0; it only feeds control names and tab indices.
        int itemNo = 0;
        // Running y position in pixels; each builder places its control here and moves it below
        // what it added.
        int topCoord = 4;

        DynFldItemVO tmp = _item;

        // The caption is added for every item, whether or not it can be edited.
        dispLoad_Label(itemNo, tmp, ref topCoord);

        // The editor path is taken when OverrideAllowEdit is set, or when the group grants Write
        // and the item is not read-only; e.g. Write granted but IsReadOnly true leads to the
        // read-only value label.
        if (_overrideAllowEdit || // override so yes
            // check if right ok
            (((DynFldGroupVO.AccessListItem)_item.Group).Right.HasRight(RightVO.Rights.Write) && !_item.IsReadOnly))
        {
          // Money and WholeNumber share the numeric builder; a value type not listed here gets
          // only the caption.
          switch (tmp.ValueType)
          {
            case DynFldItemVO.DynFldValueType.Text:
              dispLoad_Text(itemNo, tmp, ref topCoord);
              break;

            case DynFldItemVO.DynFldValueType.Date:
              dispLoad_Date(itemNo, tmp, ref topCoord);
              break;

            case DynFldItemVO.DynFldValueType.Money:
              dispLoad_Numeric(itemNo, tmp, ref topCoord);
              break;

            case DynFldItemVO.DynFldValueType.WholeNumber:
              dispLoad_Numeric(itemNo, tmp, ref topCoord);
              break;

            case DynFldItemVO.DynFldValueType.DropDown:
              dispLoad_DropDown(itemNo, tmp, ref topCoord);
              break;

            case DynFldItemVO.DynFldValueType.MultiValue:
              dispLoad_MultiValue(itemNo, tmp, ref topCoord);
              break;
          }
        }
        else // no right to edit
        {
          // Shows the current value as bold text, or a gray italic placeholder if unset.
          dispLoad_LabelValue(itemNo, tmp, ref topCoord);
        }

        panBody.ResumeLayout();
        ResumeLayout();
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// Builds the caption row. itemWidth starts at the control's width and loses 20 pixels for a
    /// read-only icon and 30 for an info icon. E.g. width 300 with both gives 250; the label moves
    /// right past the 16-pixel read-only icon to x = 26, putting the info icon at 26 + 250 + 3 =
    /// 279.
    /// </summary>
    private void dispLoad_Label(int pItmNo, DynFldItemVO pItem, ref int pTopCoord)
    {
      try
      {
        int itemWidth = Width;

        UltraLabel label = new UltraLabel();
        panBody.Controls.Add(label);
        // Placed 3 pixels below the running top so the text lines up with editors placed at the
        // top itself.
        label.Location = new Point(10, pTopCoord + 3);
        label.Name = "lblItm" + pItmNo;
        label.TabIndex = pItmNo;
        label.Text = pItem.Caption;
        if (pItem.Format.Bold) label.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;
        if (pItem.Format.Italic) label.Appearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
        if (pItem.Format.Underline) label.Appearance.FontData.Underline = Infragistics.Win.DefaultableBoolean.True;

        // The difference is added to the label's font size in points, so a negative value shrinks
        // the text.
        if (pItem.Format.FontSizeDifference != 0)
        {
          label.Appearance.FontData.SizeInPoints += pItem.Format.FontSizeDifference;
        }
        // Color.Empty means no color was chosen, leaving the label's default color.
        if (!pItem.Format.ForeColor.Equals(Color.Empty)) label.Appearance.ForeColor = pItem.Format.ForeColor;
        if (!pItem.Format.BackColor.Equals(Color.Empty)) label.Appearance.BackColor = pItem.Format.BackColor;

        // set read-only icon if needed
        if (!((DynFldGroupVO.AccessListItem)pItem.Group).Right.HasRight(RightVO.Rights.Write) || pItem.IsReadOnly)
        {
          PictureBox roPB = new PictureBox();
          panBody.Controls.Add(roPB);
          roPB.Name = "roItm" + pItmNo;
          roPB.Location = new Point(label.Left, pTopCoord + 1);
          roPB.SizeMode = PictureBoxSizeMode.AutoSize;
          // Uses the image at index 8 of ilstMain as the read-only marker.
          roPB.Image = ilstMain.Images[8];
          roPB.Cursor = Cursors.Help;

          // The tooltip is added to components so it is disposed with this control; AutoPopDelay
          // of 300000 ms keeps it visible for five minutes.
          ToolTip tip = new ToolTip(components);
          tip.AutomaticDelay = 10;
          tip.AutoPopDelay = 300000;
          tip.SetToolTip(roPB, LocalizeKey("msgReadOnly", "Read-only!"));
          tip.Active = true;

          // Moves the caption right so it starts just after the icon.
          label.Left = roPB.Left + roPB.Width;

          itemWidth -= 20; // take pic into msr
        }

        // A non-empty Text adds an info icon whose tooltip shows that text.
        if (!pItem.Text.Equals(""))
        {
          itemWidth -= 30;

          PictureBox pb = new PictureBox();
          panBody.Controls.Add(pb);
          pb.Name = "infoItm" + pItmNo;
          pb.Location = new Point(label.Left + itemWidth + 3, pTopCoord + 3);
          pb.SizeMode = PictureBoxSizeMode.AutoSize;
          pb.Image = ilstMain.Images[0];
          pb.Cursor = Cursors.Help;
          ToolTip tip = new ToolTip(components);
          tip.AutomaticDelay = 10;
          tip.AutoPopDelay = 300000;
          tip.SetToolTip(pb, pItem.Text);
          tip.Active = true;
        }

        // measured here as width + text width measured below
        // need to come after additions above to get correct width
        label.Size = new Size(itemWidth, 15);

        // compute acutal size (inc imag) - bit ugly...
        SizeF sz = (label.CreateGraphics()).MeasureString(label.Text, label.Font, label.Location, new StringFormat(StringFormatFlags.NoWrap));
        // Width becomes the measured caption width plus 15 pixels; e.g. text measuring 180.6 gives
        // 195. If that exceeds itemWidth, the next block caps it and shows the full caption as a
        // tooltip.
        label.Width = (int)sz.Width + 15;

        // this is for "" i.e. more stuff appended to label
        if (label.Width > itemWidth)
        {
          label.Width = itemWidth;
          label.Cursor = Cursors.Help;
          ToolTip tip1 = new ToolTip(components);
          tip1.AutomaticDelay = 10;
          tip1.AutoPopDelay = 300000;
          tip1.SetToolTip(label, pItem.Caption);
          tip1.Active = true;
        }

        // if show history allowed...
        if (pItem.ShowHistory && pItem.HasHistory)
        {
          PictureBox ivPb = new PictureBox();
          panBody.Controls.Add(ivPb);
          ivPb.Name = "showItmHistory" + pItmNo;
          // Placed 36 pixels from the panel's right edge and anchored right so it stays there when
          // the panel is resized.
          ivPb.Location = new Point(panBody.Width - 36, pTopCoord + 3);
          ivPb.SizeMode = PictureBoxSizeMode.AutoSize;
          ivPb.Image = ilstMain.Images[4];
          ivPb.Cursor = Cursors.Hand;
          ivPb.Anchor = AnchorStyles.Top | AnchorStyles.Right;
          ToolTip tip = new ToolTip(components);
          tip.AutomaticDelay = 10;
          tip.AutoPopDelay = 300000;
          tip.SetToolTip(ivPb, LocalizeKey("msgShowHistory", "Click here to view the item history..."));
          tip.Active = true;
        }

        // Moves the next control below the caption; e.g. top 4 gives label top 7 and height 15, so
        // the running top becomes 22.
        pTopCoord = label.Top + label.Height;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// Read-only display of the value, stretched from the value column to 20 pixels short of the
    /// panel's right edge and anchored to grow with it.
    /// </summary>
    private void dispLoad_LabelValue(int pItmNo, DynFldItemVO pItem, ref int pTopCoord)
    {
      try
      {
        UltraLabel label = new UltraLabel();
        panBody.Controls.Add(label);
        label.Location = new Point(_labelWidth + 10, pTopCoord + 3);
        label.Name = "lblItmVal" + pItmNo;
        label.Size = new Size(panBody.Width - label.Left - 20, 15);

        if (!pItem.IsValueSet)
        {
          label.Text = LocalizeKey("msgNoValue", "(n/a)");
          label.Appearance.FontData.Italic = Infragistics.Win.DefaultableBoolean.True;
          label.Appearance.ForeColor = Color.Gray;
        }
        else
        {
          label.Appearance.FontData.Bold = Infragistics.Win.DefaultableBoolean.True;

          // GetValueString supplies the displayed text for a set value.
          label.Text = pItem.GetValueString();
        }

        label.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        pTopCoord = label.Top + label.Height;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// Builds a text editor that grows with the panel; for Text items it becomes a 50-pixel-high
    /// multiline box that accepts Enter and shows both scrollbars.
    /// </summary>
    private void dispLoad_Text(int pItmNo, DynFldItemVO pItem, ref int pTopCoord)
    {
      try
      {
        UltraTextEditor txt = new UltraTextEditor();

        panBody.Controls.Add(txt);
        txt.Location = new Point(_labelWidth + 10, pTopCoord);
        txt.Size = new Size(220, 25);
        txt.Name = "valItm" + pItmNo;
        // Replaces the 220 from Size with a width that runs to 20 pixels before the panel's right
        // edge.
        txt.Width = panBody.Width - txt.Left - 20;
        if (pItem.ValueType == DynFldItemVO.DynFldValueType.Text)
        {
          txt.Height = 50;
          txt.Multiline = true;
          txt.AcceptsReturn = true;
          txt.Scrollbars = ScrollBars.Both;
        }
        txt.TabIndex = pItmNo;
        txt.UseFlatMode = Infragistics.Win.DefaultableBoolean.True;
        // DBNull.Value is passed to GetValue; if that comes back, ToString yields an empty string,
        // so the box shows blank.
        txt.Text = pItem.GetValue(DBNull.Value).ToString();
        // check rights
        txt.Enabled = _overrideAllowEdit || ((DynFldGroupVO.AccessListItem)pItem.Group).Right.HasRight(RightVO.Rights.Write);

        // The Tag links the control back to its item, which the Validated handler needs in order
        // to write the value.
        txt.Tag = pItem;

        txt.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        // register validated event...
        txt.Validated += new EventHandler(ctrlString_Validated);

        pTopCoord = txt.Top + txt.Height;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    private void dispLoad_Date(int pItmNo, DynFldItemVO pItem, ref int pTopCoord)
    {
      try
      {
        // The relation combo is placed at the same top coordinate, in the value column to the left
        // of the date editor.
        if (_showRelation)
        {
          dispLoad_Relation(pTopCoord);
        }

        var dt = new UltraCalendarCombo();

        panBody.Controls.Add(dt);
        // With a relation combo the editor starts at _labelWidth + 10 + 45, just past the combo.
        dt.Location = new Point(_labelWidth + 10 + (_showRelation ? _relationWidth + 5 : 0), pTopCoord);
        dt.Size = new Size(220, 25);
        dt.Name = "valItm" + pItmNo;
        dt.FlatMode = true;
        dt.Appearance.BorderColor = Color.Silver;
        dt.TabIndex = pItmNo;
        dt.Value = pItem.GetValue(DBNull.Value);
        // check rights
        dt.Enabled = _overrideAllowEdit || ((DynFldGroupVO.AccessListItem)pItem.Group).Right.HasRight(RightVO.Rights.Write);

        dt.Tag = pItem;

        // register validated event...
        dt.Validated += new EventHandler(ctrlDate_Validated);

        // Adds a 4-pixel gap below the date combo before the next control.
        pTopCoord = dt.Top + dt.Height + 4;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    private void dispLoad_Numeric(int pItmNo, DynFldItemVO pItem, ref int pTopCoord)
    {
      try
      {
        if (_showRelation)
        {
          dispLoad_Relation(pTopCoord);
        }

        var num = new UltraNumericEditor();

        panBody.Controls.Add(num);
        num.Location = new Point(_labelWidth + 10 + (_showRelation ? _relationWidth + 5 : 0), pTopCoord);
        // Without a relation combo the editor is 220 wide; with one it is 220 - 40 = 180, keeping
        // the pair near the same total width.
        if (!_showRelation)
        {
          num.Size = new Size(220, 25);
        }
        else
        {
          num.Size = new Size(220 - _relationWidth, 25);
        }
        num.Name = "valItm" + pItmNo;
        num.TabIndex = pItmNo;
        num.Nullable = true;
        // WholeNumber items take integers only; every other item here (Money) uses Double.
        num.NumericType = pItem.ValueType == DynFldItemVO.DynFldValueType.WholeNumber ? NumericType.Integer : NumericType.Double;
        num.SpinButtonDisplayStyle = Infragistics.Win.ButtonDisplayStyle.OnMouseEnter;
        num.MaskDisplayMode = Infragistics.Win.UltraWinMaskedEdit.MaskMode.IncludeLiterals;
        // check rights
        num.Enabled = _overrideAllowEdit || ((DynFldGroupVO.AccessListItem)pItem.Group).Right.HasRight(RightVO.Rights.Write);
        // Passing null lets the nullable editor show an empty box when no value is set.
        num.Value = pItem.GetValue(null);

        num.Tag = pItem;

        // register validated event...
        num.Validated += new EventHandler(ctrlNumeric_Validated);

        pTopCoord = num.Top + num.Height;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    private void dispLoad_DropDown(int pItmNo, DynFldItemVO pItem, ref int pTopCoord)
    {
      try
      {
        var drp = new UltraCombo();

        panBody.Controls.Add(drp);
        drp.Location = new Point(_labelWidth + 10, pTopCoord);
        drp.Size = new Size(220, 25);
        drp.Name = "valItm" + pItmNo;
        drp.TabIndex = pItmNo;
        drp.FlatMode = true;

        // LimitValuesToList makes the combo pick-only; otherwise free text may also be typed.
        drp.DropDownStyle = pItem.LimitValuesToList ? UltraComboStyle.DropDownList : UltraComboStyle.DropDown;

        // check rights
        drp.Enabled = _overrideAllowEdit || ((DynFldGroupVO.AccessListItem)pItem.Group).Right.HasRight(RightVO.Rights.Write);
        drp.Value = pItem.GetValue(null);

        drp.DataSource = pItem.getListValues();
        // Hides the column headers in the combo's drop-down grid.
        drp.DisplayLayout.Bands[0].ColHeadersVisible = false;
        drp.Tag = pItem;

        // register validated event...
        drp.Validated += new EventHandler(ctrlDropDown_Validated);

        pTopCoord = drp.Top + drp.Height;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    private void dispLoad_MultiValue(int pItmNo, DynFldItemVO pItem, ref int pTopCoord)
    {
      try
      {
        // Multi-select combo bound to the item's list values; changes are written back on each
        // selection change rather than on validation.
        MultiSelectComboCTRL mc = new MultiSelectComboCTRL();

        panBody.Controls.Add(mc);
        mc.Location = new Point(_labelWidth + 10, pTopCoord);
        mc.Name = "valItm" + pItmNo;
        mc.TabIndex = pItmNo;
        // check rights
        mc.Enabled = _overrideAllowEdit || ((DynFldGroupVO.AccessListItem)pItem.Group).Right.HasRight(RightVO.Rights.Write);
        // set data-source
        mc.DataSource = pItem.getListValues();

        mc.Size = new Size(220, 25);

        // The Tag lets ctrl_SelectionChanged find the item to update.
        mc.Tag = pItem;

        // register selection event...
        mc.SelectionChanged += ctrl_SelectionChanged;

        // needs to come after events hooked up
        mc.RefreshData();
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// Joins the selected value members with "|", e.g. A and C give "A|C"; an empty selection
    /// writes an empty string.
    /// </summary>
    private void ctrl_SelectionChanged(object sender, EventArgs e)
    {
      MultiSelectComboCTRL ctrl = sender as MultiSelectComboCTRL;
      ((DynFldItemVO)ctrl.Tag).SetValue(string.Join("|",
        ctrl.SelectedValueMembers.Cast<object>()
          .Select(p => p.ToString())
          .ToArray()));
    }

    /// <summary>
    /// Adds a pick-only combo of comparison operators; the first entry, an empty string, stands for
    /// no operator.
    /// </summary>
    private void dispLoad_Relation(int pTopCoord)
    {
      try
      {
        var cmb = new UltraComboEditor();

        panBody.Controls.Add(cmb);
        cmb.Location = new Point(_labelWidth + 10, pTopCoord);
        cmb.Name = "lstRelation";
        cmb.Width = _relationWidth;
        cmb.FlatMode = true;

        cmb.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;

        cmb.Items.Add("");
        cmb.Items.Add("=");
        cmb.Items.Add("<");
        cmb.Items.Add("<=");
        cmb.Items.Add(">");
        cmb.Items.Add(">=");
        cmb.Items.Add("<>");

        // Copies the chosen operator into Relation when the combo loses focus after validating.
        cmb.Validated += new EventHandler(ctrlRelation_Validated);
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// Column 1 holds a checked flag and column 0 the value; selecting a row flips its flag, then
    /// the combo value is rebuilt.
    /// </summary>
    private void ctrlMultiValue_RowSelect(object sender, RowSelectedEventArgs e)
    {
      if (e.Row != null && e.Row.Cells != null && e.Row.Cells.Count > 0)
      {
        // set value to opposite
        e.Row.Cells[1].Value = !(bool)e.Row.Cells[1].Value;
      }

      reCalcValue(e.Owner as UltraCombo);
    }

    /// <summary>
    /// Rebuilds the combo value from checked rows, e.g. (A, true), (B, false), (C, true) gives
    /// "A|C". The handler is detached while Value is assigned so it cannot run again from inside.
    /// </summary>
    private void reCalcValue(UltraCombo pCombo)
    {
      pCombo.RowSelected -= ctrlMultiValue_RowSelect;

      var ary = new List<string>();

      foreach (UltraGridRow r in pCombo.Rows)
      {
        if ((bool)r.Cells[1].Value)
        {
          ary.Add(r.Cells[0].Value.ToString());
        }
      }

      pCombo.Value = string.Join("|", ary.ToArray());

      pCombo.RowSelected += ctrlMultiValue_RowSelect;
    }

    /// <summary>
    /// Loads an image from database bytes, or from the file path when the bytes are null, and draws
    /// it into a new 16x16 bitmap.
    /// </summary>
    private Bitmap getImage(byte[] pImage, string pIconFile)
    {
      try
      {
        Bitmap img;

        if (pImage == null)
        {
          img = new Bitmap(pIconFile);
        }
        else
        {
          // create bitmap from icon data from db
          img = new Bitmap(new System.IO.MemoryStream(pImage));
        }

        // The image is drawn scaled into a fresh 16x16 bitmap to match ilstMain's 16x16 image
        // size.
        Bitmap bmp = new Bitmap(16, 16);
        using (Graphics g = Graphics.FromImage(bmp))
        {
          g.DrawImage(img, 0, 0, 16, 16);
        }

        return bmp;
      }
      catch
      {
        // Any load or draw error returns null instead of throwing.
        return null;
      }
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ValueEditorCTRL));
      this.panBody = new welvolor.dalnetix.Client.Win.Base.Controls.ImprovedPanelCTRL();
      this.ilstMain = new System.Windows.Forms.ImageList(this.components);
      this.SuspendLayout();
      // 
      // panBody
      // 
      this.panBody.AutoScroll = true;
      this.panBody.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panBody.Location = new System.Drawing.Point(0, 0);
      this.panBody.Name = "panBody";
      this.panBody.Size = new System.Drawing.Size(144, 40);
      this.panBody.TabIndex = 2;
      // 
      // ilstMain
      // 
      this.ilstMain.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.ilstMain.ImageSize = new System.Drawing.Size(16, 16);
      this.ilstMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstMain.ImageStream")));
      this.ilstMain.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // ValueEditorCTRL
      // 
      this.Controls.Add(this.panBody);
      this.Name = "ValueEditorCTRL";
      this.Size = new System.Drawing.Size(144, 40);
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Called from the constructor after InitializeComponent; errors are shown instead of thrown.
    /// </summary>
    private void InitializeComponents()
    {
      try
      {
        // The style must be enabled before assigning a transparent BackColor, which WinForms
        // rejects otherwise.
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        this.BackColor = System.Drawing.Color.Transparent;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    private void InitializeToolbarsManagers()
    {
    }

    /// <summary>
    /// updates the item-value when validated
    /// </summary>
    private void ctrlString_Validated(object sender, EventArgs e)
    {
      try
      {
        // The cast assumes this handler is attached only to UltraTextEditor controls.
        UltraTextEditor ctrl = (UltraTextEditor)sender;
        if (ctrl.Tag != null)
        {
          ((DynFldItemVO)ctrl.Tag).SetValue(ctrl.Text);
        }
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// updates the item-value when validated
    /// </summary>
    private void ctrlDate_Validated(object sender, EventArgs e)
    {
      try
      {
        // Writes the date as a string with a four-digit year, two-digit month and two-digit day;
        // an empty combo or any non-DateTime value writes null.
        UltraCalendarCombo ctrl = (UltraCalendarCombo)sender;

        DynFldItemVO item = ctrl.Tag as DynFldItemVO;
        if (item != null)
        {
          DateTime? date = ctrl.Value as DateTime?;
          item.SetValue(date.HasValue ? date.Value.ToString("yyyy-MM-dd") : null);
        }
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// updates the item-value when validated
    /// </summary>
    private void ctrlNumeric_Validated(object sender, EventArgs e)
    {
      try
      {
        UltraNumericEditor ctrl = (UltraNumericEditor)sender;
        if (ctrl.Tag != null)
        {
          // A null or empty value clears the item with null; otherwise the value's ToString,
          // formatted in the current culture, is stored.
          if (ctrl.Value == null || ctrl.Value.ToString().Equals(""))
          {
            ((DynFldItemVO)ctrl.Tag).SetValue(null);
          }
          else
          {
            ((DynFldItemVO)ctrl.Tag).SetValue(ctrl.Value.ToString());
          }
        }
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// updates the item-value when validated
    /// </summary>
    private void ctrlDropDown_Validated(object sender, EventArgs e)
    {
      try
      {
        UltraCombo ctrl = (UltraCombo)sender;
        if (ctrl.Tag != null)
        {
          // Same rule as the numeric handler: a null or empty selection clears the item, anything
          // else is stored as its string.
          if (ctrl.Value == null || ctrl.Value.ToString().Equals(""))
          {
            ((DynFldItemVO)ctrl.Tag).SetValue(null);
          }
          else
          {
            ((DynFldItemVO)ctrl.Tag).SetValue(ctrl.Value.ToString());
          }
        }
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// Writes null when no row's flag in column 1 is set; otherwise it writes the combo's Value,
    /// which reCalcValue keeps as the "|"-joined list.
    /// </summary>
    private void ctrlMultiValue_Validated(object sender, EventArgs e)
    {
      try
      {
        UltraCombo ctrl = (UltraCombo)sender;
        if (ctrl.Tag != null)
        {
          bool allEmpty = true;
          foreach (UltraGridRow row in ctrl.Rows)
          {
            if ((bool)row.Cells[1].Value)
            {
              allEmpty = false;
              break;
            }
          }

          if (allEmpty)
          {
            ((DynFldItemVO)ctrl.Tag).SetValue(null); // use the ctrl id value
          }
          else
          {
            ((DynFldItemVO)ctrl.Tag).SetValue(ctrl.Value.ToString());
          }
        }
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }

    /// <summary>
    /// updates the item-value when validated
    /// </summary>
    private void ctrlRelation_Validated(object sender, EventArgs e)
    {
      try
      {
        UltraComboEditor ctrl = (UltraComboEditor)sender;
        // Stores the combo's text, which is the empty string when no operator is picked.
        _relation = ctrl.Text;
      }
      catch (Exception ex)
      {
        AppSession.showErrorMessage(ex);
      }
    }
  }
}
