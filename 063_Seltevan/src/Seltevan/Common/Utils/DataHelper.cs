/*
 * Reshapes a DataTable's columns against a two-column name map, and joins GUIDs into one separated
 * string; both are static helpers that need no instance.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;

namespace Seltevan.Common.Utils
{
    public class DataHelper
    {
        public DataHelper()
        {
        }
        public static void filterDataSetColumnsByArray(DataColumnCollection pColumns, string[,] pColMappings)
        {
            ArrayList lDeleteList = new ArrayList();
            DataColumnCollection lColumns = pColumns;
            foreach (DataColumn lDataCol in lColumns)
            {
                bool lToDelete = true;
                // Each map row is a pair of current name and new name. A column whose name equals
                // a row's first entry exactly, with case, is renamed to the second entry and kept,
                // and the first matching row wins. Any column that no row matches is removed.
                for (int i = 0; i <= pColMappings.GetUpperBound(0); i++)
                {
                    if (pColMappings[i, 0].Equals(lDataCol.ColumnName))
                    {
                        lToDelete = false;
                        lDataCol.ColumnName = pColMappings[i, 1];
                        break;
                    }
                }
                if (lToDelete)
                {
                    lDeleteList.Add(lDataCol);
                }
            }
            // Columns are removed only after the walk, because changing the collection while
            // enumerating it would throw.
            foreach (DataColumn lDataCol in lDeleteList)
            {
                lColumns.Remove(lDataCol);
            }
        }
        public static string buildIdList(Guid[] pIds)
        {
            return buildIdList(pIds, ",");
        }
        public static string buildIdList(Guid[] pIds, string pSeparator)
        {
            // A null array or a null separator gives an empty string, and so does an empty array;
            // two IDs give "id1,id2" with the default comma.
            if (pIds == null || pSeparator == null) { return ""; };
            StringBuilder lReturnValue = new StringBuilder("");
            foreach (Guid lId in pIds)
            {
                if (lReturnValue.Length > 0)
                {
                    lReturnValue.Append(pSeparator);
                }
                lReturnValue.Append(lId.ToString());
            }

            return lReturnValue.ToString();

        }
    }
}
