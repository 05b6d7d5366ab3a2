using Dalnetix.Common.Service.Contract.Dto.DF;
using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Filter for special offer search; nullable members leave that criterion unset.
    /// </summary>
    public class SpecialOffersSearchFilterDto
    {
        public Guid TemplateId { get; set; }
        public Guid? DistributorId { get; set; }
        /// <summary>
        /// Used to filter where target basic is product
        /// </summary>
        public Guid? ProductId { get; set; }
        /// <summary>
        /// Used to filter rows where IsSpecific is true and respects target list
        /// </summary>
        public IList<DFItemValueDto> Profiles { get; set; }
        /// <summary>
        /// Used to filter rows where IsSpecific is true and respects target list
        /// </summary>
        public Guid? InstitutionId { get; set; }
        public DateTime? Date { get; set; }

        public TransferOrderItemDto Item { get; set; }
    }
}
