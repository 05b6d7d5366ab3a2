/*
 * Gives every new TrackingDiary the inherited BeTypeNumber 3050 at construction.
 */
using Dalnetix.Core.Domain;
namespace Dalnetix.TrackingDiary.Dao.Contract.Domain;

public class TrackingDiary : BaseObject
{
    public TrackingDiary()
    {
        BeTypeNumber = 3050;
    }
}
