/*
 * Street with name, zip and city; both constructors set type number 115.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    public class Street : Core.Domain.BaseObject
    {
        /// <summary>
        /// Chains first, so the type number is set before Id is assigned.
        /// </summary>
        public Street(Guid id) : this()
        {
            Id = id;
        }

        public Street()
        {
            BeTypeNumber = 115;
        }

        public virtual string Name { get; set; }
        public virtual string Zip { get; set; }

        public virtual City City { get; set; }
    }
}
