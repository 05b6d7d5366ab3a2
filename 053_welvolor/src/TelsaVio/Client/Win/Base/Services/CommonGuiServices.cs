using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinGrid.ExcelExport;
using Infragistics.Win.UltraWinToolbars;
using Seltevan.Common.Utils;
using Serilog;
using Syncfusion.XlsIO;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Client.Win.Base.Services;
using welvolor.dalnetix.Core.Values.ModuleSettings;

namespace TelsaVio.Client.Win.Base.Services
{
    /// <summary>
    /// GUI helpers shared by the forms and controls of the client: building toolbar tools, localizing
    /// grids and lists, and the export chain (file name, export folder, seed, hidden copy, opening the
    /// result).
    /// </summary>
    public static class CommonGuiServices
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(CommonGuiServices));

        /// <summary>Largest sheet an .xlsx file holds.</summary>
        private const int ExcelMaxRows = 1048576;
        private const int ExcelMaxColumns = 16384;

        #region toolbar tools

        public static ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
            object pImage)
        {
            return addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, Shortcut.None, false);
        }

        /// <summary>
        /// Adds a button to the manager and places it on <paramref name="pParentItem"/> (a toolbar or a
        /// popup menu). The caption is localized by the tool key.
        /// </summary>
        public static ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
            object pImage, Shortcut pShortCut, bool pAddSeparatorBefore)
        {
            var button = RegisterTool(pManager, pKey, key => new ButtonTool(key));
            button.SharedProps.Caption = SharedStringsHelper.Text(pKey, pCaption);
            button.SharedProps.Shortcut = pShortCut;
            if (pImage != null)
                button.SharedProps.AppearancesSmall.Appearance.Image = pImage;

            PlaceTool(pParentItem, button, pAddSeparatorBefore);
            return button;
        }

        /// <summary>
        /// As the other overloads, but the button shows its caption only when <paramref name="showText"/>
        /// is set (otherwise the caption stays as its tooltip), and it is hidden when its key is in
        /// <paramref name="hiddenToolbarKeys"/> (the module's list of hidden buttons).
        /// </summary>
        public static ButtonTool addMenuItem(UltraToolbarsManager pManager, object pParentItem, string pKey, string pCaption,
            object pImage, Shortcut pShortCut, bool showText, List<string> hiddenToolbarKeys)
        {
            var button = addMenuItem(pManager, pParentItem, pKey, pCaption, pImage, pShortCut, false);
            if (!showText && pImage != null)
                button.SharedProps.DisplayStyle = ToolDisplayStyle.ImageOnly;
            if (hiddenToolbarKeys != null && hiddenToolbarKeys.Contains(pKey))
                button.SharedProps.Visible = false;
            return button;
        }

        /// <summary>A checkable button (for example "Group by"), unchecked at first.</summary>
        public static StateButtonTool addStateButton(UltraToolbarsManager pManager, object pParentItem, string pKey,
            string pCaption, object pImage)
        {
            var button = RegisterTool(pManager, pKey, key => new StateButtonTool(key));
            button.SharedProps.Caption = SharedStringsHelper.Text(pKey, pCaption);
            if (pImage != null)
                button.SharedProps.AppearancesSmall.Appearance.Image = pImage;

            PlaceTool(pParentItem, button, false);
            return button;
        }

        public static LabelTool addLabelItem(UltraToolbar pToolbar, string pKey, string pCaption)
        {
            return addLabelItem(pToolbar, pKey, pCaption, false);
        }

        /// <summary>A text label on the toolbar, registered with the toolbar's manager.</summary>
        public static LabelTool addLabelItem(UltraToolbar pToolbar, string pKey, string pCaption, bool pAddSeparatorBefore)
        {
            var label = RegisterTool(pToolbar.ToolbarsManager, pKey, key => new LabelTool(key));
            label.SharedProps.DisplayStyle = ToolDisplayStyle.TextOnlyAlways;
            label.SharedProps.Caption = SharedStringsHelper.Text(pKey, pCaption);

            PlaceTool(pToolbar, label, pAddSeparatorBefore);
            return label;
        }

        public static ComboBoxTool addMenuComboBox(UltraToolbar pToolbar, string pKey, ValueList pValueList, int pWidth)
        {
            return addMenuComboBox(pToolbar.ToolbarsManager, pToolbar, pKey, pValueList, pWidth);
        }

        /// <summary>
        /// A combo holding <paramref name="pValueList"/>, with nothing selected. On a toolbar it gets
        /// <paramref name="pWidth"/> when that is positive; in a popup menu the width is not applied.
        /// </summary>
        public static ComboBoxTool addMenuComboBox(UltraToolbarsManager pManager, object pParentItem, string pKey,
            ValueList pValueList, int pWidth)
        {
            var combo = RegisterTool(pManager, pKey, key => new ComboBoxTool(key));
            combo.ValueList = pValueList;

            PlaceTool(pParentItem, combo, false);
            if (pWidth > 0 && pParentItem is UltraToolbar toolbar)
                toolbar.Tools[pKey].InstanceProps.Width = pWidth;
            return combo;
        }

        /// <summary>
        /// The manager's tool of that key when it has one already (a tool is registered once and may
        /// stand on several toolbars), otherwise a new tool added to the manager.
        /// </summary>
        private static T RegisterTool<T>(UltraToolbarsManager pManager, string pKey, Func<string, T> create)
            where T : ToolBase
        {
            if (pManager == null)
                throw new ArgumentNullException(nameof(pManager), "The toolbar has no toolbars manager");

            if (pManager.Tools.Exists(pKey) && pManager.Tools[pKey] is T existing)
                return existing;

            var tool = create(pKey);
            pManager.Tools.Add(tool);
            return tool;
        }

        private static void PlaceTool(object pParentItem, ToolBase tool, bool pAddSeparatorBefore)
        {
            switch (pParentItem)
            {
                case PopupMenuTool popup:
                    popup.Tools.Add(tool);
                    if (pAddSeparatorBefore)
                        popup.Tools[tool.Key].InstanceProps.IsFirstInGroup = true;
                    break;
                case UltraToolbar toolbar:
                    toolbar.Tools.Add(tool);
                    if (pAddSeparatorBefore)
                        toolbar.Tools[tool.Key].InstanceProps.IsFirstInGroup = true;
                    break;
            }
        }

        #endregion

        #region localization

        /// <summary>
        /// Localizes the column captions of <paramref name="pBand"/>; each caption is looked up as
        /// "&lt;grid name&gt;_&lt;column key&gt;" in the owner's resources and kept when none is found.
        /// </summary>
        public static void localizeGrid(Control pOwner, UltraGrid pGrid, UltraGridBand pBand)
        {
            localizeBand(pOwner, pGrid.Name, pBand);
        }

        public static void localizeCombo(Control pOwner, UltraCombo pCombo, UltraGridBand pBand)
        {
            localizeBand(pOwner, pCombo.Name, pBand);
        }

        public static void localizeDropDown(Control pOwner, UltraDropDown pDropDown, UltraGridBand pBand)
        {
            localizeBand(pOwner, pDropDown.Name, pBand);
        }

        /// <summary>As localizeGrid, for the column headers of a list view (by header name, else index).</summary>
        public static void localizeListView(Control pOwner, ListView pListView)
        {
            foreach (System.Windows.Forms.ColumnHeader column in pListView.Columns)
            {
                var key = string.IsNullOrEmpty(column.Name) ? column.Index.ToString() : column.Name;
                column.Text = ResString(pOwner, pListView.Name + "_" + key, column.Text);
            }
        }

        private static void localizeBand(Control pOwner, string pControlName, UltraGridBand pBand)
        {
            if (pBand == null)
                return;

            foreach (var column in pBand.Columns)
            {
                var caption = column.Header.Caption ?? column.Key;
                column.Header.Caption = ResString(pOwner, pControlName + "_" + column.Key, caption);
            }
        }

        private static string ResString(Control pOwner, string pKey, string pDefault)
        {
            return pOwner switch
            {
                Form form => LocalizationHelper.Instance.getResString(form, pKey, pDefault),
                UserControl userControl => LocalizationHelper.Instance.getResString(userControl, pKey, pDefault),
                null => pDefault,
                _ => LocalizationHelper.Instance.getResString((object)pOwner, pKey, pDefault)
            };
        }

        /// <summary>Size the label needs for its whole text in its font, padding included.</summary>
        public static Size calculateLabelSize(UltraLabel pLabel)
        {
            var text = string.IsNullOrEmpty(pLabel.Text) ? " " : pLabel.Text;
            var size = TextRenderer.MeasureText(text, pLabel.Font);
            var padding = ((Control)pLabel).Padding;
            return new Size(size.Width + padding.Horizontal, size.Height + padding.Vertical);
        }

        #endregion

        #region files and export folder

        /// <summary>
        /// The folder exports are written to: the system's export folder (the local one when none is
        /// set, the temporary folder when neither is). It is created when missing, and marked for
        /// Windows file encryption when the system asks for an encrypted export folder.
        /// </summary>
        public static string getEncryptedDirectory()
        {
            var values = AppSession.Instance.SystemInfo.Values;
            var folder = !string.IsNullOrEmpty(values.ExportFolder) ? values.ExportFolder
                : !string.IsNullOrEmpty(values.LocalExportFolder) ? Environment.ExpandEnvironmentVariables(values.LocalExportFolder)
                : Path.GetTempPath();

            try
            {
                var directory = new DirectoryInfo(folder);
                if (!directory.Exists)
                    directory.Create();

                if (values.EncryptExportFolder && OperatingSystem.IsWindows() &&
                    (directory.Attributes & FileAttributes.Encrypted) == 0)
                    File.Encrypt(directory.FullName);
            }
            catch (Exception ex)
            {
                // The folder is still handed back; writing into it reports its own error.
                Log.Error(ex, "Export folder {Folder} could not be prepared", folder);
            }

            return folder;
        }

        /// <summary>
        /// Asks the user where to save an export with the given extension, starting in the export
        /// folder. Null when the user cancels.
        /// </summary>
        public static string GetFilename(string pExtension)
        {
            var extension = (pExtension ?? string.Empty).TrimStart('.');
            using var dialog = new SaveFileDialog
            {
                AddExtension = true,
                DefaultExt = extension,
                Filter = string.IsNullOrEmpty(extension)
                    ? "*.*|*.*"
                    : $"{extension.ToUpperInvariant()} (*.{extension})|*.{extension}|*.*|*.*",
                InitialDirectory = getEncryptedDirectory(),
                FileName = $"Export_{DateTime.Now:yyyyMMdd_HHmmss}" + (string.IsNullOrEmpty(extension) ? "" : "." + extension),
                OverwritePrompt = true
            };

            return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
        }

        /// <summary>
        /// When the application module setting asks for it, copies an exported file into the
        /// configured hidden folder, under its name with a time stamp added, so every export leaves a
        /// trace. A failed copy is logged; the export itself stands.
        /// </summary>
        public static void SaveToHiddenFolder(string pFileName)
        {
            try
            {
                var setting = AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>();
                if (!setting.CopyExportsIntoHiddenFolder || string.IsNullOrEmpty(setting.CopyExportsIntoHiddenFolderPath))
                    return;
                if (string.IsNullOrEmpty(pFileName) || !File.Exists(pFileName))
                    return;

                var directory = new DirectoryInfo(Environment.ExpandEnvironmentVariables(setting.CopyExportsIntoHiddenFolderPath));
                if (!directory.Exists)
                    directory.Create();
                if ((directory.Attributes & FileAttributes.Hidden) == 0)
                    directory.Attributes |= FileAttributes.Hidden;

                var target = Path.Combine(directory.FullName,
                    $"{Path.GetFileNameWithoutExtension(pFileName)}_{DateTime.Now:yyyyMMdd_HHmmss_fff}{Path.GetExtension(pFileName)}");
                File.Copy(pFileName, target, true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Copy of {File} into the hidden folder failed", pFileName);
            }
        }

        /// <summary>Opens a file, folder or link in its program; a failure is shown to the user.</summary>
        public static void OpenFile(string pPath)
        {
            try
            {
                ShellHelper.OpenFile(pPath);
            }
            catch (Exception ex)
            {
                AppSession.showErrorMessage(ex, pPath);
            }
        }

        #endregion

        #region export

        /// <summary>
        /// When the application module setting asks for a seed in exported files, marks the workbook
        /// with the login of the current user as its author, so a leaked file can be traced.
        /// </summary>
        public static void AddSeedToExportedFile(IWorkbook pWorkbook)
        {
            if (pWorkbook == null)
                return;
            if (!AppSession.Instance.GetModuleSetting<ApplicationModuleSetting>().IncludeSeedIntoExportedFile)
                return;

            pWorkbook.Author = AppSession.Instance.CurrentUser.Values.LoginName;
        }

        /// <summary>
        /// True when a column to export is a profile ("DF_&lt;item id&gt;" or "HIST_&lt;item id&gt;")
        /// of a profile group on which the user has no read right; the user is then told that the
        /// export is not allowed. Columns of profiles the user's profile tree does not know are not
        /// judged here.
        /// </summary>
        public static bool ContainsForbiddenProfiles(List<string> pColumnKeys)
        {
            if (pColumnKeys == null || pColumnKeys.Count == 0)
                return false;

            var itemIds = pColumnKeys.Select(ProfileItemId).Where(id => id.HasValue).Select(id => id.Value).ToHashSet();
            if (itemIds.Count == 0)
                return false;

            var forbidden = false;
            var visited = new HashSet<Guid>();
            var groups = new Stack<DynFldGroupVO.AccessListItem>(
                (AppSession.Instance.PersonProfiles ?? new List<DynFldGroupVO.AccessListItem>())
                .Concat(AppSession.Instance.InstitutionProfiles ?? new List<DynFldGroupVO.AccessListItem>()));

            while (groups.Count > 0 && !forbidden)
            {
                var group = groups.Pop();
                if (group == null || !visited.Add(group.Id))
                    continue;

                var readable = group.Right != null &&
                               (group.Right.HasRight(RightVO.Rights.Read) || group.Right.HasRight(RightVO.Rights.FLDGROUP_READ));
                if (!readable && group.Items != null && group.Items.Any(i => itemIds.Contains(i.Id)))
                    forbidden = true;

                if (group.SubGroups != null)
                    foreach (var subGroup in group.SubGroups)
                        groups.Push(subGroup);
            }

            if (forbidden)
            {
                MessageDialog.Show(SharedStringsHelper.Text("txtExportForbidden", "Data exporting is not allowed!"),
                    SharedStringsHelper.Text("AppContainer_frmCaption", "Dalnetix"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            return forbidden;
        }

        private static Guid? ProfileItemId(string pColumnKey)
        {
            if (string.IsNullOrEmpty(pColumnKey))
                return null;

            string rest;
            if (pColumnKey.StartsWith("DF_", StringComparison.Ordinal))
                rest = pColumnKey.Substring(3);
            else if (pColumnKey.StartsWith("HIST_", StringComparison.Ordinal))
                rest = pColumnKey.Substring(5);
            else
                return null;

            // Anything past the 36 characters of a hyphenated id is a suffix, as in GridConfig.
            if (rest.Length > 36)
                rest = rest.Substring(0, 36);
            return Guid.TryParse(rest, out var id) ? id : null;
        }

        /// <summary>
        /// Exports the visible rows and columns of the grid to an .xlsx file the user picks, then keeps
        /// the hidden copy and opens it. Throws <see cref="ExcelOutOfRangeException"/> when the grid
        /// does not fit into a sheet.
        /// </summary>
        public static void ExportGridToExcel(UltraGrid pGrid)
        {
            if (!ExportAllowed())
                return;

            var band = pGrid.DisplayLayout.Bands.Count > 0 ? pGrid.DisplayLayout.Bands[0] : null;
            var columns = band == null ? new List<UltraGridColumn>() : band.Columns.Where(c => !c.Hidden).ToList();
            if (ContainsForbiddenProfiles(columns.Select(c => c.Key).ToList()))
                return;

            if (pGrid.Rows.Count + 1 > ExcelMaxRows || columns.Count > ExcelMaxColumns)
                throw new ExcelOutOfRangeException();

            var fileName = GetFilename("xlsx");
            if (string.IsNullOrEmpty(fileName))
                return;

            new UltraGridExcelExporter().Export(pGrid, fileName);

            SaveToHiddenFolder(fileName);
            OpenFile(fileName);
        }

        /// <summary>
        /// Exports every table of the data set to its own sheet (named after the table) of an .xlsx
        /// file the user picks, column names in the first row; seeds, keeps the hidden copy and opens
        /// it.
        /// </summary>
        public static void ExportToExcel(DataSet pData)
        {
            if (pData == null || !ExportAllowed())
                return;

            var columnKeys = pData.Tables.Cast<DataTable>().SelectMany(t => t.Columns.Cast<DataColumn>())
                .Select(c => c.ColumnName).ToList();
            if (ContainsForbiddenProfiles(columnKeys))
                return;

            var fileName = GetFilename("xlsx");
            if (string.IsNullOrEmpty(fileName))
                return;

            using (var engine = new ExcelEngine())
            {
                var workbook = engine.Excel.Workbooks.Create(Math.Max(1, pData.Tables.Count));
                workbook.Version = ExcelVersion.Xlsx;

                for (var i = 0; i < pData.Tables.Count; i++)
                {
                    var table = pData.Tables[i];
                    if (table.Rows.Count + 1 > workbook.MaxRowCount || table.Columns.Count > workbook.MaxColumnCount)
                        throw new ExcelOutOfRangeException();

                    var sheet = workbook.Worksheets[i];
                    if (!string.IsNullOrEmpty(table.TableName))
                        sheet.Name = table.TableName;
                    sheet.ImportDataTable(table, true, 1, 1, true);
                }

                AddSeedToExportedFile(workbook);
                workbook.SaveAs(fileName);
                workbook.Close();
            }

            SaveToHiddenFolder(fileName);
            OpenFile(fileName);
        }

        /// <summary>
        /// Saves what the element shows (a chart, a pivot view) as a PNG picture the user picks, keeps
        /// the hidden copy and opens it. An element not laid out yet (no size) is not exported.
        /// </summary>
        public static void ExportToImage(System.Windows.FrameworkElement pElement)
        {
            if (pElement == null || !ExportAllowed())
                return;

            var width = (int)Math.Ceiling(pElement.ActualWidth);
            var height = (int)Math.Ceiling(pElement.ActualHeight);
            if (width <= 0 || height <= 0)
                return;

            var fileName = GetFilename("png");
            if (string.IsNullOrEmpty(fileName))
                return;

            var bitmap = new System.Windows.Media.Imaging.RenderTargetBitmap(width, height, 96, 96,
                System.Windows.Media.PixelFormats.Pbgra32);
            bitmap.Render(pElement);

            var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(bitmap));
            using (var stream = File.Create(fileName))
                encoder.Save(stream);

            SaveToHiddenFolder(fileName);
            OpenFile(fileName);
        }

        /// <summary>
        /// Reads the first sheet of an Excel file the user picks into a table whose columns are named
        /// by the sheet's first row. Null when the user cancels.
        /// </summary>
        public static DataTable DataSetFromExcel()
        {
            using var dialog = new OpenFileDialog
            {
                Filter = "Excel (*.xlsx;*.xls)|*.xlsx;*.xls|*.*|*.*",
                CheckFileExists = true,
                Multiselect = false
            };
            if (dialog.ShowDialog() != DialogResult.OK)
                return null;

            using var engine = new ExcelEngine();
            using var stream = File.OpenRead(dialog.FileName);
            var workbook = engine.Excel.Workbooks.Open(stream);
            try
            {
                var sheet = workbook.Worksheets[0];
                var table = sheet.ExportDataTable(sheet.UsedRange, ExcelExportDataTableOptions.ColumnNames);
                table.TableName = sheet.Name;
                return table;
            }
            finally
            {
                workbook.Close();
            }
        }

        /// <summary>
        /// Puts the data of an exported workbook (its first sheet) into the data sheet of the pivot
        /// table template named in <paramref name="pOptions"/> and saves the template under the
        /// exported file's name, so the user gets the template's pivot table over the new data. Does
        /// nothing unless the options ask for a template that exists.
        /// </summary>
        public static void mergeExportedExcelFileWithPivotTableTemplateWithoutInterop(string pFileName, ExcelExportOptions pOptions)
        {
            if (pOptions == null || !pOptions.UsePivotTableTemplate || string.IsNullOrEmpty(pOptions.PivotTableTemplateFilename))
                return;
            if (!File.Exists(pOptions.PivotTableTemplateFilename) || !File.Exists(pFileName))
            {
                Log.Warning("Pivot table template {Template} or export {File} not found", pOptions.PivotTableTemplateFilename, pFileName);
                return;
            }

            using var engine = new ExcelEngine();

            DataTable data;
            using (var exportedStream = File.OpenRead(pFileName))
            {
                var exported = engine.Excel.Workbooks.Open(exportedStream);
                var exportedSheet = exported.Worksheets[0];
                data = exportedSheet.ExportDataTable(exportedSheet.UsedRange, ExcelExportDataTableOptions.ColumnNames);
                exported.Close();
            }

            IWorkbook template;
            using (var templateStream = File.OpenRead(pOptions.PivotTableTemplateFilename))
                template = engine.Excel.Workbooks.Open(templateStream);

            try
            {
                var dataSheet = template.Worksheets[pOptions.PivotTableTemplateDataSheet];
                if (dataSheet == null)
                {
                    Log.Warning("Pivot table template {Template} has no sheet {Sheet}", pOptions.PivotTableTemplateFilename,
                        pOptions.PivotTableTemplateDataSheet);
                    return;
                }

                var oldRows = dataSheet.Rows.Length;
                if (oldRows > 0)
                    dataSheet.DeleteRow(1, oldRows);
                dataSheet.ImportDataTable(data, true, 1, 1, true);

                template.Worksheets[pOptions.PivotTableTemplatePivotTableSheet]?.Activate();

                AddSeedToExportedFile(template);
                template.SaveAs(pFileName);
            }
            finally
            {
                template.Close();
            }
        }

        private static bool ExportAllowed()
        {
            if (AppSession.Instance.SystemInfo.Values.EnableExport)
                return true;

            MessageDialog.Show(SharedStringsHelper.Text("txtExportForbidden", "Data exporting is not allowed!"),
                SharedStringsHelper.Text("AppContainer_frmCaption", "Dalnetix"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }

        #endregion
    }
}
