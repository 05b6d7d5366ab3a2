/*
 * Request filter: a tag-filtering switch and the list of tag ids to match.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class AddressTagFilterDto
    {
        public bool FilterByTags { get; set; }
        public List<Guid> UserTags { get; set; }
    }
}
