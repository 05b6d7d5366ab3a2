// Stand-in for the Syncfusion.XlsIO enums (Syncfusion Essential XlsIO), with the values this project uses.
using System;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Excel97to2003,
        Excel2007,
        Excel2013,
        Xlsx
    }

    /// <summary>How a stream is read: Automatic tells xlsx, xls and text (CSV) apart by their content.</summary>
    public enum ExcelOpenType
    {
        Automatic
    }

    public enum ExcelFindType
    {
        /// <summary>Cells whose text holds the value, in any letter case.</summary>
        Text
    }

    public enum ExcelInsertOptions
    {
        /// <summary>Inserted rows take the format of the row above.</summary>
        FormatAsBefore,
        /// <summary>Inserted rows have no format.</summary>
        FormatDefault
    }

    public enum WorksheetVisibility
    {
        Visible,
        Hidden
    }

    [Flags]
    public enum ExcelExportDataTableOptions
    {
        None = 0,
        /// <summary>The first row gives the column names.</summary>
        ColumnNames = 1,
        /// <summary>Formula cells give their computed value instead of the formula.</summary>
        ComputedFormulaValues = 2,
        /// <summary>A column whose values are all of one type gets that type.</summary>
        DetectColumnTypes = 4,
        DetectTypes = DetectColumnTypes,
        /// <summary>Every value is the text the cell shows.</summary>
        ExtractDisplayText = 16
    }

    public enum ExcelHAlign
    {
        HAlignGeneral,
        HAlignCenter
    }

    public enum ExcelLineStyle
    {
        None,
        Thin,
        Medium,
        Thick
    }

    public enum ExcelBordersIndex
    {
        EdgeLeft,
        EdgeTop,
        EdgeBottom,
        EdgeRight,
        DiagonalUp,
        DiagonalDown
    }

    /// <summary>Colours of the Excel palette; the value is the palette index.</summary>
    public enum ExcelKnownColors
    {
        Black = 8,
        White = 9,
        Red = 10,
        Blue = 12,
        Green = 17,
        Grey_25_percent = 22,
        Light_blue = 48
    }
}
