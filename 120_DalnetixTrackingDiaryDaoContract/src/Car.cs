/*
 * Defines a Car domain object that only sets its BeTypeNumber when constructed.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.TrackingDiary.Dao.Contract.Domain
{
    public class Car : BaseObject
    {
        public Car()
        {
            BeTypeNumber = 3055;
        }
    }
}
