// Stand-in for the smaller Infragistics Windows Forms libraries the client uses: masked edit,
// progress bar, scroll bar, formatted link label, data source (a DataTable the grids bind to), data
// chart.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinMaskedEdit
{
    public enum EditAsType { Default, Integer }
    public enum MaskMode { Raw, IncludeLiterals }
    public enum MaskedEditAction { None, ResetControl, SelectAllText }

    public class UltraMaskedEdit : MaskedTextBox, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public EditAsType EditAs { get; set; }
        public int NonAutoSizeHeight { get; set; }

        /// <summary>The entered text (an integer when edited as one); empty text is null.</summary>
        public object Value
        {
            get
            {
                if (string.IsNullOrEmpty(Text)) return null;
                return EditAs == EditAsType.Integer && int.TryParse(Text, out var i) ? i : Text;
            }
            set => Text = value?.ToString() ?? string.Empty;
        }

        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Infragistics.Win.UltraWinProgressBar
{
    public class UltraProgressBar : ProgressBar, UltraControlBase
    {
        public string StyleSetName { get; set; }
    }
}

namespace Infragistics.Win.UltraWinScrollBar
{
    public enum ScrollBarDisplayStyle { Default, Never }

    public class UltraScrollBar : VScrollBar, UltraControlBase
    {
        public UltraScrollBar() { ScrollBarInfo = new ScrollBarInfo(this); }

        public string StyleSetName { get; set; }
        public Size NonAutoSize { get; set; }
        public ScrollBarInfo ScrollBarInfo { get; }
    }

    /// <summary>The range settings of a scroll bar, read and written through to it.</summary>
    public class ScrollBarInfo
    {
        private readonly ScrollBar _bar;

        internal ScrollBarInfo(ScrollBar bar) { _bar = bar; }

        public bool Enabled { get => _bar.Enabled; set => _bar.Enabled = value; }
        public int Minimum { get => _bar.Minimum; set => _bar.Minimum = value; }
        public int Maximum { get => _bar.Maximum; set => _bar.Maximum = value; }
        public int LargeChange { get => _bar.LargeChange; set => _bar.LargeChange = value; }
        public int Value { get => _bar.Value; set => _bar.Value = value; }
        public bool SetFocusOnClick { get; set; }
    }

    public class ScrollArrowUIElement : Infragistics.Win.UIElement
    {
    }

    public class ScrollTrackSubAreaUIElement : Infragistics.Win.UIElement
    {
    }

    public class ScrollThumbUIElement : Infragistics.Win.UIElement
    {
    }
}

namespace Infragistics.Win.FormattedLinkLabel
{
    public class UltraFormattedLinkLabel : Label, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public Infragistics.Win.UltraWinScrollBar.ScrollBarDisplayStyle ScrollBarDisplayStyle { get; set; }

        /// <summary>The formatted (HTML-like) text; shown as the label's text.</summary>
        public object Value
        {
            get => Text;
            set => Text = value?.ToString() ?? string.Empty;
        }

        public event LinkClickedEventHandler LinkClicked;

        /// <summary>
        /// A click on the label follows its first link (&lt;a href="ref"&gt;text&lt;/a&gt;): LinkClicked
        /// is raised with the link's text and reference and, unless a handler clears OpenLink, the
        /// reference is opened by the shell.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var match = System.Text.RegularExpressions.Regex.Match(Text ?? string.Empty,
                "<a\\s+[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
            if (!match.Success) return;
            var args = new LinkClickedEventArgs(match.Groups[2].Value, match.Groups[1].Value);
            LinkClicked?.Invoke(this, args);
            if (args.OpenLink && !string.IsNullOrEmpty(args.LinkRef))
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(args.LinkRef) { UseShellExecute = true });
        }
    }

    public class LinkClickedEventArgs : EventArgs
    {
        public LinkClickedEventArgs(string linkText, string linkRef)
        {
            LinkText = linkText;
            LinkRef = linkRef;
        }

        /// <summary>The text of the clicked link.</summary>
        public string LinkText { get; }

        /// <summary>The link's reference (href).</summary>
        public string LinkRef { get; }

        /// <summary>Whether the label opens the reference after the event; handlers that open it themselves clear it.</summary>
        public bool OpenLink { get; set; } = true;
    }
    public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);
}

namespace Infragistics.Win.UltraWinDataSource
{
    /// <summary>A designer-defined table: its band's columns and the rows added to it, bindable to a grid.</summary>
    public class UltraDataSource : Component, IListSource
    {
        private readonly System.Data.DataTable _table = new System.Data.DataTable();

        public UltraDataSource() { Band = new UltraDataBand(_table); Rows = new UltraDataRowsCollection(_table); }
        public UltraDataSource(IContainer container) : this() { container?.Add(this); }

        public UltraDataBand Band { get; }
        public UltraDataRowsCollection Rows { get; }
        public bool UseBindingSource { get; set; }

        bool IListSource.ContainsListCollection => false;
        IList IListSource.GetList() => _table.DefaultView;
    }

    public class UltraDataBand
    {
        internal UltraDataBand(System.Data.DataTable table) { Columns = new UltraDataColumnsCollection(table); }
        public UltraDataColumnsCollection Columns { get; }
    }

    public class UltraDataColumnsCollection
    {
        private readonly System.Data.DataTable _table;
        private readonly List<UltraDataColumn> _items = new List<UltraDataColumn>();

        internal UltraDataColumnsCollection(System.Data.DataTable table) { _table = table; }

        public UltraDataColumn this[string key] => _items.First(c => c.Key == key);

        public void AddRange(object[] columns)
        {
            foreach (UltraDataColumn column in columns)
            {
                _items.Add(column);
                _table.Columns.Add(column.Key, column.DataType ?? typeof(object)).ReadOnly = column.ReadOnly == DefaultableBoolean.True;
            }
        }
    }

    public class UltraDataColumn
    {
        public UltraDataColumn() { }
        public UltraDataColumn(string key) { Key = key; }
        public string Key { get; set; }
        public Type DataType { get; set; }
        public DefaultableBoolean ReadOnly { get; set; }
    }

    public class UltraDataRowsCollection
    {
        private readonly System.Data.DataTable _table;

        internal UltraDataRowsCollection(System.Data.DataTable table) { _table = table; }


        public UltraDataRow Add()
        {
            var row = _table.NewRow();
            _table.Rows.Add(row);
            return new UltraDataRow(row);
        }

        public void Clear() => _table.Rows.Clear();
    }

    public class UltraDataRow
    {
        private readonly System.Data.DataRow _row;

        internal UltraDataRow(System.Data.DataRow row) { _row = row; }

        public object this[string key]
        {
            get => _row[key];
            set => _row[key] = value ?? DBNull.Value;
        }
    }
}

namespace Infragistics.Win.DataVisualization
{
    public class UltraDataChart : Control, UltraControlBase
    {
        public string StyleSetName { get; set; }
        public AxisCollection Axes { get; } = new AxisCollection();
        public SeriesCollection Series { get; } = new SeriesCollection();
    }
}

namespace Infragistics.Win.AppStyling
{
    /// <summary>Loads the application's style library; the stand-in draws nothing, so styles are not applied.</summary>
    public static class StyleManager
    {
        public static void Load(string styleLibraryFile) { }
    }
}
