/*
 * Supplies institution suggestions for an InstitutionViewModel, one per printable name with street
 * and city, each holding its matching customer codes. An isRunning flag makes a call that arrives
 * while a lookup is in progress return null instead of starting another.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract;
using System.Collections;
using System.Linq;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Client.Win.Base.Services;
using System;

namespace Dalnetix.Client.Win.GrossToNet.Provider
{
    public class InstitutionProvider : WpfControls.Editors.ISuggestionProvider
    {
        protected IG2NLocal G2NLocal { get; set; }

        public InstitutionProvider()
        {
            G2NLocal = Locator.Get<IG2NLocal>("G2NLocal");
        }

        public bool UseBillToDistributor { get; set; }

        /// <summary>
        /// Set only around the G2NLocal lookup and cleared before grouping starts.
        /// </summary>
        private bool isRunning = false;

        public IEnumerable GetSuggestions(object data, string filter)
        {
            // A call made during a lookup gets no suggestions rather than waiting for the running
            // one.
            if (isRunning)
            {
                return null;
            }

            filter = filter.Trim();

            if (data is InstitutionViewModel viewModel)
            {
                isRunning = true;
                try
                {
                var i = G2NLocal.GetDistributorInstitutionsList(viewModel.SearchDate == DateTime.MinValue ? DateTime.Today : viewModel.SearchDate, null, filter,
                        AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<TelsaVio.Core.Values.BEGeoUnitVO>().Select(x => x.GeoUnit.Id));
                // If the lookup throws, the finally block below resets the flag instead.
                isRunning = false;

                // Entries that share the same printable name, street and city collapse into one
                // suggestion. The grouping runs only when the result is enumerated, after the flag
                // is already cleared.
                return i.GroupBy(x => x.Institution.PrintNameWithStreetAndCity)
                       .Select(x => new InstitutionWithCustomerCodes()
                       {
                           InstitutionFullName = x.Key,
                           CustomerCodes = x.ToList()
                       });
                }
                finally
                {
                    isRunning = false;
                }
            }

            return null;
        }
    }
}
