/*
 * Defines a TrackingDiary domain object that only sets its BeTypeNumber when constructed.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class TrackingDiary : BaseObject
    {
        public TrackingDiary()
        {
            BeTypeNumber = 3050;
        }
    }
}
