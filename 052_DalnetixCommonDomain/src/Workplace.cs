/*
 * Workplace of a person at an institution and unit, with address, position, up to three
 * specializations and three id-number strings; the constructor sets type number 17.
 */
using System;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class Workplace : Core.Domain.BaseObject
    {
        public Workplace()
            : base()
        {
            this.BeTypeNumber = 17;
        }

        public virtual string Data { get; set; }
        public virtual string Idno1 { get; set; }
        public virtual string Idno2 { get; set; }
        public virtual string Idno3 { get; set; }
        /// <summary>
        /// Primary and Sorder are plain ints, so both are 0 until set.
        /// </summary>
        public virtual int Primary { get; set; }
        public virtual int Sorder { get; set; }

        /// <summary>
        /// Spec1 to Spec3 are separate references, not a list, so a fourth specialization would
        /// need a new property.
        /// </summary>
        public virtual Specialization Spec1 { get; set; }
        public virtual Specialization Spec2 { get; set; }
        public virtual Specialization Spec3 { get; set; }
        public virtual Address Address { get; set; }
        public virtual Institution Institution { get; set; }
        public virtual InstitutionUnit InstUnit { get; set; }
        public virtual Person Person { get; set; }
        public virtual Position Position { get; set; }
    }
}
