using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// InstitutionGroup class
	/// </summary>
	public class CcGroup : BaseObject
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public CcGroup()
		{
			// Stamps the CcGroup type number; Corporate is an int flag.
			BeTypeNumber = (int)BeTypes.CcGroup;
		}
		/// <summary>
		/// Name of the institution group
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Unique number of the institution group
		/// </summary>
		public virtual string No { get; set; }

		/// <summary>
		/// Idno1
		/// </summary>
		public virtual string Idno1 { get; set; }

		/// <summary>
		/// Idno2
		/// </summary>
		public virtual string Idno2 { get; set; }

		/// <summary>
		/// Idno3
		/// </summary>
		public virtual string Idno3 { get; set; }

		/// <summary>
		/// Group identifier
		/// </summary>
		public virtual string CompCode { get; set; }

		/// <summary>
		/// Corporate
		/// </summary>
		public virtual int Corporate { get; set; }
	}

}
