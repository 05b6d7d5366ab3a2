using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

	/// <summary>
	/// Distributor
	/// </summary>
	[Serializable]
	public class Distributor : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public Distributor() { BeTypeNumber = 5010; }

		/// <summary>
		/// Konstruktor s nastavením Id
		/// </summary>
        /// <param name="id"></param>
        public Distributor(System.Guid id) : this() { Id = id; }

		/// <summary>
		/// Klíč (key)
		/// </summary>
        public virtual System.String Key { get; set; }

		/// <summary>
		/// Jméno (name)
		/// </summary>
        public virtual System.String Name { get; set; }

		/// <summary>
		/// Id Number 1
		/// </summary>
        public virtual System.String Idno1 { get; set; }

		/// <summary>
		/// Id Number 2
		/// </summary>
        public virtual System.String Idno2 { get; set; }

		/// <summary>
		/// Id Number 3
		/// </summary>
        public virtual System.String Idno3 { get; set; }

		/// <summary>
		/// Id Number 4
		/// </summary>
        public virtual System.String Idno4 { get; set; }

		/// <summary>
		/// Id Number 5
		/// </summary>
        public virtual System.String Idno5 { get; set; }

		/// <summary>
		/// Id Number 6
		/// </summary>
        public virtual System.String Idno6 { get; set; }

		/// <summary>
		/// Id Number 7
		/// </summary>
        public virtual System.String Idno7 { get; set; }

		/// <summary>
		/// Id Number 8
		/// </summary>
        public virtual System.String Idno8 { get; set; }

		/// <summary>
		/// Id Number 9
		/// </summary>
        public virtual System.String Idno9 { get; set; }

		/// <summary>
		/// Companies
		/// </summary>
        public virtual Institution Institution { get; set; }

		/// <summary>
		/// Pro hierarchii pobočka?
		/// </summary>
        public virtual Distributor Parent { get; set; }

        /// <summary>
        /// The distributor's type, from the same DramerexType list used for institution and link types.
        /// </summary>
        public virtual DramerexType DistributorType { get; set; }

		/// <summary>
		/// Telefon valid from
		/// </summary>
        public virtual DateTime? ToValidFrom { get; set; }

		/// <summary>
		/// Telefon valid to
		/// </summary>
        public virtual DateTime? ToValidTo { get; set; }

		/// <summary>
		/// SalesData valid from
		/// </summary>
        public virtual DateTime? SdValidFrom { get; set; }

		/// <summary>
		/// SalesData valid to
		/// </summary>
        public virtual DateTime? SdValidTo { get; set; }

		/// <summary>
		/// Tender valid from
		/// </summary>
        public virtual DateTime? TenderValidFrom { get; set; }

		/// <summary>
		/// Tender vailed to
		/// </summary>
        public virtual DateTime? TenderValidTo { get; set; }

        /// <summary>
        /// sales data id
        /// </summary>
        public virtual int SalesDataId { get; set; }
    }
}
