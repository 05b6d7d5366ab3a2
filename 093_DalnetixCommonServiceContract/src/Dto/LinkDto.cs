/*
 * A link with name, URL, type, raw icon bytes, a published flag and an optional period from
 * nullable ValidFrom and ValidTo.
 */
using Dalnetix.Core.Dto;

using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class LinkDto : ObjectWithExtIdDto
    {
        public string Name { get; set; }

        public string Url { get; set; }

        public DramerexTypeDto LinkType { get; set; }

        public byte[] Icon { get; set; }

        public bool Published { get; set; }
        public DateTime? ValidFrom { get; set; }
        public DateTime? ValidTo { get; set; }
    }
}
