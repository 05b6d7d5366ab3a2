// Stand-in for the value handling of Syncfusion XlsIO cells: how a ClosedXML cell's value is read and written
// as XlsIO's Value, Value2, Text, Number and DateTime give and take it.
using System;
using System.Globalization;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    internal static class CellValues
    {
        /// <summary>The computed value of a formula cell, its stored value when it can't be worked out.</summary>
        internal static XLCellValue Computed(IXLCell cell)
        {
            try
            {
                return cell.Value;
            }
            catch (Exception)
            {
                return cell.CachedValue;
            }
        }

        /// <summary>Blank null, a number double, a date DateTime, else bool, string or TimeSpan.</summary>
        internal static object ToObject(XLCellValue value)
        {
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return null;
                case XLDataType.Boolean:
                    return value.GetBoolean();
                case XLDataType.Number:
                    return value.GetNumber();
                case XLDataType.DateTime:
                    return value.GetDateTime();
                case XLDataType.TimeSpan:
                    return value.GetTimeSpan();
                case XLDataType.Error:
                    return ToText(value);
                default:
                    return value.GetText();
            }
        }

        /// <summary>The value as text: numbers and dates in the current culture, TRUE/FALSE, "" when blank.</summary>
        internal static string ToText(XLCellValue value)
        {
            switch (value.Type)
            {
                case XLDataType.Blank:
                    return string.Empty;
                case XLDataType.Boolean:
                    return value.GetBoolean() ? "TRUE" : "FALSE";
                case XLDataType.Number:
                    return value.GetNumber().ToString(CultureInfo.CurrentCulture);
                case XLDataType.DateTime:
                    return value.GetDateTime().ToString(CultureInfo.CurrentCulture);
                default:
                    return value.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Writes a .NET value with its type; text is parsed like typed input when asked.</summary>
        internal static void Write(IXLCell cell, object value, bool parseText)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    cell.Clear(XLClearOptions.Contents);
                    break;
                case string text when parseText:
                    WriteTyped(cell, text);
                    break;
                case string text:
                    cell.Value = text;
                    break;
                case bool flag:
                    cell.Value = flag;
                    break;
                case DateTime date:
                    cell.Value = date;
                    break;
                case TimeSpan time:
                    cell.Value = time;
                    break;
                case byte or sbyte or short or ushort or int or uint or long or ulong or float or double or decimal:
                    cell.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    break;
                default:
                    cell.Value = Convert.ToString(value, CultureInfo.CurrentCulture);
                    break;
            }
        }

        /// <summary>"=..." becomes a formula; a number, date or TRUE/FALSE in the current culture gets that type.</summary>
        internal static void WriteTyped(IXLCell cell, string text)
        {
            if (text == null)
            {
                cell.Clear(XLClearOptions.Contents);
            }
            else if (text.Length > 1 && text[0] == '=')
            {
                cell.FormulaA1 = text;
            }
            else if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out var number))
            {
                cell.Value = number;
            }
            else if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var date))
            {
                cell.Value = date;
            }
            else if (bool.TryParse(text, out var flag))
            {
                cell.Value = flag;
            }
            else
            {
                cell.Value = text;
            }
        }

        /// <summary>A cell's value for ExportDataTable; null when blank.</summary>
        internal static object Export(IXLCell cell, ExcelExportDataTableOptions options)
        {
            if (options.HasFlag(ExcelExportDataTableOptions.ExtractDisplayText))
            {
                var shown = cell.GetFormattedString();
                return shown.Length == 0 ? null : shown;
            }
            if (cell.HasFormula && !options.HasFlag(ExcelExportDataTableOptions.ComputedFormulaValues))
            {
                return "=" + cell.FormulaA1;
            }
            return ToObject(cell.HasFormula ? Computed(cell) : cell.Value);
        }
    }
}
