using System;
using System.Xml.Linq;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Saved search settings of a type, for a period; Data holds the settings document.
	/// </summary>
	[Serializable]
	public class SearchConfig : BaseObject
	{
		public SearchConfig()
		{
			BeTypeNumber = 120;
		}

		public virtual DramerexType Type { get; set; }
		public virtual Period Period { get; set; }
		public virtual string Caption { get; set; }
		public virtual string Description { get; set; }
		public virtual XDocument Data { get; set; }
		public virtual int? Priority { get; set; }
		public virtual bool? ReadOnly { get; set; }
	}
}
