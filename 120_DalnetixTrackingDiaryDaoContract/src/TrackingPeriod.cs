/*
 * Defines a TrackingPeriod domain object that only sets its BeTypeNumber when constructed.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class TrackingPeriod : BaseObject
    {
        public TrackingPeriod()
        {
            BeTypeNumber = 3051;
        }
    }
}
