/*
 * Per-person target group lists keyed by Guid, obtained as one shared instance through the service
 * locator.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core;
using Dalnetix.EnumerationTables;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class TargetGroups : AbstractDictionaryTable<Guid, IList<PersonTargetGroupDto>>
    {
        private static TargetGroups _tet;
        public static TargetGroups ET
        {
            get
            {
                // The located instance is kept in the static field, so once the locator returns
                // non-null it is not called again.
                return _tet = _tet ?? Core.ServiceLocator.Locator.Get<TargetGroups>();
            }
        }

        static TargetGroups()
        {
            StaticInitialize();
        }

        public static void StaticInitialize()
        {
        }
    }
}
