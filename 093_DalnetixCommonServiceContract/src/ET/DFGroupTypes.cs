/*
 * Holds DF group types keyed by Key. It offers filtered views for the PERSON and INSTITUTION keys.
 */
using System.Collections.Generic;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.EnumerationTables;
using System.Linq;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class DFGroupTypes : ObjectWithIdEnumerationTable<DFGroupTypes, DFGroupTypeDto>
    {
        public static IList<DFGroupTypeDto> Person
        {
            // Builds a new list from ET on each read. It is empty when no member has the key,
            // never null.
            get { return (ET.Where(x => x.Key == "PERSON")).ToList(); }
        }

        public static IList<DFGroupTypeDto> Institution
        {
            get { return (ET.Where(x => x.Key == "INSTITUTION")).ToList(); }
        }

        protected override string GetMemberKey(DFGroupTypeDto enumerationMember)
        {
            return enumerationMember.Key;
        }
    }
}
