/*
 * Carries a G2N template as plain data: name, a type Guid, a dynamic flag, an optional validity
 * window, item and boundary lists, a state Guid and a note.
 */
using Dalnetix.Core.Dto;
using System;
using System.Collections.Generic;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NTemplateDto : ObjectWithIdDto
    {
        public G2NTemplateDto()
        {
        }

        /// <summary>
        /// Sets only the Id inherited from ObjectWithIdDto, so Items and Boundaries stay null until
        /// assigned.
        /// </summary>
        public G2NTemplateDto(Guid id)
        {
            Id = id;
        }

        public string Name { get; set; }

        public Guid idType23 { get; set; }

        public bool IsDynamic { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public IList<G2NTemplateItemDto> Items { get; set; }

        public IList<G2NTemplateBoundaryDto> Boundaries { get; set; }

        public Guid StateId { get; set; }

        public string Note { get; set; }
    }
}
