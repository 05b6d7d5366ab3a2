/*
 * A WinForms row control for one binary-data profile value, showing its change date and file name
 * with show, pick-file and delete buttons. Setting UPValue calls RefreshData, which fills the
 * name, date and tooltip from the value and enables controls depending on whether it has Data.
 * Picking a file writes the chosen path into the value, marks it dirty and changed, raises
 * BinaryDataChanged and refreshes. Show starts an asynchronous download by Data.Id and moves the
 * progress bar from callbacks that are marshalled to the UI thread, while delete only flags the
 * value and raises DeleteRequired.
 */
using welvolor.Common.Utils;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Core.Values;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Core.Values;
using dalnetix.Client.Win.SharedResources;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinProgressBar;
using Infragistics.Win.UltraWinToolTip;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace welvolor.dalnetix.Client.Win.App.Controls.Profiles
{
    public class UserProfilesBinaryDataSubItemCTRL : AppBaseUserControl
  {
    private UserProfileValueVO _upValue;
    private string _filePath = "";
    private string _redStyleName = "PersonSearch_red_fields";
    private UltraToolTipInfo fileToolTipInfo;
    private IContainer components;
    private UltraToolTipManager ttManager;
    private UltraProgressBar progressBar;
    private TableLayoutPanel tableLayoutPanel1;
    private UltraTextEditor txtChangeDate;
    private UltraButton btnPickFile;
    private UltraButton btnShow;
    public UltraButton btnDelete;
    private UltraTextEditor teName;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string FilePath
    {
      get => this._filePath;
      set => this._filePath = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public DateTime ChangeDate
    {
      // DateTime.MinValue stands for no date and shows as empty text; any other date is shown as a
      // short date in the current culture.
      set => ((Control) this.txtChangeDate).Text = value == DateTime.MinValue ? string.Empty : value.ToShortDateString();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string FileName
    {
      get => ((Control) this.teName).Text;
      set => ((Control) this.teName).Text = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public UserProfileValueVO UPValue
    {
      get => this._upValue;
      set
      {
        this._upValue = value;
        this.RefreshData();
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public string RedStyleName
    {
      get => this._redStyleName;
      set => this._redStyleName = value;
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Editable
    {
      // True only when all three controls are enabled; btnShow is governed separately through
      // Viewable.
      get => ((Control) this.teName).Enabled && ((Control) this.btnDelete).Enabled && ((Control) this.btnPickFile).Enabled;
      set
      {
        ((Control) this.teName).Enabled = value;
        ((Control) this.btnDelete).Enabled = value;
        ((Control) this.btnPickFile).Enabled = value;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public bool Viewable
    {
      get => ((Control) this.btnShow).Enabled;
      set => ((Control) this.btnShow).Enabled = value;
    }

    public event EventHandler BinaryDataChanged;

    /// <summary>
    /// The handler is copied to a local first, so an unsubscribe between the null check and the
    /// call cannot leave a null delegate to invoke.
    /// </summary>
    protected virtual void OnBinaryDataChanged(EventArgs e)
    {
      EventHandler binaryDataChanged = this.BinaryDataChanged;
      if (binaryDataChanged == null)
        return;
      binaryDataChanged((object) this, e);
    }

    public event EventHandler DeleteRequired;

    protected virtual void OnDeleteRequired(EventArgs e)
    {
      EventHandler deleteRequired = this.DeleteRequired;
      if (deleteRequired == null)
        return;
      deleteRequired((object) this, e);
    }

    public UserProfilesBinaryDataSubItemCTRL()
    {
      this.InitializeComponent();
      // Runs after InitializeComponent because it configures the controls that call creates.
      this.InitializeComponents();
    }

    public void InitializeComponents()
    {
      // In the designer the placeholder texts from InitializeComponent stay as they are.
      if (this.IsDesignMode)
        return;
      WinFormStyleHelper.Instance.LoadResources((Control) this);
      this.localizeUserControlControls((UserControl) this);
      this.ttManager.GetUltraToolTip((Control) this.btnPickFile).ToolTipText = SharedStringsHelper.Text("UP_BinData_PickFile", "Click this button to pick file. You can save this file to database by Save button after choosing file.");
      this.fileToolTipInfo = this.ttManager.GetUltraToolTip((Control) this.btnShow);
      this.fileToolTipInfo.ToolTipText = SharedStringsHelper.Text("btnRun", "Show");
      this.fileToolTipInfo = this.ttManager.GetUltraToolTip((Control) this.btnDelete);
      this.fileToolTipInfo.ToolTipText = SharedStringsHelper.Text("btnDeleteToolTip", "Delete selected item");
      // fileToolTipInfo is reused for each button and ends up holding teName's tooltip, which
      // RefreshData later overwrites with the value's Note.
      this.fileToolTipInfo = this.ttManager.GetUltraToolTip((Control) this.teName);
      this.fileToolTipInfo.ToolTipText = ((Control) this.teName).Text;
      ((ControlBase) this.btnDelete).Appearance.Image = (object) ImageListFRM.Instance.ilstGetImageFromName("Delete.png");
      ((ControlBase) this.btnPickFile).Appearance.Image = (object) ImageListFRM.Instance.ilstGetImageFromName("Upload.png");
      ((ControlBase) this.btnShow).Appearance.Image = (object) ImageListFRM.Instance.ilstGetImageFromName("Detail.png");
      ((Control) this.btnPickFile).Text = "";
    }

    public void EnableForRead() => ((Control) this.btnShow).Enabled = true;

    public void RefreshData()
    {
      // With no value, whatever was shown before stays on screen.
      if (this.UPValue == null)
        return;
      // Value holds a full path, of which only the file name is shown, e.g. "C:\docs\a.pdf"
      // becomes "a.pdf".
      this.FileName = Path.GetFileName(this.UPValue.Value);
      this.ChangeDate = this.UPValue.ChangedDate;
      // fileToolTipInfo is only assigned in InitializeComponents, so this relies on that method
      // having run outside design mode.
      this.fileToolTipInfo.ToolTipText = this.UPValue.Note;
      // Without data the name and show button are disabled; with data btnShow is not re-enabled
      // here but through Viewable, EnableForRead or a file pick.
      if (this.UPValue.Data == null)
      {
        ((Control) this.teName).Enabled = false;
        ((Control) this.btnShow).Enabled = false;
      }
      else
      {
        ((Control) this.teName).Enabled = true;
        ((Control) this.progressBar).Text = "Downloading: " + (this.UPValue.UPItem != null ? this.UPValue.UPItem.Name : "");
      }
    }

    private void imgView_Click(object sender, EventArgs e)
    {
      // Nothing can be downloaded for a value without data or with a freshly picked, unsaved file,
      // whose Id is Guid.Empty.
      if (this._upValue.Data == null || this._upValue.Data.Id == Guid.Empty)
        return;
      ((Control) this.progressBar).Dock = DockStyle.Fill;
      ((Control) this.progressBar).Visible = true;
      this.progressBar.Value = 0;
      // Progress callbacks may arrive on a worker thread; the handler below marshals them to the
      // UI thread.
      UserProfileServices.DownloadFileAsync(this._upValue.Data.Id, this._upValue.Value, true, new EventHandler<UserProfileServices.BinaryDataOperationProgressChangedEventArgs>(this.upService_BinaryDataOperationProgressChanged));
    }

    private void upService_BinaryDataOperationProgressChanged(object sender, dalnetix.Client.Win.App.Services.UserProfileServices.BinaryDataOperationProgressChangedEventArgs e)
    {
      Action action = (Action) (() =>
      {
        this.progressBar.Value = e.PercentComplete;
        ((Control) this.progressBar).Refresh();
        // The bar hides on completion at 100 percent or on failure, revealing the table row again.
        if (e.PercentComplete == 100 || e.Failed)
          ((Control) this.progressBar).Visible = false;
      });
      // BeginInvoke queues the update without blocking the calling thread.
      if (this.InvokeRequired)
        this.BeginInvoke(action);
      else
        action();
    }

    private void btnPickFile_Click(object sender, EventArgs e)
    {
      try
      {
        OpenFileDialog openFileDialog = new OpenFileDialog();
        openFileDialog.Multiselect = false;
        openFileDialog.Title = SharedStringsHelper.Text("UP_selectFile", "Select a file please");
        openFileDialog.Multiselect = false;
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
          // A new data object gets Guid.Empty, which imgView_Click treats as not yet downloadable.
          if (this.UPValue.Data == null)
            this.UPValue.Data = new UserProfileValueBinaryDataVO(Guid.Empty);
          this._upValue.Value = openFileDialog.FileName;
          this._upValue.Data.Name = openFileDialog.FileName;
          this._upValue.SetDirty();
          this._upValue.DataChanged = true;
          ((Control) this.btnShow).Enabled = true;
          this.OnBinaryDataChanged(e);
        }
        else
          return;
        // Reached only after a file was chosen; a cancelled dialog returns without refreshing.
        this.RefreshData();
      }
      catch
      {
        // Any exception in this block shows this message, including one thrown by a
        // BinaryDataChanged subscriber.
        int num = (int) AppMessageBox.Show(SharedStringsHelper.Text("UP_cantOpenFile", "Unable to open file"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
    }

    /// <summary>
    /// Copies the edited text back into Value, replacing the full path stored by a file pick.
    /// </summary>
    private void teName_Validated(object sender, EventArgs e) => this._upValue.Value = ((Control) this.teName).Text;

    private void btnDelete_Click(object sender, EventArgs e)
    {
      // The control does not remove itself; it only flags the value and raises DeleteRequired.
      this.UPValue.IsForDelete = true;
      this.OnDeleteRequired(e);
    }

    protected override void Dispose(bool disposing)
    {
      // components owns the tooltip manager, so disposing it releases the tooltips.
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = (IContainer) new System.ComponentModel.Container();
      this.ttManager = new UltraToolTipManager(this.components);
      this.progressBar = new UltraProgressBar();
      this.tableLayoutPanel1 = new TableLayoutPanel();
      this.btnDelete = new UltraButton();
      this.txtChangeDate = new UltraTextEditor();
      this.btnPickFile = new UltraButton();
      this.btnShow = new UltraButton();
      this.teName = new UltraTextEditor();
      this.tableLayoutPanel1.SuspendLayout();
      ((ISupportInitialize) this.txtChangeDate).BeginInit();
      ((ISupportInitialize) this.teName).BeginInit();
      this.SuspendLayout();
      this.ttManager.ContainingControl = (Control) this;
      this.ttManager.DisplayStyle = ToolTipDisplayStyle.Default;
      this.progressBar.Location = new Point(0, 0);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new Size(10, 21);
      this.progressBar.TabIndex = 0;
      this.progressBar.Text = "[Formatted]";
      this.progressBar.Visible = false;
      this.tableLayoutPanel1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.tableLayoutPanel1.ColumnCount = 5;
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
      this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 31f));
      this.tableLayoutPanel1.Controls.Add((Control) this.btnDelete, 4, 0);
      this.tableLayoutPanel1.Controls.Add((Control) this.txtChangeDate, 0, 0);
      this.tableLayoutPanel1.Controls.Add((Control) this.btnPickFile, 3, 0);
      this.tableLayoutPanel1.Controls.Add((Control) this.btnShow, 2, 0);
      this.tableLayoutPanel1.Controls.Add((Control) this.teName, 1, 0);
      this.tableLayoutPanel1.Location = new Point(0, 2);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 1;
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
      this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
      this.tableLayoutPanel1.Size = new Size(2096, 29);
      this.tableLayoutPanel1.TabIndex = 6;
      this.btnDelete.AutoSize = true;
      this.btnDelete.Location = new Point(802, 3);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new Size(10, 10);
      this.btnDelete.TabIndex = 5;
      this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
      this.txtChangeDate.Location = new Point(3, 3);
      this.txtChangeDate.Name = "txtChangeDate";
      ((EditorButtonControlBase) this.txtChangeDate).ReadOnly = true;
      this.txtChangeDate.Size = new Size(75, 21);
      this.txtChangeDate.TabIndex = 1;
      this.txtChangeDate.Text = "[Upload date]";
      this.btnPickFile.AutoSize = true;
      this.btnPickFile.Location = new Point(739, 3);
      this.btnPickFile.Name = "btnPickFile";
      this.btnPickFile.Size = new Size(57, 23);
      this.btnPickFile.TabIndex = 4;
      this.btnPickFile.Text = "";
      this.btnPickFile.Click += new EventHandler(this.btnPickFile_Click);
      this.btnShow.AutoSize = true;
      this.btnShow.Location = new Point(690, 3);
      this.btnShow.Name = "btnShow";
      this.btnShow.Size = new Size(43, 23);
      this.btnShow.TabIndex = 3;
      this.btnShow.Text = "";
      this.btnShow.Click += new EventHandler(this.imgView_Click);
      this.teName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      this.teName.Location = new Point(84, 3);
      this.teName.Name = "teName";
      ((EditorButtonControlBase) this.teName).ReadOnly = true;
      this.teName.Size = new Size(600, 21);
      this.teName.ShowOverflowIndicator = true;
      this.teName.TabIndex = 2;
      this.teName.Text = "[File Name]";
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Controls.Add((Control) this.progressBar);
      this.Controls.Add((Control) this.tableLayoutPanel1);
      this.Name = nameof (UserProfilesBinaryDataSubItemCTRL);
      this.Padding = new Padding(0, 2, 0, 0);
      this.Size = new Size(2096, 31);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      ((ISupportInitialize) this.txtChangeDate).EndInit();
      ((ISupportInitialize) this.teName).EndInit();
      this.ResumeLayout(false);
    }
  }
}
