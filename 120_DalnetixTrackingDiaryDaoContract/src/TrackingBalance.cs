/*
 * Defines a TrackingBalance domain object that only sets its BeTypeNumber when constructed.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class TrackingBalance : BaseObject
    {
        public TrackingBalance()
        {
            BeTypeNumber = 3054;
        }
        
    }
}
