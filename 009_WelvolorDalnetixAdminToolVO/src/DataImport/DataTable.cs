/*
 * Stores import data column by column in a list of DataColumn and offers a row view over it. A
 * table is built either from columns directly or from rows, which the constructor transposes into
 * columns; Rows transposes them back on first read. ColumnNames and Rows are computed once and
 * cached, so they do not follow later changes made through Columns or DeleteRow.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class DataTable
    {
        private List<string> columnNames;

        private List<DataRow> rows;

        private List<DataColumn> data;

        public DataTable()
        {
        }

        /// <summary>
        /// Rejects a null or empty list, or one whose first column has no cells; in those cases the
        /// table stays without data.
        /// </summary>
        public DataTable(List<DataColumn> pData)
        {
            if (pData == null || pData.Count == 0 || pData[0].Cells == null || pData[0].Cells.Count == 0)
            {
                return;
            }
            data = pData;
        }

        /// <summary>
        /// Takes the first row's cell count as the column count. Shorter rows are padded with a new
        /// empty DataCell, and cells past that count in longer rows are left out. For rows of 3 and
        /// 2 cells, column 2 holds row 0's third cell and one blank cell. Cells are reused, not
        /// copied.
        /// </summary>
        public DataTable(List<DataRow> pData)
        {
            if (pData == null || pData.Count == 0 || pData[0].Count == 0)
            {
                return;
            }
            List<DataColumn> newData = new List<DataColumn>();
            int dataColumnCount = pData[0].Cells.Count;
            int dataRowCount = pData.Count;
            for (int column = 0; column < dataColumnCount; column++)
            {
                List<DataCell> newDataCells = new List<DataCell>();
                for (int row = 0; row < dataRowCount; row++)
                {
                    DataCell newDataCell;
                    if (pData[row].Count > column)
                    {
                        newDataCell = pData[row].Cells[column];
                    }
                    else
                    {
                        newDataCell = new DataCell();
                    }
                    newDataCells.Add(newDataCell);
                }
                DataColumn newDataColumn = new DataColumn(newDataCells);
                newData.Add(newDataColumn);
            }
            data = newData;
        }

        /// <summary>
        /// Filled from the column names on first read; returns an empty list when the table has no
        /// data.
        /// </summary>
        public List<string> ColumnNames
        {
            get
            {
                if (columnNames == null)
                {
                    columnNames = new List<string>();
                    if (data != null)
                    {
                        foreach (DataColumn column in data)
                        {
                            columnNames.Add(column.Name);
                        }
                    }
                }
                return columnNames;
            }
        }

        public List<DataRow> Rows
        {
            get
            {
                if (rows == null)
                {
                    rows = new List<DataRow>();
                    if (data != null && data.Count > 0)
                    {
                        // The row count comes from the first column's cell count. For two columns
                        // of three cells this builds three rows of two cells each. A column too
                        // short for an index adds no cell to that row.
                        int columnCount = data[0].Cells.Count;
                        int dataColumnCount = data.Count;
                        for (int column = 0; column < columnCount; column++)
                        {
                            List<DataCell> dataCells = new List<DataCell>();
                            for (int row = 0; row < dataColumnCount; row++)
                            {
                                if (data[row].Count > column)
                                {
                                    dataCells.Add(data[row].Cells[column]);
                                }
                            }
                            rows.Add(new DataRow(dataCells));
                        }
                    }
                }
                return rows;
            }
        }

        public List<DataColumn> Columns
        {
            get
            {
                if (data == null)
                {
                    data = new List<DataColumn>();
                }
                return data;
            }
            set
            {
                data = value;
            }
        }

        /// <summary>
        /// Collects the cell at pIndex from each column long enough to have one, so the row can
        /// have fewer cells than there are columns. The table must have data, since data is read
        /// directly here.
        /// </summary>
        public DataRow GetRow(int pIndex)
        {
            List<DataCell> dataCells = new List<DataCell>();
            foreach (var column in data)
            {
                if (column.Cells.Count > pIndex)
                {
                    dataCells.Add(column.Cells[pIndex]);
                }
            }
            return new DataRow(dataCells);
        }

        /// <summary>
        /// Removes index pIndex from every column, and RemoveAt throws for a column with pIndex or
        /// fewer cells. Rows that were cached before this call keep the deleted cells.
        /// </summary>
        public void DeleteRow(int pIndex)
        {
            foreach (var column in data)
            {
                column.Cells.RemoveAt(pIndex);
            }
        }
    }
}
