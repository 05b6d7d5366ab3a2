/*
 * Enumeration table of org unit tree edges, keyed by each edge's node id.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.OrgStructure.Service.Contract.Dto;
	namespace Dalnetix.OrgStructure.Service.Contract.ET;

public class OrgUnitsTree
    : ObjectWithIdEnumerationTable<OrgUnitsTree, OrgUnitTreeDto>
{
    public static new OrgUnitTreeDto EmptyValue = new OrgUnitTreeDto();

    protected override string GetMemberKey(OrgUnitTreeDto member)
    {
        // Each member must have Node set, or reading its Id throws.
        return member.Node.Id.ToString();
    }
}
