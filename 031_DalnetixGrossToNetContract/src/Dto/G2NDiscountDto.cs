using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.UP;
using Dalnetix.Core.Dto;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NDiscountDto : ObjectWithIdDto
    {
        /// <summary>
        /// Items is not created here, so Clone throws unless Items has been set.
        /// </summary>
        public G2NDiscountDto()
        {
            DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
            Boundaries = new List<G2NDiscountBoundaryDto>();
            AvailableActions = new List<ActionDto>();
        }

        public UserDto Owner { get; set; }

        public DramerexTypeDto Type { get; set; }
        public DramerexTypeDto State { get; set; }
        public DramerexTypeDto Frequency { get; set; }

        /// <summary>
        /// Parent discount ID, null if not specified
        /// </summary>
        public Guid? ParentDiscount { get; set; }

        public string Number { get; set; }

        public string DistributorNumber { get; set; }

        public String Name { get; set; }

        public DateTime Date { get; set; }

        public DateTime RequestedFrom { get; set; }

        public DateTime RequestedTo { get; set; }

        public DateTime ApplianceDate { get; set; }

        public String Note { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public bool DisableCreatingTO { get; set; }

        public bool IsDirectPayout { get; set; }

        public bool LoadAllSales { get; set; }

        public decimal Bonus { get; set; }

        public decimal Paid { get; set; }

        public PeriodDto Period { get; set; }

        public G2NTemplateDto Template { get; set; }

        public IList<G2NDiscountItemDto> Items { get; set; }
        public int TotalItemCount { get; set; }
        public int ItemBatchIndex { get; set; }
        public Dictionary<Guid, String> EvaluatedDiscounts { get; set; }

        public decimal Bruto { get; set; }

        public IList<G2NDiscountDistribInstDto> DistributorInstitutions { get; set; }

        public IList<G2NDiscountBoundaryDto> Boundaries { get; set; }

        public IList<ActionDto> AvailableActions { get; set; }

        /// <summary>
        /// First non-default of Date, ValidFrom, ValidTo, else today; Date counts as unset only at
        /// MinValue.
        /// </summary>
        public DateTime RozhodneDatum
        {
            get
            {
                if (Date != DateTime.MinValue)
                    return Date;

                if (ValidFrom != null)
                    return ValidFrom.Value;

                if (ValidTo != null)
                    return ValidTo.Value;

                return DateTime.Today;
            }
            
        }

        [IgnoreDataMember]
        public IList<string> OwnerOrgUnits { set; get; }

        /// <summary>
        /// Items and distributor institutions get copied per element; Boundaries, Comments,
        /// Collisions and other lists stay shared with the original.
        /// </summary>
        public G2NDiscountDto Clone()
        {
            G2NDiscountDto clone = ((G2NDiscountDto)MemberwiseClone());


            clone.Items = new List<G2NDiscountItemDto>();
            // Throws if Items or DistributorInstitutions is null.
            foreach (var item in Items)
            {
                clone.Items.Add(item.Clone());
            }
            clone.DistributorInstitutions = new List<G2NDiscountDistribInstDto>();
            foreach (var discount in DistributorInstitutions)
            {
                clone.DistributorInstitutions.Add(discount.Clone());
            }

            return clone;
        }

        public decimal GrossToNetEstimate { get; set; }

        public bool IsEditable { get; set; }

        public BulkAction? Action { get; set; }

        public bool DontLoadTemplateItems { get; set; }

        /// <summary>
        /// ak je true neodstrani polozky zo server side discountu ak ich na clinet side nemame
        /// </summary>
        public bool DontDeleteMissingItems { get; set; }

        public IList<G2NDiscountCommentDto> Comments { get; set; }

        /// <summary>
        /// ak je true pri aktivacii detekuje kolizie a pri relevantnej kolizii ho neaktivuje, ale vyhodi message 
        /// s tym ze pouzivatel musi detekciu striktne vykonat tlacidlom check collision
        /// </summary>
        public bool EndAllIntersectionsOnAction { get; set; }

        public List<UpValueDto> UPItems { get; set; }

        /// <summary>
        /// ak je true pouzivatelovi je dostupne tlacidlo check collision
        /// </summary>
        public bool CanCreateCollision { get; set; }

        /// <summary>
        /// ak je true, pri akcii sa nema vykonat detekcia na kolizie
        /// </summary>
        public bool CheckCollision { get; set; }

        /// <summary>
        /// kolizie detekovane u dalo template
        /// </summary>
        public List<CheckCollisionResult> Collisions { get; set; }

        public bool ModifiedByPerformAction { get; set; }
    }
}
