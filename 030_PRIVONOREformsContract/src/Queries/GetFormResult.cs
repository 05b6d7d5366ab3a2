/*
 * Answer to GetFormQuery: the stored or new form with its template, the parent forms offered for
 * it, a count of child forms, and its media.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using PRIVONOR.Eforms.Contract.Dto;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Queries
{
    public class GetFormResult
    {
        public FormDto Form { get; set; }

        public FormTemplateDto Template { get; set; }

        public List<OrderedKeyNameDto> AvailableParentForms { get; set; }

        public int AvailableChildFormsCount { get; set; }

        public IList<ClmAppDto> Medias { get; set; }

        public bool HasMedia { get; set; }
    }
}
