using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// A key/value setting, optionally owned by one object (Owner is a raw id, not a reference).
	/// </summary>
	[Serializable]
	public class Setting : BaseObject
	{
		public Setting()
		{
			BeTypeNumber = 91;
		}

		public virtual string Key { get; set; }
		public virtual string Value { get; set; }
		public virtual Guid? Owner { get; set; }
	}
}
