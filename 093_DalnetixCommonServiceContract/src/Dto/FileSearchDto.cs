/*
 * Search criteria for files by id, file name or related entity. The two Guid criteria are
 * nullable.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class FileSearchDto
    {
        public virtual Guid? Id { get; set; }
        public virtual string Filename { get; set; }
        public virtual Guid? RelatedEntityId { get; set; }
    }
}
