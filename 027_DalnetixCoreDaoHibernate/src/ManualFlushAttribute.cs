/*
 * A marker attribute with no data; subclasses and overrides inherit it.
 */
using System;

namespace Dalnetix.Core.Dao.Hibernate
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = true)]
	[Serializable]
	public class ManualFlushAttribute : System.Attribute
	{
		public ManualFlushAttribute() { }
	}
}
