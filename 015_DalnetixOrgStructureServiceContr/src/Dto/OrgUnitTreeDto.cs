/*
 * Pairs an org unit node with its parent unit, giving one edge of the tree.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.OrgStructure.Service.Contract.Dto;

	public class OrgUnitTreeDto :
    ObjectWithIdDto
{
    public virtual OrgUnitDto Node { get; set; }
    public virtual OrgUnitDto Parent { get; set; }
}
