/*
 * A row of import cells, each found by the key of its import attribute, with optional nested child
 * rows. Both lists are created on first access when unset, and Clone copies the row and its
 * children deeply.
 */
using System.Collections.Generic;
using System.Linq;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class DataRow
    {
        private List<DataCell> cells;
        private List<DataRow> childRows;

        public DataRow()
        {
        }

        /// <summary>
        /// A null or empty list leaves cells unset, so Cells later returns a fresh empty list
        /// rather than the list that was passed in.
        /// </summary>
        public DataRow(List<DataCell> pCells)
        {
            if (pCells == null || pCells.Count == 0)
            {
                return;
            }
            cells = pCells;
        }

        /// <summary>
        /// Returns the first cell whose ImportAttribute is set and has the given Key, or null when
        /// none matches; cells without an attribute are skipped.
        /// </summary>
        public DataCell this[string key]
        {
            get
            {
                return Cells.FirstOrDefault(cell => cell.ImportAttribute != null && cell.ImportAttribute.Key == key);
            }
        }

        public int Count
        {
            get
            {
                return Cells.Count;
            }
        }

        public List<DataCell> Cells
        {
            get
            {
                if (cells == null)
                {
                    cells = new List<DataCell>();
                }
                return cells;
            }
            set
            {
                cells = value;
            }
        }

        public List<DataRow> ChildRows
        {
            get
            {
                if (childRows == null)
                {
                    childRows = new List<DataRow>();
                }
                return childRows;
            }
            set
            {
                childRows = value;
            }
        }

        /// <summary>
        /// Each cell is copied through DataCell.Clone and each child row recursively, so the copy
        /// shares no list with this row.
        /// </summary>
        public object Clone()
        {
            return new DataRow
            {
                Cells = Cells.Select(cell => (DataCell) cell.Clone()).ToList(),
                ChildRows = ChildRows.Select(row => (DataRow) row.Clone()).ToList()
            };
        }
    }
}
