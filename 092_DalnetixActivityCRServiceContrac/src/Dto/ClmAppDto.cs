/*
 * Carries one packaged app record between service and callers: description, icon and zip bytes,
 * version data, the manifest both as raw text and as a parsed PresentationConfigDto, and Guid
 * lists that scope where the app applies. Identity comes from the ObjectWithIdDto base. Nothing
 * here keeps Manifest and ManifestDto in step, so whichever is filled depends on the code that
 * builds the object.
 */
using System;
using System.Collections.Generic;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using Dalnetix.Common.Service.Contract.Dto;
    using Dalnetix.Core.Dto;
  
    public class ClmAppDto : ObjectWithIdDto
    {
        public virtual string Description { get; set; }
        public virtual byte[] Icon { get; set; }
        public virtual byte[] ZipData { get; set; }
        public virtual string Group { get; set; }
        public virtual string Name { get; set; }
        public virtual string Version { get; set; }
        public virtual decimal Size { get; set; }
        public virtual DateTime ChangeDate { get; set; }
        public virtual string Manifest { get; set; }
        public virtual PresentationConfigDto ManifestDto { get; set; }
        public virtual DramerexTypeDto QnrType { get; set; }
        public virtual Guid ClmPresentationId { get; set; }
        /// <summary>
        /// The three scoping lists are not initialized, so a reader must handle both null and
        /// empty.
        /// </summary>
        public virtual List<Guid> ActivityTypeList { get; set; }
        public virtual List<Guid> SpecializationList { get; set; }
        public virtual List<Guid> PersonTypeInstitutionList { get; set; }
        
        public virtual DateTime? ActiveFrom { get; set; }

        public virtual DateTime? ActiveTo { get; set; }

        public virtual string CRC { get; set; }

        public virtual int Sorder { get; set; }
        public virtual ClmStatus StatusCode { get; set; }
    }
}
