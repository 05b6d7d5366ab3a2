/*
 * Gives every new TrackingValue the inherited BeTypeNumber 3053 at construction.
 */
using Dalnetix.Core.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class TrackingValue : BaseObject
{
    public TrackingValue()
    {
        BeTypeNumber = 3053;
    }
}
