/*
 * Answer to SelectClientQuery: the form filled in for the chosen client, and the parent forms
 * offered for it.
 */
using Dalnetix.Core.Dto;
using PRIVONOR.Eforms.Contract.Dto;
using System.Collections.Generic;

namespace PRIVONOR.Eforms.Contract.Queries
{
    public class SelectClientResult
    {
        public FormDto Form { get; set; }

        public List<OrderedKeyNameDto> AvailableParentForms { get; set; }
    }
}
