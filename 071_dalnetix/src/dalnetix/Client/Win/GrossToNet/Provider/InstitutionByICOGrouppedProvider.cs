/*
 * Builds suggestions for an InstitutionViewModel by fetching institution entries from G2NLocal
 * with no distributor given. It then groups them by institution Ico, so each suggestion carries
 * one Ico and all of its matching customer codes. Any other data type gets null.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract;
using System.Collections;
using System.Linq;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Client.Win.Base.Services;
using System;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Provider
{
    public class InstitutionByICOGrouppedProvider : WpfControls.Editors.ISuggestionProvider
    {
        protected IG2NLocal G2NLocal { get; set; }

        public InstitutionByICOGrouppedProvider()
        {
            G2NLocal = Locator.Get<IG2NLocal>("G2NLocal");
        }

        public bool UseBillToDistributor { get; set; }

        public IEnumerable GetSuggestions(object data, string filter)
        {
            filter = filter.Trim();

            if (data is InstitutionViewModel viewModel)
            {
                // Distributor and third argument are both null, and the trimmed filter goes as the
                // last argument. A MinValue SearchDate means today. GroupBy is deferred, so
                // grouping happens when the control enumerates the result.
                return G2NLocal.GetDistributorInstitutionsList(viewModel.SearchDate == DateTime.MinValue ? DateTime.Today : viewModel.SearchDate, null, null,
                        AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<TelsaVio.Core.Values.BEGeoUnitVO>().Select(x => x.GeoUnit.Id), filter)
                    .GroupBy(x => x.Institution.Ico)
                    .Select(x => new InstitutionWithCustomerCodes()
                    {
                        InstitutionIco = x.Key,
                        CustomerCodes = x.ToList()
                    });
            }

            return null;
        }
    }
}
