/*
 * Gives every new Car the inherited BeTypeNumber 3055, set in its constructor.
 */
using Dalnetix.Core.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class Car : BaseObject
{
    public Car()
    {
        BeTypeNumber = 3055;
    }
}
