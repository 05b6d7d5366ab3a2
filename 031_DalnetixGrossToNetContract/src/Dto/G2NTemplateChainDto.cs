/*
 * Links a template, through templateId, to a profile value under a profile id, with an optional
 * validity window. The second constructor presets the inherited Id.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NTemplateChainDto : ObjectWithIdDto
    {
        #region constructors

        public G2NTemplateChainDto() { }

        /// <summary>
        /// Only Id is set here; every other property keeps its default until it is assigned.
        /// </summary>
        public G2NTemplateChainDto(Guid id)
        {
            Id = id;
        }

        #endregion

        public Guid templateId { get; set; }

        public string ProfileValue { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public Guid ProfileId { get; set; }

    }
}
