/*
 * Extends the inherited type list with a lookup that returns the first type flagged IsDoctor, or
 * null.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects.StaticLists;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
	public class PersonTypeSL : DramerexTypeSL<PersonTypeVO>
	{
		public static PersonTypeVO GetDoctor()
		{
			return Instance.List.Find(t => t.IsDoctor);
		}
	}
}
