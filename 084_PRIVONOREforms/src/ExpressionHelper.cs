/*
 * Static helpers that read a contact email for a form and a stored dynamic value for an owner.
 * GetEmail uses the address of the form's person, or, when that address is absent and the supplier
 * is an institution, the address of the institution found by supplier id. Both email paths choose
 * the field through EmailFromAddress. GetProfile searches the dynamic values service by item key
 * and owner id.
 */
using System;
using System.Linq;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Core.ServiceLocator;

namespace PRIVONOR.Eforms
{
    public class ExpressionHelper
    {

        public static string GetEmail(object ctx)
        {
            var form = ctx as FormDto;
            var address = form?.Person?.Address;
            var email = string.Empty;
            // The person's address wins even if it holds no email; the institution is consulted
            // only when the address itself is null.
            if (address==null)
            {
                // With no form, no supplier id, or a non-institution supplier, the result stays
                // the empty string.
                if (form != null && form.SupplierId != null)
                {
                    if (form.SupplierType==ProviderType.Institution)
                    {
                        var institution =
                            Locator.Get<IInstitutionSearchService>("InstitutionSearchService").Search(form.SupplierId ??
                                                                                                      Guid.Empty);
                        if (institution?.Address != null)
                        {
                            email = EmailFromAddress(institution.Address);

                        }
                        return email;
                    }
                }
            }
            else
            {
                email = EmailFromAddress(address);
            }
            return email;
        }

        public static object GetProfile(string key, Guid? ownerId)
        {
            // Without an owner there is nothing to search by, so null is returned before the
            // service is resolved.
            if (ownerId == null)
            {
                return null;
            }
            var maintainDynamicValuesService = Locator.Get<IMaintainDynamicValuesService>("MaintainDynamicValuesService");
            
            var searchFilter = new DFSearchFilterDto()
            {
                ItemKey = key,
                RelatedObjectId = ownerId.Value,
            };
            var searchResult = maintainDynamicValuesService.SearchItems(searchFilter, true, null, true, false);

            if ( searchResult == null)
            {
                return null;
            }
            else
            {
                // Only the first match's Value is used; an empty result also yields null.
                return searchResult.FirstOrDefault()?.Value;
            }
           
        }

        private static string EmailFromAddress(AddressDto address)
        {
            var email = string.Empty;
            // Home email takes precedence over work; with neither set, the empty string is
            // returned, so GetEmail never returns null.
            if (!string.IsNullOrEmpty(address.EmailHome))
            {
                email = address.EmailHome;
            } else if (!string.IsNullOrEmpty(address.EmailWork))
            {
                email = address.EmailWork;
            }
            return email;
        }
    }
}
