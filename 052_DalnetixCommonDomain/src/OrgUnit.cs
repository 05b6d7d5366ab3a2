/*
 * OrgUnit entity with type number 100. It holds a name, a sort order, three identifier strings, an
 * OrgUnitType, and two IList<PeriodOrgUnit> collections, PeriodOrgUnits and PersonOrgUnits.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class OrgUnit : BusinessEntity
    {
        public OrgUnit() : base()
        {
            this.BeTypeNumber = 100;
        }

        public virtual string Name { get; set; }
        public virtual int Sorder { get; set; }
        public virtual string Idno1 { get; set; }
        public virtual string Idno2 { get; set; }
        public virtual string Idno3 { get; set; }
        public virtual OrgUnitType Type { get; set; }      
        public virtual IList<PeriodOrgUnit> PeriodOrgUnits { get; set; }
        public virtual IList<PeriodOrgUnit> PersonOrgUnits { get; set; }
    }
    
}
