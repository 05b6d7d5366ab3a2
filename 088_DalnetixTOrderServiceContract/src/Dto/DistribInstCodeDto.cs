using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Distributor code for an institution; InstitutionId may be null.
    /// </summary>
    public class DistribInstCodeDto : ObjectWithIdDto
    {
        public DistribInstCodeDto()
        {
        }

        /// <summary>
        /// Sets only Id; the other members keep their defaults.
        /// </summary>
        public DistribInstCodeDto(Guid id)
        {
            this.Id = id;
        }
        
        /// <summary>
        /// Id Distributora
        /// </summary>
        public Guid DistributorId { get; set; }


        /// <summary>
        /// Id Lekarny
        /// </summary>
        public Guid? InstitutionId { get; set; }

        /// <summary>
        /// Kody sukl (3siky)
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Nazev distributora pro potreby FSMu
        /// </summary>
        public string DistributorName { get; set; }

        public string IdNo { get; set; }

        /// <summary>
        /// Prislusna instituce
        /// </summary>
        public InstitutionDto Institution { get; set; }

        /// <summary>
        /// Platnost od kdy je chain platny
        /// </summary>
        public DateTime? ValidFrom { get; set; }

        /// <summary>
        /// Platnost do kdy je chain platny
        /// </summary>
        public DateTime? ValidTo { get; set; }
        
        /// <summary>
        /// je schvaleno a muze se pouzivat
        /// </summary>
        public bool Approved { get; set; }
    }
}
