using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class Molecule : BaseObject
    {
        /// <summary>
        /// 602 is the type number for molecules; the Guid constructor sets it through this one.
        /// </summary>
        public Molecule()
        {
            this.BeTypeNumber = 602;
        }

        public Molecule(Guid id)
            : this()
        {
            Id = id;
        }

        public virtual string Inn
        {
            get;
            set;
        }
    }
}
