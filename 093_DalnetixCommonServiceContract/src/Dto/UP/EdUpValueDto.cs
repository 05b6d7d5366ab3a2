/*
 * Adds an optional EdEntry id to the UpValueBaseDto fields.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto.UP
{
    public class EdUpValueDto : UpValueBaseDto
    {
        public System.Guid? EdEntry { get; set; }
    }

}
