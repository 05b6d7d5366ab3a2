/*
 * Answer to ListFormAttachmentsQuery: the attachments of one form, listed without their data.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Queries
{
    public class ListFormAttachmentsResult
    {
        public IList<AttachmentDto> Items { get; set; }
    }
}
