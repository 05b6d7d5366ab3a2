/*
 * Groups a list of DataCell objects under one import attribute and column name. Cells is created
 * on first read, Name pushes its value into each cell's ColumnName, and the write-only Ignore sets
 * the flag on every cell. Order matters: Name only reaches cells that are in the list when it is
 * set.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    [DebuggerDisplay("{Name}")]
    public class DataColumn
    {
        #region Constructors (3) 

        public DataColumn()
        {
        }

        /// <summary>
        /// A null or empty list leaves cells and ImportAttribute unset. Otherwise the list itself
        /// is kept, not copied, and the attribute comes from the first cell only.
        /// </summary>
        public DataColumn(List<DataCell> pCells)
        {
            if(pCells == null || pCells.Count == 0) return;
            cells = pCells;
            ImportAttribute = cells[0].ImportAttribute;
        }

        public DataColumn(ImportAttributeVO attribute)
        {
            ImportAttribute = attribute;
            // cells is still null at this point, so no cell gets a ColumnName. A null attribute
            // throws NullReferenceException here.
            Name = attribute.DisplayName;
        }
        #endregion Constructors 
        #region Properties (5)

        /// <summary>
        /// Goes through Cells, so reading Count on a column with no list creates an empty one and
        /// returns 0.
        /// </summary>
        public int Count { get { return Cells.Count; } }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                // Cells added after Name is set keep their old ColumnName until Name is assigned
                // again.
                if (cells == null) return;
                foreach (DataCell cell in cells)
                {
                    cell.ColumnName = _name;
                }
            }
        }

        public ImportAttributeVO ImportAttribute { get; set; }

        private List<DataCell> cells;
        public List<DataCell> Cells
        {
            get
            {
                if(cells == null)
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

        public bool Ignore 
        { 
            set
            {
                foreach ( var cell in Cells )
                    cell.Ignore = value;
            } 
        }
        #endregion Properties 
    }
}
