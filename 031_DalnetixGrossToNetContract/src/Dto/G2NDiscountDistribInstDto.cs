/*
 * Links a discount to a distributor and an institution code, plus an optional bill-to distributor
 * and code, a dynamic field value, alternative codes, a validity window and a financial-bonus
 * usage flag.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NDiscountDistribInstDto : ObjectWithIdDto
    {
        public Guid? DistributorId { get; set; }
        public Guid? BillToDistributorId { get; set; }
        public string DistributorInstitutionCode { get; set; }
        public string BillToDistributorInstitutionCode { get; set; }
        public string DynFieldValue { get; set; }
        public Guid? DynFieldId { get; set; }
        public DistribInstCodeDto CodeDto { get; set; }
        public List<DistribInstCodeDto> AlternativeCodeDto { get; set; }
        public DistribInstCodeDto BillToCodeDto { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public bool UsedInFinBonus { get; set; }

        public InstitutionDto Institution { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy. The clone shares CodeDto, BillToCodeDto,
        /// Institution and the same AlternativeCodeDto list, so adding to that list through either
        /// instance shows up in both.
        /// </summary>
        public G2NDiscountDistribInstDto Clone()
        {
            return (G2NDiscountDistribInstDto) MemberwiseClone();
        }
    }
}
