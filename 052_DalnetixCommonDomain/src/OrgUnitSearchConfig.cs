/*
 * Links one OrgUnit to one SearchConfig together with a sort order. The constructor sets type
 * number 121, and every member is a virtual auto-property.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class OrgUnitSearchConfig : BaseObject
    {
        public OrgUnitSearchConfig()
            : base()
        {
            this.BeTypeNumber = 121;
        }

        public virtual OrgUnit OrgUnit
        {
            get;
            set;
        }
        public virtual SearchConfig SearchConfig
        {
            get;
            set;
        }

        public virtual int Sorder { get; set; }
    }
}
