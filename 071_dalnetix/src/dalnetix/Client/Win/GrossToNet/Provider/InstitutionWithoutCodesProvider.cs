/*
 * Searches full institution records by name through the InstitutionSearchService located at
 * construction. It ignores the data context and returns the current page of results as a list.
 */
using Dalnetix.Client.Win.GrossToNet.ViewModels;
using Dalnetix.GrossToNet.Contract;
using System.Collections;
using System.Linq;
using Dalnetix.Core.ServiceLocator;
using TelsaVio.Client.Win.Base.Services;
using System;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Client.Win.GrossToNet.Provider
{
    public class InstitutionWithoutCodesProvider : WpfControls.Editors.ISuggestionProvider
    {
        protected IInstitutionSearchService InstitutionSearchService { get; set; }

        public InstitutionWithoutCodesProvider()
        {
            InstitutionSearchService = Locator.Get<IInstitutionSearchService>("InstitutionSearchService");
        }

        public IEnumerable GetSuggestions(object dataContext, string filter)
        {
            filter = filter.Trim();

            // A filter shorter than five characters after trimming returns null, so "Abc  " (three
            // characters) starts no search.
            if(filter.Length < 5)
                return null;

            var f = new InstitutionSearchFilterDto()
            {
                Name = filter
            };
            // Fresh paging and sorting DTOs are passed with their default settings.
            var result = InstitutionSearchService.SearchFullInstitutions(f, new PagingInfoDto(), new SortingInfoDto(), true);
            // ToList materializes the returned page so the control gets a concrete list.
            return result.CurrentData.ToList();
        }
    }
}
