/*
 * Supplies autocomplete suggestions of institutions for one distributor, taken from the G2NLocal
 * service that is resolved at construction and matched against the trimmed typed text. The
 * distributor comes from the editor's view model, and UseBillToDistributor picks between a
 * CustomerCodeViewModel's Distributor and its BillToDistributor. Each of the three queries is
 * limited to the current user's geo units. When no distributor can be taken from the data, null is
 * returned.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Client.Win.Base.Services;
using System;

namespace Dalnetix.Client.Win.GrossToNet.Provider
{
    public class InstitutionByCodeProvider : WpfControls.Editors.ISuggestionProvider
    {
        protected IG2NLocal G2NLocal { get; set; }

        public InstitutionByCodeProvider()
        {
            G2NLocal = Locator.Get<IG2NLocal>("G2NLocal");
        }

        public bool UseBillToDistributor { get; set; }

        public IEnumerable GetSuggestions(object data, string filter)
        {
            filter = filter.Trim();

            // A CustomerByDistributorViewModel is queried as of DateTime.Now, time included,
            // rather than by a search date. Without a Distributor it falls through to the final
            // null.
            if (data is CustomerByDistributorViewModel && ((CustomerByDistributorViewModel)data).Distributor != null)
            {
                return G2NLocal.GetDistributorInstitutionsList(DateTime.Now, ((CustomerByDistributorViewModel)data).Distributor.Id, filter,
                    AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<TelsaVio.Core.Values.BEGeoUnitVO>().Select(x => x.GeoUnit.Id));
            }
            else if (data is CustomerCodeViewModel customerCodeViewModel)
            {
                // A SearchDate still at DateTime.MinValue counts as unset, so today's date is used
                // instead.
                if (!UseBillToDistributor && customerCodeViewModel.Distributor != null)
                {
                    return G2NLocal.GetDistributorInstitutionsList(customerCodeViewModel.SearchDate == DateTime.MinValue ? DateTime.Today : customerCodeViewModel.SearchDate, customerCodeViewModel.Distributor.Id, filter,
                        AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<TelsaVio.Core.Values.BEGeoUnitVO>().Select(x => x.GeoUnit.Id));
                }
                else if (UseBillToDistributor && customerCodeViewModel.BillToDistributor != null)
                {
                    return G2NLocal.GetDistributorInstitutionsList(customerCodeViewModel.SearchDate == DateTime.MinValue ? DateTime.Today : customerCodeViewModel.SearchDate, customerCodeViewModel.BillToDistributor.Id, filter,
                        AppSession.Instance.CurrentUser.Values.Person.GeoUnits.Cast<TelsaVio.Core.Values.BEGeoUnitVO>().Select(x => x.GeoUnit.Id));
                }
            }
            // Null also comes back for any other data type, or when the distributor chosen by
            // UseBillToDistributor is null.
            return null;
        }

        /// <summary>
        /// Fetches the chain for a distributor's institution code at the given date straight from
        /// ServerProxy, without going through G2NLocal.
        /// </summary>
        public string GetChain(Guid distributorId, string distInstCode, DateTime date)
        {
            return ServerProxy.Instance.GetChainForDistInst(distributorId, distInstCode, date);
        }
    }
}
