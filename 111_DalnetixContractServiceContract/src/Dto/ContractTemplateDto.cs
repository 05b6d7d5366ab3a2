using System;

using Dalnetix.Core.Dto;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Contract.Service.Contract.Dto
{
    /// <summary>
    /// Contract Template DTO.
    /// </summary>
    public class ContractTemplateDto : ObjectWithIdDto
    {
        /// <summary>
        /// Template's type.
        /// </summary>
        /// <value>
        /// Type of the template.
        /// </value>
        public DramerexTypeDto Type { get; set; }

        /// <summary>
        /// Template's data.
        /// </summary>
        /// <value>
        /// Data of the template.
        /// </value>
        public Byte[] Data { get; set; }

        /// <summary>
        /// Template's name.
        /// </summary>
        /// <value>
        /// Name of the template.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Template's sort order.
        /// </summary>
        /// <value>
        /// Sort order of the template.
        /// </value>
        public int Sorder { get; set; }

        /// <summary>
        /// Template's manufacturer id.
        /// </summary>
        /// <value>
        /// Manufacturer id of the template.
        /// </value>
        public Guid? ManufacturerId { get; set; }
    }

}
