// Stand-in for Syncfusion.XlsIO.IWorkbook and IWorksheets (Syncfusion Essential XlsIO), over a ClosedXML workbook.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }

        IWorksheet ActiveSheet { get; }

        int ActiveSheetIndex { get; set; }

        string Author { get; set; }

        /// <summary>The format written by SaveAs; files are written as xlsx whatever it says.</summary>
        ExcelVersion Version { get; set; }

        int MaxRowCount { get; }

        int MaxColumnCount { get; }

        void SaveAs(Stream stream);

        void SaveAs(string fileName);

        void Close();

        void Close(bool saveChanges, string fileName);
    }

    public interface IWorksheets : IEnumerable<IWorksheet>
    {
        int Count { get; }

        IWorksheet this[int index] { get; }

        IWorksheet this[string sheetName] { get; }

        IWorksheet Create();

        IWorksheet Create(string name);

        /// <summary>Copies the sheet to the end of the workbook.</summary>
        IWorksheet AddCopy(IWorksheet sheet);

        IWorksheet AddCopy(int sheetIndex);

        /// <summary>Copies the sheet and puts the copy just before it.</summary>
        IWorksheet AddCopyBefore(IWorksheet sheet);

        /// <summary>Copies the sheet and puts the copy just after the other one.</summary>
        IWorksheet AddCopyAfter(IWorksheet sheet, IWorksheet afterSheet);

        void Remove(IWorksheet sheet);

        void Remove(string sheetName);

        void Remove(int index);
    }

    internal sealed class Workbook : IWorkbook, IWorksheets
    {
        private readonly ExcelApplication _application;
        private readonly Dictionary<IXLWorksheet, Worksheet> _sheets = new Dictionary<IXLWorksheet, Worksheet>();

        internal Workbook(ExcelApplication application, XLWorkbook book, ExcelVersion version)
        {
            _application = application;
            Book = book;
            Version = version;
        }

        internal XLWorkbook Book { get; }

        public IWorksheets Worksheets => this;

        public IWorksheet ActiveSheet => Sheet(Book.Worksheets.FirstOrDefault(w => w.TabActive) ?? Book.Worksheet(1));

        public int ActiveSheetIndex
        {
            get => ActiveSheet.Index;
            set => this[value].Activate();
        }

        public string Author
        {
            get => Book.Properties.Author;
            set => Book.Properties.Author = value;
        }

        public ExcelVersion Version { get; set; }

        public int MaxRowCount => Version == ExcelVersion.Excel97to2003 ? 65536 : XLHelper.MaxRowNumber;

        public int MaxColumnCount => Version == ExcelVersion.Excel97to2003 ? 256 : XLHelper.MaxColumnNumber;

        public void SaveAs(Stream stream)
        {
            Book.SaveAs(stream);
        }

        public void SaveAs(string fileName)
        {
            using var file = File.Create(fileName);
            Book.SaveAs(file);
        }

        public void Close()
        {
            _application.Closed(this);
            Book.Dispose();
        }

        public void Close(bool saveChanges, string fileName)
        {
            if (saveChanges)
            {
                SaveAs(fileName);
            }
            Close();
        }

        public int Count => Book.Worksheets.Count;

        public IWorksheet this[int index] => Sheet(Book.Worksheet(index + 1));

        public IWorksheet this[string sheetName] =>
            Book.Worksheets.TryGetWorksheet(sheetName, out var sheet) ? Sheet(sheet) : null;

        public IWorksheet Create()
        {
            var number = Count + 1;
            while (Book.Worksheets.Contains("Sheet" + number))
            {
                number++;
            }
            return Create("Sheet" + number);
        }

        public IWorksheet Create(string name) => Sheet(Book.Worksheets.Add(name));

        public IWorksheet AddCopy(IWorksheet sheet) => Copy(sheet, Count + 1);

        public IWorksheet AddCopy(int sheetIndex) => AddCopy(this[sheetIndex]);

        public IWorksheet AddCopyBefore(IWorksheet sheet) => Copy(sheet, sheet.Index + 1);

        public IWorksheet AddCopyAfter(IWorksheet sheet, IWorksheet afterSheet) => Copy(sheet, afterSheet.Index + 2);

        public void Remove(IWorksheet sheet)
        {
            sheet.Remove();
        }

        public void Remove(string sheetName)
        {
            this[sheetName]?.Remove();
        }

        public void Remove(int index)
        {
            this[index].Remove();
        }

        public IEnumerator<IWorksheet> GetEnumerator() =>
            Book.Worksheets.OrderBy(w => w.Position).Select(Sheet).ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        internal Worksheet Sheet(IXLWorksheet sheet)
        {
            if (!_sheets.TryGetValue(sheet, out var wrapper))
            {
                wrapper = new Worksheet(this, sheet);
                _sheets[sheet] = wrapper;
            }
            return wrapper;
        }

        internal void Forget(IXLWorksheet sheet)
        {
            _sheets.Remove(sheet);
        }

        /// <summary>The copy is named "Name_1" (the first free number) and put at the 1-based position.</summary>
        private IWorksheet Copy(IWorksheet sheet, int position)
        {
            var source = ((Worksheet)sheet).Sheet;
            var name = source.Name;
            var number = 1;
            string copyName;
            do
            {
                var suffix = $"_{number++}";
                copyName = (name.Length + suffix.Length > 31 ? name.Substring(0, 31 - suffix.Length) : name) + suffix;
            }
            while (Book.Worksheets.Contains(copyName));
            return Sheet(source.CopyTo(Book, copyName, position));
        }
    }
}
