/*
 * Sorts grid cells by the whole number their text parses to, so numeric text orders by value and
 * not alphabetically; the order is ascending unless the constructor is passed false.
 */
using System;
using System.Collections;
using Infragistics.Win.UltraWinGrid;
namespace TelsaVio.Client.Win.App.Forms
{
    public class SortComparerWholeNumber : IComparer
    {

        int sortOrder;
        bool _asc=true;
        public SortComparerWholeNumber()
        {
        }
        public SortComparerWholeNumber(bool asc)
        {
            _asc = asc;
        }

        int IComparer.Compare(Object x, Object y)
        {
            UltraGridCell a = (UltraGridCell)x;
            UltraGridCell b = (UltraGridCell)y;
           

            int firstval;
            try
            {
                firstval = int.Parse((string)a.Value);
            }
            catch
            {
                // Any value that is null, is not a string or fails to parse counts as 0, so "abc"
                // sorts with "0".
                firstval = 0;
            }

            int secondval;
            try
            {
                secondval = int.Parse((string)b.Value);
            }
            catch
            {
                secondval = 0;
            }
            sortOrder = (firstval).CompareTo(secondval);

            if(!_asc){
                // For example, 3 against 7 gives -1, which becomes 1 when sorting descending.
                sortOrder = sortOrder * -1;
            }

            return sortOrder;
        }
    }
}
