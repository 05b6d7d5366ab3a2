/*
 * Describes one distributor: its name and key, contact emails and customer codes, its institution
 * and type, nine identifier slots and a validity window. Parent holds another DistributorDto, so
 * distributors can form a tree, and the Distributors table treats a null Parent as a top-level
 * distributor.
 */
using Dalnetix.Core.Dto;
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class DistributorDto : ObjectWithIdDto
    {
        public DistributorDto()
        {
        }

        /// <summary>
        /// Sets only the inherited Id; the lists and every other member stay null until assigned.
        /// </summary>
        public DistributorDto(System.Guid id)
        { 
            this.Id = id;
        }

        /// <summary>
        /// Emaily distributora
        /// </summary>
        public List<string> Emails { get; set; }

        /// <summary>
        /// Customer codes
        /// </summary>
        public List<string> CustomerCodes { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Key
        /// </summary>
        public string Key { get; set; }
        /// <summary>
        /// parent distributor
        /// </summary>
        public DistributorDto Parent { get; set; }
        public InstitutionDto Institution { get; set; }
        /// <summary>
        /// Distributor type
        /// </summary>
        public DramerexTypeDto DistributorType { get; set; }
        public string Idno1 { get; set; }
        public string Idno2 { get; set; }
        public string Idno3 { get; set; }
        public string Idno4 { get; set; }
        public string Idno5 { get; set; }
        public string Idno6 { get; set; }
        public string Idno7 { get; set; }
        public string Idno8 { get; set; }
        public string Idno9 { get; set; }
        public System.DateTime? ToValidTo { get; set; }
        public System.DateTime? ToValidFrom { get; set; }
        /// <summary>
        /// SalesDataId is a plain int, so an unset value reads as 0 rather than null.
        /// </summary>
        public int SalesDataId { get; set; }
    }
}
