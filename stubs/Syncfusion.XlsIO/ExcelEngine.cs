// Stand-in for Syncfusion.XlsIO.ExcelEngine, IApplication and IWorkbooks (Syncfusion Essential XlsIO). Workbooks
// are ClosedXML workbooks; .xls files and text (CSV) are read with ExcelDataReader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syncfusion.XlsIO
{
    public class ExcelEngine : IDisposable
    {
        private readonly ExcelApplication _application = new ExcelApplication();

        public IApplication Excel => _application;

        /// <summary>Closes every workbook opened or created through this engine.</summary>
        public void Dispose()
        {
            _application.CloseAll();
        }
    }

    public interface IApplication
    {
        IApplication Application { get; }

        IWorkbooks Workbooks { get; }

        /// <summary>The sheets of the workbook opened or created last; a workbook with no sheets is made when none is open.</summary>
        IWorksheets Worksheets { get; }

        ExcelVersion DefaultVersion { get; set; }

        /// <summary>Raised when a workbook being opened is protected by a password.</summary>
        event PasswordRequiredEventHandler OnPasswordRequired;
    }

    public delegate void PasswordRequiredEventHandler(object sender, PasswordRequiredEventArgs e);

    public class PasswordRequiredEventArgs : EventArgs
    {
        public string NewPassword { get; set; }
    }

    public interface IWorkbooks
    {
        /// <summary>A workbook with three sheets.</summary>
        IWorkbook Create();

        IWorkbook Create(int worksheetsQuantity);

        IWorkbook Create(string[] names);

        IWorkbook Open(Stream stream);

        IWorkbook Open(Stream stream, ExcelOpenType openType);
    }

    internal sealed class ExcelApplication : IApplication, IWorkbooks
    {
        private readonly List<Workbook> _open = new List<Workbook>();

        public IApplication Application => this;

        public IWorkbooks Workbooks => this;

        public IWorksheets Worksheets => (_open.LastOrDefault() ?? (Workbook)Create(0)).Worksheets;

        public ExcelVersion DefaultVersion { get; set; } = ExcelVersion.Xlsx;

        public event PasswordRequiredEventHandler OnPasswordRequired;

        public IWorkbook Create() => Create(3);

        public IWorkbook Create(int worksheetsQuantity)
        {
            var names = new string[worksheetsQuantity];
            for (var i = 0; i < names.Length; i++)
            {
                names[i] = "Sheet" + (i + 1);
            }
            return Create(names);
        }

        public IWorkbook Create(string[] names)
        {
            var book = new ClosedXML.Excel.XLWorkbook();
            foreach (var name in names)
            {
                book.Worksheets.Add(name);
            }
            return Track(new Workbook(this, book, DefaultVersion));
        }

        public IWorkbook Open(Stream stream) => Open(stream, ExcelOpenType.Automatic);

        /// <summary>
        /// openType is ignored here: the format comes from the first bytes alone, whereas XlsIO
        /// reads the stream as the given type, such as CSV.
        /// </summary>
        public IWorkbook Open(Stream stream, ExcelOpenType openType)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            var bytes = data.ToArray();
            ClosedXML.Excel.XLWorkbook book;
            ExcelVersion version;
            if (bytes.Length > 1 && bytes[0] == 'P' && bytes[1] == 'K')
            {
                book = new ClosedXML.Excel.XLWorkbook(new MemoryStream(bytes));
                version = ExcelVersion.Xlsx;
            }
            else
            {
                book = LegacyReader.Read(bytes, AskPassword);
                version = ExcelVersion.Excel97to2003;
            }
            return Track(new Workbook(this, book, version));
        }

        internal void Closed(Workbook workbook)
        {
            _open.Remove(workbook);
        }

        internal void CloseAll()
        {
            foreach (var workbook in _open.ToArray())
            {
                workbook.Close();
            }
        }

        private string AskPassword()
        {
            var args = new PasswordRequiredEventArgs();
            OnPasswordRequired?.Invoke(this, args);
            return args.NewPassword;
        }

        private Workbook Track(Workbook workbook)
        {
            _open.Add(workbook);
            return workbook;
        }
    }
}
