/*
 * Defines a TrackingValue domain object that holds a string Field and sets its BeTypeNumber when
 * constructed.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class TrackingValue : BaseObject
    {
        public TrackingValue()
        {
            BeTypeNumber = 3053;
        }

        public virtual string Field { get; set; }
        
    }
}
