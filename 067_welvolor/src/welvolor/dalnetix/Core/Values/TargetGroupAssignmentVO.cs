/*
 * Assigns a target group, held as a DynFldItemVO, to an org unit with an EditableFrom–EditableTo
 * window. Both references start as new empty objects.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
	public class TargetGroupAssignmentVO : BaseVO
	{
		private OrgUnitVO _orgUnit = new OrgUnitVO();
		private DynFldItemVO _targetGroup = new DynFldItemVO();

		public DynFldItemVO TargetGroup
		{
			get { return _targetGroup; }
			set { _targetGroup = value; }
		}
		public OrgUnitVO OrgUnit
		{
			get { return _orgUnit; }
			set { _orgUnit = value; }
		}
		public DateTime EditableFrom { get; set; }
		public DateTime EditableTo { get; set; }
	}
}
