/*
 * Gives every new TrackingPeriod the inherited BeTypeNumber 3051 at construction.
 */
using Dalnetix.Core.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class TrackingPeriod : BaseObject
{
    public TrackingPeriod()
    {
        BeTypeNumber = 3051;
    }
}
