// Stand-in for Syncfusion.XlsIO.IRange (Syncfusion Essential XlsIO): a block of cells of a ClosedXML worksheet.
// Its indexers take sheet row and column numbers (1-based), not numbers relative to the block.
using System;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;
using Syncfusion.Drawing;

namespace Syncfusion.XlsIO
{
    public interface IRange
    {
        int Row { get; }

        int Column { get; }

        int LastRow { get; }

        int LastColumn { get; }

        IWorksheet Worksheet { get; }

        IRange this[int row, int column] { get; }

        IRange this[int row, int column, int lastRow, int lastColumn] { get; }

        /// <summary>An A1 address such as "B2" or "A1:C3".</summary>
        IRange this[string name] { get; }

        /// <summary>Every cell, row by row.</summary>
        IRange[] Cells { get; }

        IRange[] Rows { get; }

        IRange[] Columns { get; }

        IRange EntireRow { get; }

        /// <summary>Reads as text ("=..." for a formula); written text is parsed like typed input.</summary>
        string Value { get; set; }

        /// <summary>The text the cell holds, null when blank; written as plain text.</summary>
        string Text { get; set; }

        string DisplayText { get; }

        /// <summary>NaN when the cell holds no number.</summary>
        double Number { get; set; }

        /// <summary>DateTime.MinValue when the cell holds no date.</summary>
        DateTime DateTime { get; set; }

        bool Boolean { get; set; }

        /// <summary>The value as its type: double, DateTime, bool, string ("=..." for a formula), null when blank.</summary>
        object Value2 { get; set; }

        /// <summary>"=..." or null.</summary>
        string Formula { get; set; }

        double FormulaNumberValue { get; }

        string FormulaStringValue { get; }

        DateTime FormulaDateTime { get; }

        bool HasDateTime { get; }

        bool IsBlank { get; }

        bool IsMerged { get; }

        /// <summary>The address with the sheet's name, such as 'Sheet1'!$A$1.</summary>
        string AddressGlobal { get; }

        string NumberFormat { get; set; }

        IStyle CellStyle { get; }

        IBorders Borders { get; }

        ExcelHAlign HorizontalAlignment { get; set; }

        bool WrapText { get; set; }

        double ColumnWidth { get; set; }

        double RowHeight { get; set; }

        IRange FindFirst(string findValue, ExcelFindType flags);

        /// <summary>Copies values, formulas and formats, starting at the destination's first cell.</summary>
        IRange CopyTo(IRange destination);

        void Merge();

        /// <summary>Removes the values and the formats.</summary>
        void Clear();

        void AutofitColumns();

        void AutofitRows();

        /// <summary>A black line around the block.</summary>
        void BorderAround(ExcelLineStyle borderLine);

        void BorderAround(ExcelLineStyle borderLine, Color borderColor);

        /// <summary>Freezes the rows above and the columns left of this cell.</summary>
        void FreezePanes();
    }

    internal sealed class Range : IRange
    {
        private readonly Worksheet _sheet;

        internal Range(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            _sheet = sheet;
            Row = Math.Min(row, lastRow);
            Column = Math.Min(column, lastColumn);
            LastRow = Math.Max(row, lastRow);
            LastColumn = Math.Max(column, lastColumn);
        }

        public int Row { get; }
        public int Column { get; }
        public int LastRow { get; }
        public int LastColumn { get; }

        public IWorksheet Worksheet => _sheet;

        private IXLWorksheet Sheet => _sheet.Sheet;

        private IXLCell Cell => Sheet.Cell(Row, Column);

        private IXLRange Block => Sheet.Range(Row, Column, LastRow, LastColumn);

        private bool IsEntireRows => Column == 1 && LastColumn == XLHelper.MaxColumnNumber;

        /// <summary>The last column worth walking: whole rows stop at the sheet's last column in use.</summary>
        private int WalkLastColumn => IsEntireRows ? Math.Max(1, _sheet.LastColumn) : LastColumn;

        public IRange this[int row, int column] => new Range(_sheet, row, column, row, column);

        public IRange this[int row, int column, int lastRow, int lastColumn] => new Range(_sheet, row, column, lastRow, lastColumn);

        public IRange this[string name]
        {
            get
            {
                var address = Sheet.Range(name).RangeAddress;
                return new Range(_sheet, address.FirstAddress.RowNumber, address.FirstAddress.ColumnNumber,
                    address.LastAddress.RowNumber, address.LastAddress.ColumnNumber);
            }
        }

        public IRange[] Cells
        {
            get
            {
                var cells = new List<IRange>();
                for (var r = Row; r <= LastRow; r++)
                {
                    for (var c = Column; c <= WalkLastColumn; c++)
                    {
                        cells.Add(this[r, c]);
                    }
                }
                return cells.ToArray();
            }
        }

        public IRange[] Rows => Enumerable.Range(Row, LastRow - Row + 1).Select(r => (IRange)new Range(_sheet, r, Column, r, LastColumn)).ToArray();

        public IRange[] Columns => Enumerable.Range(Column, WalkLastColumn - Column + 1).Select(c => (IRange)new Range(_sheet, Row, c, LastRow, c)).ToArray();

        public IRange EntireRow => new Range(_sheet, Row, 1, LastRow, XLHelper.MaxColumnNumber);

        public string Value
        {
            get => Cell.HasFormula ? "=" + Cell.FormulaA1 : CellValues.ToText(Cell.Value);
            set => ForEachCell(cell => CellValues.WriteTyped(cell, value));
        }

        public string Text
        {
            get
            {
                if (IsBlank)
                {
                    return null;
                }
                return Cell.DataType == XLDataType.Text && !Cell.HasFormula ? Cell.GetText() : Cell.GetFormattedString();
            }
            set => ForEachCell(cell => CellValues.Write(cell, value, false));
        }

        public string DisplayText => Cell.GetFormattedString();

        public double Number
        {
            get
            {
                if (Cell.HasFormula)
                {
                    return double.NaN;
                }
                var value = Cell.Value;
                return value.IsNumber ? value.GetNumber() : value.IsDateTime ? value.GetDateTime().ToOADate() : double.NaN;
            }
            set => ForEachCell(cell => cell.Value = value);
        }

        public DateTime DateTime
        {
            get => !Cell.HasFormula && Cell.Value.IsDateTime ? Cell.Value.GetDateTime() : DateTime.MinValue;
            set => ForEachCell(cell => cell.Value = value);
        }

        public bool Boolean
        {
            get => !Cell.HasFormula && Cell.Value.IsBoolean && Cell.Value.GetBoolean();
            set => ForEachCell(cell => cell.Value = value);
        }

        public object Value2
        {
            get => Cell.HasFormula ? "=" + Cell.FormulaA1 : CellValues.ToObject(Cell.Value);
            set => ForEachCell(cell => CellValues.Write(cell, value, true));
        }

        public string Formula
        {
            get => Cell.HasFormula ? "=" + Cell.FormulaA1 : null;
            set => ForEachCell(cell => cell.FormulaA1 = value);
        }

        public double FormulaNumberValue
        {
            get
            {
                var value = CellValues.Computed(Cell);
                return value.IsNumber ? value.GetNumber() : value.IsDateTime ? value.GetDateTime().ToOADate() : double.NaN;
            }
        }

        public string FormulaStringValue => CellValues.ToText(CellValues.Computed(Cell));

        public DateTime FormulaDateTime
        {
            get
            {
                var value = CellValues.Computed(Cell);
                return value.IsDateTime ? value.GetDateTime() : value.IsNumber ? DateTime.FromOADate(value.GetNumber()) : DateTime.MinValue;
            }
        }

        public bool HasDateTime => !Cell.HasFormula && Cell.DataType == XLDataType.DateTime;

        public bool IsBlank => !Cell.HasFormula && Cell.Value.IsBlank;

        public bool IsMerged => Cell.IsMerged();

        public string AddressGlobal => Row == LastRow && Column == LastColumn
            ? Cell.Address.ToStringFixed(XLReferenceStyle.A1, true)
            : Block.RangeAddress.ToStringFixed(XLReferenceStyle.A1, true);

        public string NumberFormat
        {
            get => CellStyle.NumberFormat;
            set => CellStyle.NumberFormat = value;
        }

        public IStyle CellStyle => new Style(Cell.Style, IsEntireRows ? Sheet.Rows(Row, LastRow).Style : Block.Style);

        public IBorders Borders => CellStyle.Borders;

        public ExcelHAlign HorizontalAlignment
        {
            get => CellStyle.HorizontalAlignment;
            set => CellStyle.HorizontalAlignment = value;
        }

        public bool WrapText
        {
            get => CellStyle.WrapText;
            set => CellStyle.WrapText = value;
        }

        public double ColumnWidth
        {
            get => Sheet.Column(Column).Width;
            set
            {
                for (var c = Column; c <= WalkLastColumn; c++)
                {
                    Sheet.Column(c).Width = value;
                }
            }
        }

        public double RowHeight
        {
            get => Sheet.Row(Row).Height;
            set
            {
                for (var r = Row; r <= LastRow; r++)
                {
                    Sheet.Row(r).Height = value;
                }
            }
        }

        /// <summary>
        /// flags is ignored here: only text cells are searched, by case-insensitive substring,
        /// whereas XlsIO honours ExcelFindType and can also look in numbers or formulas.
        /// </summary>
        public IRange FindFirst(string findValue, ExcelFindType flags)
        {
            if (string.IsNullOrEmpty(findValue))
            {
                return null;
            }
            var found = Sheet.Range(Row, Column, LastRow, WalkLastColumn)
                .CellsUsed(XLCellsUsedOptions.Contents, c => !c.HasFormula && c.DataType == XLDataType.Text
                    && c.GetText().IndexOf(findValue, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(c => c.Address.RowNumber).ThenBy(c => c.Address.ColumnNumber)
                .FirstOrDefault();
            return found == null ? null : this[found.Address.RowNumber, found.Address.ColumnNumber];
        }

        public IRange CopyTo(IRange destination)
        {
            var target = (Range)destination;
            Block.CopyTo(target.Sheet.Cell(target.Row, target.Column));
            return target[target.Row, target.Column, target.Row + LastRow - Row, target.Column + LastColumn - Column];
        }

        public void Merge()
        {
            Block.Merge();
        }

        public void Clear()
        {
            Block.Clear(XLClearOptions.All);
        }

        public void AutofitColumns()
        {
            for (var c = Column; c <= WalkLastColumn; c++)
            {
                Sheet.Column(c).AdjustToContents(Row, LastRow);
            }
        }

        public void AutofitRows()
        {
            Sheet.Rows(Row, LastRow).AdjustToContents();
        }

        public void BorderAround(ExcelLineStyle borderLine) => BorderAround(borderLine, Color.Black);

        public void BorderAround(ExcelLineStyle borderLine, Color borderColor)
        {
            Block.Style.Border.OutsideBorder = Style.ToXL(borderLine);
            Block.Style.Border.OutsideBorderColor = XLColor.FromArgb(borderColor.ToArgb());
        }

        public void FreezePanes()
        {
            Sheet.SheetView.Freeze(Row - 1, Column - 1);
        }

        private void ForEachCell(Action<IXLCell> action)
        {
            for (var r = Row; r <= LastRow; r++)
            {
                for (var c = Column; c <= WalkLastColumn; c++)
                {
                    action(Sheet.Cell(r, c));
                }
            }
        }
    }
}
