namespace Dalnetix.Tools.Service.Contract.Dto
{
    /// <summary>
    /// Location of a value in a workbook: worksheet number, row index and column index.
    /// </summary>
    public class ExcelCell
    {
        public ExcelCell(int sheetNo, int row, int column)
        {
            SheetNo = sheetNo;
            Row = row;
            Column = column;
        }

        public int SheetNo { get; }

        public int Row { get; }

        public int Column { get; }
    }
}
