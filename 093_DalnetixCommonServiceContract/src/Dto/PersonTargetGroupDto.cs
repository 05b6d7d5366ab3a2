/*
 * A person's membership in a target-group item for a validity range and period, with an optional
 * editing window. Equality and hashing use only four of its fields.
 */
using System;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class PersonTargetGroupDto
    {
        public Guid PersonId { get; set; }
    
        public Guid DfItemId { get; set; }
        public string Name { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public Guid PeriodId { get; set; }

        public DateTime? EditableFrom { get; set; }
        public DateTime? EditableTo { get; set; }

        /// <summary>
        /// Compares DfItemId, PersonId, ValidFrom and ValidTo. Name, PeriodId and the editable
        /// dates are ignored, so rows that differ only there compare equal. Null or another type
        /// gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var x = obj as PersonTargetGroupDto;
            if (x == null)
            {
                return false;
            }

            return this.DfItemId == x.DfItemId &&
                   this.PersonId == x.PersonId &&
                   this.ValidFrom == x.ValidFrom &&
                   this.ValidTo == x.ValidTo;
        }

        /// <summary>
        /// Sums the hashes of the same four fields Equals compares, so equal objects hash alike. In
        /// the default unchecked context the sum wraps on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            return this.PersonId.GetHashCode() +
                   this.DfItemId.GetHashCode() +
                   this.ValidFrom.GetHashCode() +
                   this.ValidTo.GetHashCode();
        }
    }
}
