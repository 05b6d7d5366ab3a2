/*
 * Code-behind for the attachment list: buttons and row double-clicks act on the
 * AttachmentViewModel bound to the sender, while the Add button appends a new entry to the
 * Attachments collection of the control's own DataContext. Picking and adding only fill in the
 * view model's fields and flags, and deleting only sets a flag.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using welvolor.dalnetix.Client.Win.App.Services;
using Dalnetix.WinClient.Controls.TransferOrder.ViewModels;

namespace welvolor.dalnetix.Client.Win.App.Controls.TransferOrder.Controls
{
    /// <summary>
    /// Interaction logic for AttachmentControl.xaml
    /// </summary>
    public partial class AttachmentControl
    {
        public AttachmentControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Casts DataContext on each read, so it only works once an IAttachmentViewModel has been
        /// bound.
        /// </summary>
        public IAttachmentViewModel ViewModel => (IAttachmentViewModel)DataContext;

        /// <summary>
        /// Puts a new local file on an existing row: Name gets only the file part of the path (for
        /// example "C:\docs\a.pdf" gives "a.pdf"), and FileName keeps the full path.
        /// </summary>
        private void AttachmentButtonPickFile_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                var model = ((Button)sender).DataContext as AttachmentViewModel;
                model.Name = Path.GetFileName(openFileDialog.FileName);
                model.FileName = openFileDialog.FileName;
                model.IsNewOrModified = true;
                model.Editable = true;
            }
        }

        /// <summary>
        /// Download is skipped for rows without a BinaryDataId.
        /// </summary>
        private void AttachmentButtonDownloadFile_Click(object sender, RoutedEventArgs e)
        {
            var model = ((Button)sender).DataContext as AttachmentViewModel;
            if (model.BinaryDataId.HasValue)
            {
                UserProfileServices.DownloadFileAsync(model.BinaryDataId.Value, model.Name);
            }
        }

        /// <summary>
        /// The row is flagged with IsDeleted rather than being removed from Attachments.
        /// </summary>
        private void AttachmentButtonDeleteFile_Click(object sender, RoutedEventArgs e)
        {
            var model = ((Button)sender).DataContext as AttachmentViewModel;
            model.IsDeleted = true;
        }

        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A new entry gets a fresh Guid as BinaryDataId and a local-time Added stamp, and
                // is flagged new and editable before it joins the list.
                var model = new AttachmentViewModel();
                model.Name = Path.GetFileName(openFileDialog.FileName);
                model.BinaryDataId = Guid.NewGuid();
                model.Added = DateTime.Now;
                model.FileName = openFileDialog.FileName;
                model.IsNewOrModified = true;
                model.Editable = true;
                ViewModel.Attachments.Add(model);
            }
        }

        /// <summary>
        /// A double-click does the same thing as the download button.
        /// </summary>
        private void RowOnDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var model = ((ContentControl)sender).DataContext as AttachmentViewModel;
            if (model.BinaryDataId.HasValue)
            {
                UserProfileServices.DownloadFileAsync(model.BinaryDataId.Value, model.Name);
            }
        }
    }
}
