/*
 * Gives every new TrackingBalance the inherited BeTypeNumber 3054 at construction.
 */
using Dalnetix.Core.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class TrackingBalance : BaseObject
{
    public TrackingBalance()
    {
        BeTypeNumber = 3054;
    }
}
