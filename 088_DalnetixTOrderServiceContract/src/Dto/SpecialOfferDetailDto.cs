using Dalnetix.Common.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Full special offer row with target, thresholds and conditional product group.
    /// </summary>
    public class SpecialOfferDetailDto : SpecialOfferDto
    {
        public IList<String> TargetKeys { get; set; }
        public Guid? TargetKeyType { get; set; }
        public Guid? DistributorId { get; set; }
        public Guid ProductId { get; set; }
        public decimal? Percentage { get; set; }
        public String Name { get; set; }
        public DramerexTypeDto Type { get; set; }
        public decimal? Price { get; set; }
        public Guid ProductGroupId { get; set; }
        public decimal? ValueLevelFrom { get; set; }
        public int? PiecesLevelFrom { get; set; }
        public bool IsCumulative { get; set; }
        /// <summary>
        /// Condition on another product group; the thresholds apply to ConditionalProductGroupId.
        /// </summary>
        public int? ConditionalProductGroup_PiecesLevelFrom { get; set; }
        public decimal? ConditionalProductGroup_ValueLevelFrom { get; set; }
        public Guid? ConditionalProductGroupId { get; set; }
        public List<TransferOrderTemplateDto> RelatedTemplates { get; set; }

        
        /// <summary>
        /// Memberwise clone
        /// </summary>
        /// <returns></returns>
        public SpecialOfferDetailDto DeepClone()
        {
            // Shallow copy despite the name: TargetKeys, Type and RelatedTemplates stay shared
            // with the original.
            return this.MemberwiseClone() as SpecialOfferDetailDto;
        }

        /// <summary>
        /// Returns Name, which may be null.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Instituce ID. Nastaveni pro TO v modulu Slevove akce.
        /// </summary>
        public Guid? InstitutionId { get; set; }

        /// <summary>
        /// priznak pro negativni filter tzn, ze produkt nesmi byt ve vybranych,prodejnich skupinach, a profile nesmi byt u instituce definovane. 
        /// </summary>
        public bool TargetNegative { get; set; }
    }
}
