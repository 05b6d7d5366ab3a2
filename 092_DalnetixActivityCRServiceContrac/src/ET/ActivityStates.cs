/*
 * Enumeration table for activity states; it adds nothing to its generic base.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.ActivityCR.Service.Contract.ET
{
    public class ActivityStates : DramerexTypeEnumerationTable<ActivityStates>
    {
    }
}
