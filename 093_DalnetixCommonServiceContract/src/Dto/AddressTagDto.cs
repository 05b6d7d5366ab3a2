/*
 * Ties one tag to one address id, on top of whatever its ordered key-name-with-validity base
 * carries.
 */
using Dalnetix.Core.Dto;
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class AddressTagDto : OrderedKeyNameWithValidityDto
    {
        /// <summary>
        /// TagDto
        /// </summary>
        public TagDto Tag { get; set; }
        /// <summary>
        /// Addressid
        /// </summary>
        public Guid AddressId { get; set; }
    }
}
