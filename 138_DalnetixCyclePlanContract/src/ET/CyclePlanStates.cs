/*
 * An enumeration table of plan states with no named entries.
 */
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.CyclePlan.Contract.ET
{
    public class CyclePlanStates : DramerexTypeEnumerationTable<CyclePlanStates>
    {
    }
}
