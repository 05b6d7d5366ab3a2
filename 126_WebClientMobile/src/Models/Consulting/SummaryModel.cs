/*
 * Gathers a closing summary: two payment amounts, a note and a priority, yes/no flags for several
 * areas, and a note for each area except the one tied to ExclusiveWantSolve. The class holds data
 * only and is marked with ISupportsLogging.
 */
using Dalnetix.Core.Dto;

namespace WebClient.Mobile.Models.Consulting
{
    public class SummaryModel: ISupportsLogging
    {
        /// <summary>
        /// Sets all seven strings to empty, so none of them starts null.
        /// </summary>
        public SummaryModel()
        {
            Note = string.Empty;
            Priority = string.Empty;
            PensionNote = string.Empty;
            PropertySaveNote = string.Empty;
            HousingNote = string.Empty;
            InvestmentNote = string.Empty;
            RisksNote = string.Empty;
        }

        public decimal OntimePayment { get; set; }
        public decimal RegularlyPayment { get; set; }

        public string Note { get; set; }
        public string Priority { get; set; }

        public bool ExclusiveWantSolve { get; set; }
        public bool PensionWantSolve { get; set; }
        public bool PropertySave { get; set; }
        public bool HousingWantSolve { get; set; }
        public bool InvestmentWantSolve { get; set; }
        public bool RisksWantSolve { get; set; }

        public string PensionNote { get; set; }
        public string PropertySaveNote { get; set; }
        public string HousingNote { get; set; }
        public string InvestmentNote { get; set; }
        public string RisksNote { get; set; }

    }
}
