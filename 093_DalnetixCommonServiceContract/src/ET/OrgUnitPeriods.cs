/*
 * Holds each org unit's period list keyed by the unit's Guid, obtained as one shared instance
 * through the service locator, and picks the period that covers today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class OrgUnitPeriods : AbstractDictionaryTable<Guid, IList<PeriodDto>>
    {
        private static OrgUnitPeriods _tet;
        public static OrgUnitPeriods ET
        {
            get { return _tet = _tet ?? Core.ServiceLocator.Locator.Get<OrgUnitPeriods>();}
        }

        public override IList<PeriodDto> this[Guid pKey]
        {
            get
            {
                IList<PeriodDto> vdb;
                // The bool result is ignored, so a missing key does not throw; the caller gets
                // whatever TryGetValue leaves in vdb.
                TryGetValue(pKey, out vdb);
                return vdb;
            }
        }

        public PeriodDto GetCurrent(Guid ou)
        {
            IList<PeriodDto> vdb;
            PeriodDto current = null;
            if (this.TryGetValue(ou, out vdb))
                current = vdb.FirstOrDefault(p => p.DateFrom <= DateTime.Today && p.DateTo >= DateTime.Today);
            return current;
        }
    }
}
