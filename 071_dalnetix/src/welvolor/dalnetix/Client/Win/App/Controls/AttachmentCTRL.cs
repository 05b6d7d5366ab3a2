/*
 * A WinForms user control that shows attachment rows in an Infragistics grid, bound through a
 * binding source to a filtered copy of the list that leaves out rows marked for delete. Users add
 * files, replace or delete a row's file, or open it, using the picker and the grid's cell buttons;
 * these actions only set flags on the rows until SaveAttachments sends deletes and uploads through
 * UserProfileServices and prunes the list. Events tell the host about count changes, file
 * replacement, delete requests and server results. Opening a stored file starts a download whose
 * progress callback updates the Progress column on the UI thread, and a rebind triggers a lookup
 * of missing file sizes.
 */
using welvolor.dalnetix.Client.Win.Base.Forms;
using welvolor.dalnetix.Client.Win.Base.Forms.Dialogs;
using welvolor.dalnetix.Client.Win.App.Services;
using welvolor.dalnetix.Client.Win.App.Tools;
using welvolor.dalnetix.Core.Values;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Core;
using Seltevan.Common.Utils;
using TelsaVio.Client.Win.Base.Services;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WebClient.Mobile.Queries.Tools;

namespace welvolor.dalnetix.Client.Win.App.Controls
{
    public partial class AttachmentCTRL : UserControl
    {
        /// <summary>
        /// Backing fields for CanEdit and CanDelete; their setters apply the column visibility at
        /// once, and ultraGrid1_InitializeLayout applies it again whenever the grid lays out.
        /// </summary>
        private bool canEdit;
        private bool canDelete;

        /// <summary>
        /// Holds every row, including those marked IsForDelete; the grid only ever receives the
        /// filtered copy from AttachmentsWithoutForDelete.
        /// </summary>
        private List<AttachmentRow> _attachments = new List<AttachmentRow>();

        public AttachmentCTRL()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter returns the live list, so callers who add to it directly must call
        /// RefreshData themselves. The setter rebinds the grid and raises AttachmentsCountChanged
        /// only when the count differs. For example, swapping a 3-row list for another 3-row list
        /// raises no event even though the rows differ. Setting null makes the filter in
        /// RefreshData throw.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<AttachmentRow> Attachments
        {
            get { return _attachments; }
            set
            {
                int count = _attachments.Count;

                _attachments = value;

                RefreshData();

                if (_attachments.Count != count)
                {
                    OnAttachmentsCountChanged(new EventArgs());
                }
            }
        }


        /// <summary>
        /// ToList builds a new list on each call, so the grid is bound to a snapshot; flipping
        /// IsForDelete on a row hides it only after the next RefreshData.
        /// </summary>
        public IEnumerable<AttachmentRow> AttachmentsWithoutForDelete
        {
            get { return Attachments.Where(a => !a.IsForDelete).ToList(); }
        }

        /// <summary>
        /// Null when the binding source has no current item.
        /// </summary>
        public AttachmentRow SelectedAttachmentRow
        {
            get { return attachmentRowBindingSource1.Current as AttachmentRow; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanEdit
        {
            get { return canEdit; }
            set
            {
                canEdit = value;
                // Bands[0] is the single AttachmentRow band configured in the designer.
                ultraGrid1.DisplayLayout.Bands[0].Columns["btnPickFile"].Hidden = !canEdit;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanDelete
        {
            get { return canDelete; }
            set
            {
                canDelete = value;
                // The delete column can still reappear in ultraGrid1_InitializeLayout if any
                // visible row has CanDelete set to true.
                ultraGrid1.DisplayLayout.Bands[0].Columns["btnDelete"].Hidden = !canDelete;
            }
        }

        public void RefreshData()
        {
            // Assigning DataSource raises DataSourceChanged, which runs AttachmentsChanged to
            // fetch any missing file sizes.
            attachmentRowBindingSource1.DataSource = AttachmentsWithoutForDelete;
            updateFileNameWidth();
        }

        /// <summary>
        /// Each chosen path becomes a row flagged IsNew with a fresh BinaryDataId; that id is the
        /// key later used for upload, progress lookup and size lookup. Nothing is sent to the
        /// server here. Any exception, including one from the dialog, ends in a generic error box.
        /// </summary>
        public void BrowseForAttachments()
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Multiselect = true;
                dialog.Title = SharedStringsHelper.Text("UP_selectFile", "Select a file please");
                dialog.Multiselect = true;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    List<AttachmentRow> newAttachments = new List<AttachmentRow>();
                    foreach (string filePath in dialog.FileNames)
                    {
                        AttachmentRow attRow = new AttachmentRow();
                        attRow.FilePath = filePath;
                        attRow.IsNew = true;
                        attRow.BinaryDataId = Guid.NewGuid();

                        newAttachments.Add(attRow);
                    }

                    // The rows are appended to the existing list instead of going through the
                    // Attachments setter, which is why the rebind and the count event below are
                    // called explicitly.
                    Attachments.AddRange(newAttachments);

                    RefreshData();

                    OnAttachmentsCountChanged(new EventArgs());
                }
            }
            catch
            {
                AppMessageBox.Show(Strings.UP_cantOpenFile, Strings.titError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Sorts each row into one of four cases. A stored row marked for delete is deleted at the
        /// server and dropped on success. A new row marked for delete is only dropped. A new or
        /// changed row is uploaded from FilePath. A row that is not flagged is left alone. Rows
        /// whose delete or upload failed keep their flags, so the next call retries them. The grid
        /// snapshot is not rebound here.
        /// </summary>
        public void SaveAttachments()
        {
            if (Attachments.Count == 0)
                return;

            // Removals are collected and applied after the loop because removing from Attachments
            // while enumerating it would throw.
            List<AttachmentRow> attRowsToRemove = new List<AttachmentRow>();

            foreach (AttachmentRow a in Attachments)
            {
                // The server copy is deleted for rows already stored; new rows marked for delete
                // are only dropped from the list.
                if (a.IsForDelete && !a.IsNew)
                {
                    // The delete is sent under the login name of the session's data owner user.
                    bool result = new UserProfileServices().DeleteBinaryData(a.BinaryDataId, AppSession.Instance.DataOwnerUser.Values.LoginName);

                    if (!result)
                    {
                        AppMessageBox.Show(string.Format(SharedStringsHelper.Text("UP_cantDeleteFile", "Unable to delete file: {0}"), a.FileName), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        OnAfterBinaryDataDeletedAtServer(new AttachmentEventArgs(a));
                        attRowsToRemove.Add(a);
                    }
                }
                else if (a.IsForDelete)
                {
                    attRowsToRemove.Add(a);
                }
                else if (a.IsNew || a.DataChanged)
                {
                    bool result = new UserProfileServices().UploadBinaryData(a.BinaryDataId, a.FilePath);

                    if (!result)
                    {
                        AppMessageBox.Show(string.Format(SharedStringsHelper.Text("UP_cantSaveFile", "Unable to save file: {0}"), a.FileName), "Warning", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // A new row whose upload failed is dropped from the list, so the record does
                        // not keep a reference to data the server never received.
                        if (a.IsNew)
                            attRowsToRemove.Add(a);
                    }
                    else
                    {
                        // The event fires before the flags are cleared, so handlers still see
                        // IsNew or DataChanged set to true.
                        OnAfterBinaryDataUpdatedAtServer(new AttachmentEventArgs(a));

                        // Clearing both flags makes later saves skip this row until it is changed
                        // again.
                        a.DataChanged = false;
                        a.IsNew = false;
                    }
                }
            }

            foreach (AttachmentRow a in attRowsToRemove)
            {
                Attachments.Remove(a);
            }
        }


        #region Events

        public event EventHandler AttachmentsCountChanged;
        /// <summary>
        /// The On* raisers are protected virtual, so a derived control can intercept any
        /// notification before its subscribers run.
        /// </summary>
        protected virtual void OnAttachmentsCountChanged(EventArgs e)
        {
            AttachmentsCountChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Handlers may reject a replacement by setting DataChanged back to false;
        /// btnPickFile_Clicked then restores the previous FilePath.
        /// </summary>
        public event AttachmentEventHandler BinaryDataChanged;
        protected virtual void OnBinaryDataChanged(AttachmentEventArgs e)
        {
            BinaryDataChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raised after IsForDelete is set and before the grid is rebound.
        /// </summary>
        public event AttachmentEventHandler DeleteRequired;
        protected virtual void OnDeleteRequired(AttachmentEventArgs e)
        {
            DeleteRequired?.Invoke(this, e);
        }


        public event AttachmentEventHandler AfterBinaryDataDeletedAtServer;
        protected virtual void OnAfterBinaryDataDeletedAtServer(AttachmentEventArgs e)
        {
            AfterBinaryDataDeletedAtServer?.Invoke(this, e);
        }

        public event AttachmentEventHandler AfterBinaryDataUpdatedAtServer;
        protected virtual void OnAfterBinaryDataUpdatedAtServer(AttachmentEventArgs e)
        {
            AfterBinaryDataUpdatedAtServer?.Invoke(this, e);
        }


        public event AttachmentEventHandler AddCommentRequired;
        protected virtual void OnAddCommentRequired(AttachmentEventArgs e)
        {
            AddCommentRequired?.Invoke(this, e);
        }
        #endregion


        /// <summary>
        /// Carries the affected row; the parameterless constructor leaves AttachmentRow null.
        /// </summary>
        public class AttachmentEventArgs : EventArgs
        {
            public AttachmentEventArgs()
            {
            }

            public AttachmentEventArgs(AttachmentRow attachmentRow)
            {
                this.AttachmentRow = attachmentRow;
            }

            public AttachmentRow AttachmentRow
            {
                get;
                set;
            }
        }

        public delegate void AttachmentEventHandler(object sender, AttachmentEventArgs e);


        #region Grid

        private void ultraGrid1_InitializeLayout(object sender, InitializeLayoutEventArgs e)
        {
            e.Layout.Rows.Band.Columns["btnPickFile"].Hidden = !CanEdit;
            // The delete column stays visible if either CanDelete is set or any visible row allows
            // deletion. For example, with CanDelete false and one row whose CanDelete is true, the
            // column shows, and ultraGrid1_InitializeRow then enables or disables the button row
            // by row.
            e.Layout.Rows.Band.Columns["btnDelete"].Hidden = !CanDelete && !AttachmentsWithoutForDelete.Any(a => a.CanDelete.HasValue && a.CanDelete.Value);
        }

        private void ultraGrid1_InitializeRow(object sender, InitializeRowEventArgs e)
        {
            // A ChangeDate equal to the DateTime default is taken to mean the row has not been
            // saved yet; the two values are compared as text.
            if ((e.Row.Cells["ChangeDate"].Value).ToString() == default(DateTime).ToString())
            {
                e.Row.Cells["ChangeDate"].ToolTipText = SharedStringsHelper.Text("AttachmentNotYetSaved", "The file is new or updated and it has not been yet saved at the server. It will be saved saved along with the contract."); 
            }
            if (e.Row.Cells.Exists("Note"))
            {
                string note = (string)e.Row.Cells["Note"].Value;

                // This assignment comes after the unsaved hint, so a non-empty note replaces that
                // tooltip.
                if (!string.IsNullOrEmpty(note))
                {
                    e.Row.Cells["ChangeDate"].ToolTipText = note;
                }
            }

            if (e.Row.Cells.Exists("btnShow"))
            {
                e.Row.Cells["btnShow"].ToolTipText = SharedStringsHelper.Text("btnRun", "Show");
            }

            if (e.Row.Cells.Exists("btnPickFile"))
            {
                e.Row.Cells["btnPickFile"].ToolTipText = SharedStringsHelper.Text("UP_BinData_PickFile", "Click this button to pick file. You can save this file to database by Save button after choosing file.");
            }

            if (e.Row.Cells.Exists("btnDelete"))
            {
                e.Row.Cells["btnDelete"].ToolTipText = SharedStringsHelper.Text("btnDeleteToolTip", "Delete selected item");
            }

            if (e.Row.Cells.Exists("Progress"))
            {
                // Every Progress cell uses the single shared progress bar as its editor.
                e.Row.Cells["Progress"].EditorComponent = progressBar;
            }

            // CanDelete true enables the button, false leaves it ActivateOnly so clicks do
            // nothing, and null keeps the column's AllowEdit setting.
            if (!e.Row.Cells["btnDelete"].Column.Hidden && e.Row.Cells.Exists("CanDelete"))
            {
                bool? canbeDeleted = (bool?)e.Row.Cells["CanDelete"].Value;
                if (canbeDeleted != null)
                {
                    e.Row.Cells["btnDelete"].Activation = canbeDeleted.Value ? Activation.AllowEdit : Activation.ActivateOnly;
                }
            }
        }

        private void ultraGrid1_ClickCellButton(object sender, CellEventArgs e)
        {
            // The btnComment column has no case here, so clicks on it are ignored.
            switch (e.Cell.Column.Key)
            {
                case "btnShow":
                    btnShow_Clicked(sender, e);
                    break;

                case "btnPickFile":
                    btnPickFile_Clicked(sender, e);
                    break;

                case "btnDelete":
                    btnDelete_Clicked(sender, e);
                    break;
            }
        }

        private void AttachmentCTRL_Resize(object sender, EventArgs e)
        {
            updateFileNameWidth();
        }

        private void updateFileNameWidth()
        {
        }
        #endregion


        #region Get current attachment row

        /// <summary>
        /// Rows with an empty AttachmentId have not been stored yet and are matched by FilePath;
        /// other rows are matched by id. If two new rows share a path, the first one in the list is
        /// returned. Returns null for a null row or for a band without an AttachmentId column.
        /// </summary>
        private AttachmentRow GetAttachmentRow(UltraGridRow row)
        {
            if (row == null || !row.Cells.Exists("AttachmentId"))
            {
                return null;
            }
            else
            {
                Guid attachmentId = (Guid)row.Cells["AttachmentId"].Value;
                string filePath = (string)row.Cells["FilePath"].Value;

                if (attachmentId == Guid.Empty)
                {
                    // this must be a newly uploaded file
                    return Attachments.FirstOrDefault(a => a.FilePath == filePath);
                }
                else
                {
                    return Attachments.FirstOrDefault(a => a.AttachmentId == attachmentId);
                }
            }
        }

        private AttachmentRow GetAttachmentRow(Guid binaryDataId)
        {
            return Attachments.FirstOrDefault(a => a.BinaryDataId == binaryDataId);
        }

        /// <summary>
        /// Compares the text form of the cell value with the id, and returns null when no row in
        /// the grid has that id.
        /// </summary>
        private UltraGridRow GetGridRow(Guid binaryDataId)
        {
            foreach (UltraGridRow gridRow in ultraGrid1.Rows)
            {
                if (gridRow.Cells.Exists("BinaryDataId") && ((gridRow.Cells["BinaryDataId"].Value).ToString() == binaryDataId.ToString()))
                {
                    return gridRow;
                }
            }
            return null;
        }

        #endregion


        #region Cell button buttons

        /// <summary>
        /// Replaces the file behind an existing row after a Yes/No confirmation. The row only
        /// records the new path and DataChanged, and the upload waits for SaveAttachments.
        /// </summary>
        private void btnPickFile_Clicked(object sender, CellEventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Multiselect = false;
                dialog.Title = SharedStringsHelper.Text("UP_selectFile", "Select a file please");
                dialog.Multiselect = false;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    AttachmentRow attRow = GetAttachmentRow(e.Cell.Row);

                    if (attRow != null)
                    {
                        string oldFilePath = attRow.FilePath;
                        string fileName = attRow.FileName;

                        if (StyledMessageBoxFRM.Show(SharedStringsHelper.Text("MSG_Warning", "Warning"), string.Format(SharedStringsHelper.Text("CONFIRM_ATTACHMENT_OVERWRITE", "Are you sure to overwrite file '{0}' with '{1}'?"), fileName, dialog.FileName), StyledMessageBoxFRM.StyledMessageBoxButton.YesNo, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation) == DialogResult.Yes)
                        {
                            attRow.FilePath = dialog.FileName;
                            attRow.DataChanged = true;
                            OnBinaryDataChanged(new AttachmentEventArgs(attRow));

                            // A BinaryDataChanged handler can veto the change by clearing
                            // DataChanged; the old path is then put back.
                            if (!attRow.DataChanged)
                            {
                                // the changes have not been accepted, so we need to recover the previous values
                                attRow.FilePath = oldFilePath;
                            }

                            RefreshData();
                        }
                    }
                }
            }
            catch
            {
                AppMessageBox.Show(SharedStringsHelper.Text("UP_cantOpenFile", "Unable to open file"), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// New or changed rows exist only on local disk, so they are opened from FilePath. Holding
        /// Ctrl alone, without Shift or Alt, selects the file in Explorer instead. Stored rows are
        /// downloaded to FilePath, with progress reported to
        /// upService_BinaryDataOperationProgressChanged.
        /// </summary>
        private void btnShow_Clicked(object sender, CellEventArgs e)
        {
            AttachmentRow attRow = GetAttachmentRow(e.Cell.Row);

            if (attRow.IsNew || attRow.DataChanged)
            {
                if (Control.ModifierKeys == Keys.Control)
                {
                    ShellHelper.SelectFileInWindowsExplorer(attRow.FilePath);
                }
                else
                {
                    CommonGuiServices.OpenFile(attRow.FilePath);
                }
            }
            else
            {
                attRow.Progress = 0;
                e.Cell.Row.Cells["Progress"].Value = 0;
                // The Progress column is shown for the download and hidden again by the progress
                // callback at 100 percent or on failure.
                ultraGrid1.DisplayLayout.Bands[0].Columns["Progress"].Hidden = false;

                UserProfileServices.DownloadFileAsync(attRow.BinaryDataId, attRow.FilePath, true, upService_BinaryDataOperationProgressChanged);
            }
        }

        /// <summary>
        /// Only marks the row. The server copy is deleted by SaveAttachments, and the rebind
        /// removes the row from the grid at once.
        /// </summary>
        private void btnDelete_Clicked(object sender, CellEventArgs e)
        {
            AttachmentRow attRow = GetAttachmentRow(e.Cell.Row);

            if (attRow != null)
            {
                if (StyledMessageBoxFRM.Show(Strings.MSG_Warning, string.Format(Strings.CO_CONFIRM_DELETE, attRow.FileName), StyledMessageBoxFRM.StyledMessageBoxButton.YesNo, StyledMessageBoxFRM.StyledMessageBoxImage.Exclamation) == DialogResult.Yes)
                {
                    attRow.IsForDelete = true;
                    OnDeleteRequired(new AttachmentEventArgs(attRow));
                    RefreshData();
                }
            }
        }
        #endregion


        private void ultraGrid1_DoubleClickCell(object sender, DoubleClickCellEventArgs e)
        {
            // The cell is resolved from the UI element the mouse last entered rather than from the
            // event arguments; only a double-click on FileName opens the file.
            var cell = ((UltraGrid)sender).DisplayLayout.UIElement.LastElementEntered.GetContext(typeof(UltraGridCell)) as UltraGridCell;
            if (cell != null && cell.Column.Key == "FileName")
            {
                btnShow_Clicked(sender, new CellEventArgs(cell));
            }
        }


        /// <summary>
        /// Matches e.FileId against BinaryDataId to find the row. BeginInvoke queues the update on
        /// the UI thread when the callback arrives on another thread, so the grid is never touched
        /// off that thread.
        /// </summary>
        private void upService_BinaryDataOperationProgressChanged(object sender, UserProfileServices.BinaryDataOperationProgressChangedEventArgs e)
        {
            Action action = delegate { 
                UltraGridRow gridRow = GetGridRow(e.FileId);
                if (gridRow != null)
                {
                    gridRow.Cells["Progress"].Value = (byte)e.PercentComplete;
                    gridRow.Refresh();
                }

                if (e.PercentComplete == 100 || e.Failed)
                {
                    ultraGrid1.DisplayLayout.Bands[0].Columns["Progress"].Hidden = true;
                }
            };

            if (InvokeRequired)
            {
                BeginInvoke(action);
            }
            else
            {
                action.Invoke();
            }
        }

        private async void AttachmentsChanged(object sender, EventArgs e)
        {
            // Returns early when every visible row already has a size; otherwise the ids of all
            // visible rows are sent, including rows that already have a size. For example, with 3
            // rows and one size missing, all 3 ids are queried.
            if (AttachmentsWithoutForDelete.All(a => a.FileSize != null))
                return;

            var tools = new ToolsProxy();
            var fileInfoResults = await tools.BinaryFileInfo(AttachmentsWithoutForDelete
                .Select(a => a.BinaryDataId).ToList());
            // Loops over the full list, hidden rows included, matching results by BinaryDataId; a
            // null result sets nothing.
            foreach (var att in Attachments)
            {
                var fileInfo = fileInfoResults?.FirstOrDefault(x => x.Id == att.BinaryDataId);
                if (fileInfo != null)
                    att.FileSize = StringHelper.FormatFileSize(fileInfo.FileSize);
            }
            ultraGrid1.Refresh();
        }
    }
}
