/*
 * Gives every new TrackingEntry the inherited BeTypeNumber 3052 at construction.
 */
using Dalnetix.Core.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class TrackingEntry : BaseObject
{
    public TrackingEntry()
    {
        BeTypeNumber = 3052;
    }
}
