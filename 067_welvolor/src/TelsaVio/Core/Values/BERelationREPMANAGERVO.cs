/*
 * Holds a relation between a rep and a manager, both PersonVO, on top of the relation type and
 * update status kept by BERelationVO. Clone copies the relation type and manager through their own
 * Clone methods but hands the copy the same Rep object, and DisplayName shows the manager or a
 * fixed placeholder.
 */
using System;

namespace TelsaVio.Core.Values
{
	[Serializable]
	public class BERelationREPMANAGERVO : BERelationVO
	{
		private PersonVO _rep = null;
		private PersonVO _manager = null;

		public BERelationREPMANAGERVO()
		{
		}

		public BERelationREPMANAGERVO(Guid pId)
		{
			this.Id = pId;
		}

		/// <summary>
		/// Only Manager carries IncludeInVOCompare here, so Rep is left out of any comparison that
		/// reads this attribute.
		/// </summary>
		[IncludeInVOCompare]
		public PersonVO Manager
		{
			get { return this._manager; }
			set { this._manager = value; }
		}

		public PersonVO Rep
		{
			get { return this._rep; }
			set { this._rep = value; }
		}

		public BERelationREPMANAGERVO Clone()
		{
			var v = new BERelationREPMANAGERVO(this.Id);
			// base.Clone fills v's base fields; RelType belongs to BERelationVO but is copied here
			// through its own Clone.
			base.Clone(v);

			if (this.RelType != null)
			{
				v.RelType = this.RelType.Clone();
			}

			if (this.Manager != null)
			{
				v.Manager = this.Manager.Clone();
			}

			// Rep is not cloned, so the copy and the original refer to the same PersonVO and edits
			// through one show in the other.
			v.Rep = this.Rep;
			return v;
		}

		public override string DisplayName
		{
			get
			{
				// With no manager the name falls back to "(no manager)"; Rep never affects the
				// display.
				if (this._manager == null)
				{
					return "(no manager)";
				}
				return this._manager.DisplayName;
			}
		}

		public override string ToString()
		{
			return this.DisplayName;
		}
	}
}
