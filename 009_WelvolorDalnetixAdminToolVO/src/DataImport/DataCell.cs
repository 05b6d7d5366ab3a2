/*
 * Represents one imported cell: the value as an object, its original text, the ImportAttributeVO
 * it belongs to, an ignore flag and the column name.
 */
using System.Diagnostics;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    [DebuggerDisplay("{CellValue}")]
    public class DataCell
    {
        #region Constructors (2)

        public DataCell()
        {
        }

        public DataCell(object val)
        {
            CellValue = val;
        }

        #endregion Constructors

        #region Properties (5)

        public object CellValue { get; set; }
        public string OriginalCellValue { get; set; }
        public ImportAttributeVO ImportAttribute { get; set; }
        public bool Ignore { get; set; }
        public string ColumnName { get; set; }
        #endregion Properties
        #region Methods (1)

        /// <summary>
        /// Copies CellValue, OriginalCellValue, Ignore and the ImportAttribute reference, so both
        /// cells share one attribute object. ColumnName is not copied and stays null on the clone.
        /// The return type is object, so callers must cast.
        /// </summary>
        public object Clone()
        {
            return new DataCell(CellValue)
                   {
                       OriginalCellValue = OriginalCellValue,
                       ImportAttribute = ImportAttribute,
                       Ignore = Ignore
                   };
        }
        #endregion Methods
    }
}
