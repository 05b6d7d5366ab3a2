/*
 * Shows a details-view list with optional check boxes above an OK/Cancel strip docked at the
 * bottom, and lets the user drag the selected rows out of the list. Callers reach the list through
 * MainList. The HideOkButton and ShowCheckBoxes properties store the flag and push it straight
 * onto the matching control. Pressing the mouse on the list with rows selected starts a drag that
 * carries the rows' Tag values as one comma-separated string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using welvolor.dalnetix.Client.Win.Base.Controls;

namespace TelsaVio.Client.Win.App.Forms.Finance.Contract;

public class ExpenceTypeSelectorFRM : Form
{
    private bool _hideOkButton;

    private ImprovedPanelCTRL panCommands;

    private UltraButton cmdOk;

    private UltraButton cmdCancel;

    private ListView lvwMain;

    private ColumnHeader colKey;

    private ColumnHeader colCheck;

    private bool _showCheckBoxes = true;

    private Container components;

    public ListView MainList => lvwMain;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool HideOkButton
    {
        get
        {
            return _hideOkButton;
        }
        set
        {
            _hideOkButton = value;
            // Hiding OK leaves Cancel as the only command button.
            cmdOk.Visible = !value;
        }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool ShowCheckBoxes
    {
        get
        {
            return _showCheckBoxes;
        }
        set
        {
            _showCheckBoxes = value;
            lvwMain.CheckBoxes = value;
        }
    }

    public ExpenceTypeSelectorFRM()
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        ListViewItem listViewItem = new ListViewItem(new string[2] { "NEUROL", "1234567890" }, -1);
        ListViewItem listViewItem2 = new ListViewItem(new string[2] { "CITALEC", "7654321098" }, -1);
        panCommands = new ImprovedPanelCTRL();
        cmdCancel = new UltraButton();
        cmdOk = new UltraButton();
        lvwMain = new ListView();
        colCheck = new ColumnHeader();
        colKey = new ColumnHeader();
        panCommands.SuspendLayout();
        SuspendLayout();
        panCommands.Controls.Add(cmdCancel);
        panCommands.Controls.Add(cmdOk);
        panCommands.Dock = DockStyle.Bottom;
        panCommands.Location = new Point(0, 250);
        panCommands.Name = "panCommands";
        panCommands.Size = new Size(299, 33);
        panCommands.TabIndex = 6;
        cmdCancel.DialogResult = DialogResult.Cancel;
        cmdCancel.Location = new Point(230, 7);
        cmdCancel.Name = "cmdCancel";
        cmdCancel.Size = new Size(60, 21);
        cmdCancel.TabIndex = 4;
        cmdCancel.Text = "Cancel";
        cmdCancel.Click += new EventHandler(cmdCancel_Click);
        cmdOk.DialogResult = DialogResult.OK;
        cmdOk.Location = new Point(160, 7);
        cmdOk.Name = "cmdOk";
        cmdOk.Size = new Size(60, 21);
        cmdOk.TabIndex = 3;
        cmdOk.Text = "OK";
        lvwMain.Columns.AddRange(new ColumnHeader[2] { colCheck, colKey });
        lvwMain.Dock = DockStyle.Fill;
        lvwMain.FullRowSelect = true;
        lvwMain.HideSelection = false;
        listViewItem.StateImageIndex = 0;
        listViewItem2.Checked = true;
        listViewItem2.StateImageIndex = 1;
        lvwMain.Items.AddRange(new ListViewItem[2] { listViewItem, listViewItem2 });
        lvwMain.Location = new Point(0, 0);
        lvwMain.Name = "lvwMain";
        lvwMain.Size = new Size(299, 250);
        lvwMain.TabIndex = 7;
        lvwMain.UseCompatibleStateImageBehavior = false;
        lvwMain.View = View.Details;
        lvwMain.MouseDown += new MouseEventHandler(lvwMain_MouseDown);
        lvwMain.Click += new EventHandler(lvwMain_Click);
        colCheck.Text = "N\u00e1kladov\u00e9 st\u0159edisko";
        colCheck.Width = 175;
        colKey.Text = "K\u00f3d";
        colKey.TextAlign = HorizontalAlignment.Center;
        colKey.Width = 110;
        AutoScaleBaseSize = new Size(5, 13);
        ClientSize = new Size(299, 283);
        Controls.Add(lvwMain);
        Controls.Add(panCommands);
        FormBorderStyle = FormBorderStyle.SizableToolWindow;
        Name = "ExpenceTypeSelectorFRM";
        Text = "Selector";
        panCommands.ResumeLayout(false);
        ResumeLayout(false);
    }

    private void lvwMain_MouseDown(object sender, MouseEventArgs e)
    {
        string text = "";
        if (lvwMain.SelectedItems.Count > 0)
        {
            foreach (ListViewItem selectedItem in lvwMain.SelectedItems)
            {
                // A comma goes before every tag except the first, so tags "A" and "B" yield "A,B".
                text += (text.Equals("") ? "" : ",");
                text += selectedItem.Tag.ToString();
            }
            // DoDragDrop blocks until the drop completes or is cancelled.
            lvwMain.DoDragDrop(text, DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move);
        }
    }

    private void cmdCancel_Click(object sender, EventArgs e)
    {
        Close();
    }

    private void lvwMain_Click(object sender, EventArgs e)
    {
    }
}
