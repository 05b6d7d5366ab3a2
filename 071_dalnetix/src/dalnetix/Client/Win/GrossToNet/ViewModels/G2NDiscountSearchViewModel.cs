using welvolor.dalnetix.Core.Values;
using Dalnetix.Core.Dto;
using System.Data;

namespace Dalnetix.Client.Win.GrossToNet.ViewModels
{
    /// <summary>
    /// Holds one page of search results as a DataSet bound to the grid, together with the total row
    /// count.
    /// </summary>
    public class G2NDiscountSearchViewModel
    {
        /// <summary>
        /// Load whole DataSet to the table
        /// </summary>
        public DataSet DataSet { get; set; }

        /// <summary>
        /// Total number of matching records, which can be larger than the number of rows held in
        /// DataSet.
        /// </summary>
        public int Count { get; set; }
    }
}
