using System;
using Dalnetix.Core.Domain;


namespace Dalnetix.Common.Domain
{

	/// <summary>
	///   RepManager ...
	///   RepManager inherited from the 'BeRelation' type.
	/// </summary>
	[Serializable]
	public class RepManagerRelation : BeRelation
	{
	    /// <summary>
	    /// Rep and Manager both point to Person.
	    /// </summary>
	    public virtual Person Rep { get; set; }
	    public virtual Person Manager { get; set; }
	}
}
