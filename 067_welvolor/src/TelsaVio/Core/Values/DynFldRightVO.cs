/*
 * Links an org unit and a field group to a right, together with a value id. Only ValueId passes
 * through UpdateDirty; the OrgUnit, Group and Right setters assign directly, so changing them is
 * not tracked.
 */
using System;

using TelsaVio.Core.Values;

namespace TelsaVio.Core.Values
{
	public class DynFldRightVO : BaseVO
	{
		private OrgUnitVO _orgUnit;
		private DynFldGroupVO _group;
		private RightVO _right;
		private Guid _valueId = Guid.Empty;

		public DynFldRightVO()
		{
		}

		public DynFldRightVO(OrgUnitVO orgUnit, DynFldGroupVO group, RightVO right)
		{
			this._orgUnit = orgUnit;
			this._group = group;
			this._right = right;
		}

		public Guid ValueId
		{
			get
			{
				return _valueId;
			}
			set
			{
				UpdateDirty(_valueId, value);
				_valueId = value;
			}
		}
		public OrgUnitVO OrgUnit
		{
			get
			{
				return _orgUnit;
			}
			set
			{
				_orgUnit = value;
			}
		}
		public DynFldGroupVO Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
			}
		}
		public RightVO Right
		{
			get
			{
				return _right;
			}
			set
			{
				_right = value;
			}
		}
	}
}
