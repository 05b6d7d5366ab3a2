/*
 * Adds one date check to the DiscountViewModelD validation: a new discount (empty Id) may not
 * start before today. ValidFrom never reaches the base indexer and otherwise reports no error; a
 * null ValidFrom compares as false and passes. All other columns go to the base indexer.
 */
using System;

using Dalnetix.Client.Win.GrossToNet.Types.D_FIN_BONUS;
using Dalnetix.Client.Win.GrossToNet.ViewModels;

namespace Dalnetix.Client.Win.GrossToNet.Types
{
    public class DiscountViewModelACCGS : DiscountViewModelD, IMultipleCustomersViewModel
    {
        public override string this[string columnName]
        {
            get
            {
                if (columnName == nameof(ValidFrom))
                {
                    if (Id == Guid.Empty)
                    {
                        if (ValidFrom < DateTime.Today)
                        {
                            return "Nelze zadávat podmínky do minulosti.";
                        }
                    }
                }
                else
                {
                    return base[columnName];
                }

                return string.Empty;
            }
        }
    }
}
