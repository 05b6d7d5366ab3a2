/*
 * Persisted specialization entity holding a key, a name, three Idno strings and a sort order; the
 * constructor fixes its type number at 1001.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Medical specialization of a workplace or activity.
	/// </summary>
	[Serializable]
	public class Specialization : BaseObject
	{
		public Specialization()
		{
			BeTypeNumber = 1001;
		}

		public virtual string Key { get; set; }
		public virtual string Name { get; set; }
		public virtual string Idno1 { get; set; }
		public virtual string Idno2 { get; set; }
		public virtual string Idno3 { get; set; }
		public virtual int Sorder { get; set; }
	}
}
