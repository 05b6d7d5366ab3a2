/*
 * Gives one user an EditableFrom–EditableTo window for a target group held as a DynFldItemVO. Both
 * references start null.
 */
using System;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
	public class TargetGroupUserEditabilityVO : BaseVO
	{
		public TargetGroupUserEditabilityVO()
			: base()
		{ }

		public TargetGroupUserEditabilityVO(Guid pId)
			: base()
		{
			Id = pId;
		}

		public DynFldItemVO TargetGroup { get; set; }
		public UserVO User { get; set; }
		public DateTime EditableFrom { get; set; }
		public DateTime EditableTo { get; set; }
	}
}
