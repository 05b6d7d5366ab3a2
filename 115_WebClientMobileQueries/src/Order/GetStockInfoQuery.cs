/*
 * Stock lookup inputs in which only institutionId is non-nullable. The distributor appears both as
 * a nullable Guid and as a distributorInstitutionCode string, alongside an optional date,
 * template, bill-to institution and FSMTypeKey.
 */
using System;

namespace WebClient.Mobile.Queries.Order
{
    public class GetStockInfoQuery
    {
        public Guid? distributorId { get; set; }
        public Guid institutionId { get; set; }
        public string distributorInstitutionCode { get; set; }
        public DateTime? date { get; set; }
        public bool? loadMinimalStock { get; set; }
        public Guid? templateId { get; set; }
        public Guid? billToInstitutionId { get; set; }
        public string FSMTypeKey { get; set; }
    }
}
