/*
 * Bundles the editable and printable flags with the list of actions currently offered.
 */
using System.Collections.Generic;
using Dalnetix.Core.Dto;

namespace Dalnetix.GrossToNet.Contract.Dto
{
    public class G2NActionsDto 
    {
        public bool IsEditable { get; set; }
        public bool IsPrintable { get; set; }
        public IList<ActionDto> Actions { get; set; }
    }
}
