/*
 * Holds a code and a chain string for one distributor, identified through the inherited Id. The
 * Guid constructor sets that Id, and the parameterless one does not.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    public class DistribInstCodeChainDto : ObjectWithIdDto
    {
        public DistribInstCodeChainDto()
        {
        }

        public DistribInstCodeChainDto(Guid id)
        { 
            this.Id = id;
        }

        /// <summary>
        /// Id Distributora
        /// </summary>
        public Guid DistributorId { get; set; }


        public string Code { get; set; }

        public string Chain { get; set; }
    }
}
