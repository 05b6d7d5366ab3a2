/*
 * Gives every new UserCar the inherited BeTypeNumber 3056 at construction.
 */
using Dalnetix.Core.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class UserCar : BaseObject
{
    public UserCar()
    {
        BeTypeNumber = 3056;
    }
}
