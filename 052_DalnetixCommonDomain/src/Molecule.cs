using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class Molecule : BaseObject
    {
        /// <summary>
        /// 602 is the type number for molecules; the Guid constructor does not set it.
        /// </summary>
        public Molecule()
        {
            this.BeTypeNumber = 602;
        }

        public Molecule(Guid id)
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
