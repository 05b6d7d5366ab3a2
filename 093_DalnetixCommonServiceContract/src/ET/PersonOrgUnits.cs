/*
 * Lists of person org-unit records keyed by user and day, obtained as one shared instance through
 * the service locator.
 */
using System.Collections.Generic;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class PersonOrgUnits : AbstractDictionaryTable<PersonOrgUnitKey, IList<PersonOrgUnitDto>>
    {
        private static PersonOrgUnits _tet;
        public static PersonOrgUnits ET
        {
            get
            {
                return _tet = _tet ?? Core.ServiceLocator.Locator.Get<PersonOrgUnits>();
            }
        }

        public override IList<PersonOrgUnitDto> this[PersonOrgUnitKey pKey]
        {
            get
            {
                IList<PersonOrgUnitDto> vdb;
                // The TryGetValue result is ignored, so a missing key does not throw; vdb holds
                // whatever TryGetValue leaves in it.
                TryGetValue(pKey, out vdb);
                return vdb;
            }
        }
    }
}
