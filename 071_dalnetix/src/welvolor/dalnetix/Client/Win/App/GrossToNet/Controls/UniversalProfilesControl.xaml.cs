/*
 * Code-behind for editing a list of universal profile values, where each handler takes the
 * UniversalProfileViewModel from the DataContext of the control that raised the event and writes
 * into it. A multi-select combo box stores its selection as one joined string. The file buttons
 * pick, download or clear a stored file. Date pickers get their watermark text from shared
 * resources by searching their visual tree.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using dalnetix.Client.Smart.Shared;
using welvolor.dalnetix.Client.Win.App.GrossToNet.ViewModels;
using welvolor.dalnetix.Client.Win.App.Services;

namespace welvolor.dalnetix.Client.Win.App.GrossToNet.Controls
{
    /// <summary>
    /// Interaction logic for UniversalProfilesControl.xaml
    /// </summary>
    public partial class UniversalProfilesControl : UserControl
    {
        public UniversalProfilesControl()
        {
            InitializeComponent();
        }

        private IUniversalProfilesViewModel ViewModel => (IUniversalProfilesViewModel)DataContext;

        private void MultiValue_SelectionChanged(object sender, System.EventArgs e)
        {
            MultiSelectComboBox multiSelectComboBox = (MultiSelectComboBox) sender;
            // Any other DataContext is ignored, so the selection is then not stored anywhere.
            if (multiSelectComboBox.DataContext is UniversalProfileViewModel universalProfileVm)
            {
                // Selected values "A" and "B" become "A|B", and an empty selection becomes an
                // empty string.
                universalProfileVm.Value = string.Join("|", multiSelectComboBox.SelectedItems.Values);
            }
        }

        /// <summary>
        /// Runs on Loaded because the picker's inner text box and its template parts exist only
        /// once the visual tree is built; if any lookup fails, the default watermark is left as it
        /// is.
        /// </summary>
        private void DatePicker_Loaded(object sender, RoutedEventArgs e)
        {
            if ((sender as DatePicker) is {} datePicker)
            {
                if (FindVisualChild<DatePickerTextBox>(datePicker) is {} datePickerTextBox)
                {
                    if ((datePickerTextBox.Template.FindName("PART_Watermark", datePickerTextBox) as ContentControl) is {} watermark)
                    {
                        // Trailing colons are trimmed so that a label text such as "Date:" reads
                        // as "Date" inside the empty field.
                        watermark.Content =
                            global::dalnetix.Client.Win.SharedStrings.Resources.Strings.lblSelectDate.TrimEnd(':');
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first search that tests each child before its own descendants and finishes an
        /// earlier child's whole subtree before moving to the next sibling; it returns the first
        /// match, or null for null input or no match.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject depencencyObject) where T : DependencyObject
        {
            if (depencencyObject != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depencencyObject); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depencencyObject, i);
                    if (child is T dependencyObject)
                    {
                        return dependencyObject;
                    }

                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }

        private void ButtonPickFile_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            // If the dialog is cancelled, the view model is left unchanged.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                UniversalProfileViewModel universalProfileVm = ((Button)sender).DataContext as UniversalProfileViewModel;
                // Value keeps only the file name, for example "a.pdf" from a full path ending in
                // "\a.pdf", while FilePath keeps the full path and Binary holds the whole file
                // read into memory.
                universalProfileVm.Value = System.IO.Path.GetFileName(openFileDialog.FileName);
                universalProfileVm.FilePath = openFileDialog.FileName;
                universalProfileVm.Binary = System.IO.File.ReadAllBytes(openFileDialog.FileName);
                // A fresh Guid is made on every pick, so picking the same file again gives a
                // different id.
                universalProfileVm.BinaryId = Guid.NewGuid();
            }
        }

        private void ButtonDownloadFile_Click(object sender, RoutedEventArgs e)
        {
            var universalProfileVm = ((Button)sender).DataContext as UniversalProfileViewModel;
            // Nothing is downloaded until an id exists, whether from a pick or already present in
            // the view model.
            if (universalProfileVm.BinaryId != null)
            {
                UserProfileServices.DownloadFileAsync(universalProfileVm.BinaryId.Value, universalProfileVm.Value, true, null);
            }
        }

        private void ButtonDeleteFile_Click(object sender, RoutedEventArgs e)
        {
            var universalProfileVm = ((Button)sender).DataContext as UniversalProfileViewModel;
            // Only Value and the delete flag change; Binary, BinaryId and FilePath keep their
            // earlier values.
            universalProfileVm.Value = "";
            universalProfileVm.MarkForDelete = true;
        }
    }
}
