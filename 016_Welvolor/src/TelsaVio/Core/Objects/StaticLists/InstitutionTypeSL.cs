/*
 * Adds to the institution-type list a lookup of the first pharmacy type, or null when none is
 * flagged.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
    public class InstitutionTypeSL : DramerexTypeSL<InstitutionTypeVO>
    {
        public static InstitutionTypeVO GetPharmacy()
        {
            return Instance.List.Find(t => t.IsPharmacy);
        }
    }
}
