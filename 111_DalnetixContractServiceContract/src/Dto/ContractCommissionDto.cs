/*
 * Carries contract commissions. ContractCommissionDto records one amount credited to a profiting
 * contract, with an optional source contract. The two summary classes gather contracts with their
 * attachment ids and commission values. Both summaries compute Date from the contract value whose
 * field key is CF_M_DAY, parsed with the current culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.Core.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    public class ContractCommissionDto : ObjectWithIdDto
    {
        public virtual DramerexTypeDto CommissionType { get; set; }
        public virtual ContractDto? SourceContract { get; set; }
        public virtual ContractDto ProfitingContract { get; set; }
        public virtual decimal CommissionBase { get; set; }
        public virtual decimal Amount { get; set; }
        public virtual string Currency {  get; set; }
        public virtual DateTime Date { get; set; }
        public virtual bool SystemCalculated { get; set; }
        public virtual string Note { get; set; }
    }

    public class ContractCommissionSummaryGroupedDto
    {
        public string StateName { get; set; }
        public string PersonName { get; set; }
        public List<ContractDto> Contract { get; set; }
        public List<Guid?> AttachmentIds { get; set; }
        public List<decimal> CommissionsValue { get; set; }
        /// <summary>
        /// Takes the latest CF_M_DAY date over all contracts and is recomputed on every read.
        /// Contract must be non-empty, and each contract needs a CF_M_DAY value that parses, or the
        /// getter throws.
        /// </summary>
        public DateTime Date => Contract.Select(c => DateTime.Parse(
                c.Values.FirstOrDefault(v => v.Field.Key == "CF_M_DAY").Value))
            .Max();
    }

    public class ContractCommissionSummaryDto
    {
        public ContractDto Contract { get; set; }
        public Guid? AttachmentId { get; set; }
        public decimal CommissionsValue { get; set; }
        /// <summary>
        /// Same CF_M_DAY lookup for a single contract, so Contract and that value must be present
        /// before Date is read.
        /// </summary>
        public DateTime Date => DateTime.Parse(this.Contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_DAY").Value);
    }
}
