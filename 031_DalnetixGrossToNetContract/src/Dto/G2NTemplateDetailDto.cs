/*
 * Gathers one template's header data (name, type id and key, dynamic flag, state, note and an
 * optional validity window) together with its item, boundary, chain and privilege lists. Both
 * constructors only touch Id.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NTemplateDetailDto : ObjectWithIdDto
    {
        #region constructors

		public G2NTemplateDetailDto(){}

        public G2NTemplateDetailDto(Guid id) 
        {
            Id = id;
        }

        #endregion
        
        public Guid templateId { get; set; }

        public string Name { get; set; }

        public Guid TypeId { get; set; }

        public string TypeKey { get; set; }

        public bool IsDynamic { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public Guid StateId { get; set; }
        
        public string Note { get; set; }

        /// <summary>
        /// None of the four lists is created by a constructor, so each stays null until assigned,
        /// and callers must check for null before enumerating.
        /// </summary>
        public List<G2NTemplateItemDto> TemplateItem { get; set; }

        public List<G2NTemplateBoundaryDto> Boundaries { get; set; }

        public List<G2NTemplateChainDto> ChainItem { get; set; }

        public List<G2NTemplatePrivilegeDto> PrivilegeItem { get; set; }
    }
}
