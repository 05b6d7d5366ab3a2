/*
 * Key combining a date and an id, equal when both match exactly. ToString uses only the date part
 * of Date, while Equals and GetHashCode use the full value including time.
 */
using System;

namespace Dalnetix.Core.Dto
{
    public class DateIdKey
    {
        public DateTime Date { get; set; }
        public Guid Id { get; set; }
        public override string ToString()
        {
            return Id.ToString() + Date.Date.ToString();
        }
        public override bool Equals(object obj)
        {
            DateIdKey o = obj as DateIdKey;
            if (o == null) return false;

            return this.Date.Equals(o.Date) && this.Id.Equals(o.Id);
        }
        public override int GetHashCode()
        {
            return (this.Date.GetHashCode() + this.Id.GetHashCode());
        }
    }
}
