/*
 * Carries a product's local SKU and supplier name under a named legal entity.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Product.Service.Contract.Dto
{
    public class ProductLegalEntityDto : ObjectWithIdDto
    {
        public string LegalEntityName { get; set; }
        public string LocalSku { get; set; }
        public string SupplierName { get; set; }
    }
}
