using System;
using System.Collections;
using TelsaVio.Core.Values;
using PRIVONOR.Eforms.Contract;

namespace TelsaVio.Core.Objects
{
    /// <summary>
    /// Compares ActivityVO objects based on their creation date, used for sorting in lists.
    /// </summary>
    public class ActivityCreatedDateComparer : IComparer
    {
        /// <summary>
        /// Compares two objects and returns a value indicating whether one is less than, equal to, or greater than the other.
        /// </summary>
        /// <param name="x">The first object to compare.</param>
        /// <param name="y">The second object to compare.</param>
        /// <returns>Less than zero if x is less than y, zero if x equals y, greater than zero if x is greater than y.</returns>
        public int Compare(Object x, Object y)
        {
            ActivityVO a = x as ActivityVO;
            ActivityVO b = y as ActivityVO;

            // Only when both arguments are ActivityVO is the order by CreatedDate, earliest first.
            if (a != null && b != null)
            {
                return a.CreatedDate.CompareTo(b.CreatedDate);
            }
            else
            {
                // Any pair with a null or non-ActivityVO value returns 1, even when both sides are
                // invalid or the arguments are swapped, so such items have no consistent position
                // in a sort.
                return 1;
            }
        }
    }
}
