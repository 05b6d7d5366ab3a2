using System.Collections.Generic;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{

	/// <summary>
	/// Pro řízení heden, útvarů, apod.
	/// </summary>
	public class CostCenter : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public CostCenter() { BeTypeNumber = 700; }

		#region Získání vlastností

		/// <summary>
        /// Název
		/// </summary>
        public virtual System.String Name { get; set; }
		/// <summary>
        /// Kód
		/// </summary>
        public virtual System.String No { get; set; }
		/// <summary>
        /// Id number 1
		/// </summary>
        public virtual System.String Idno1 { get; set; }
		/// <summary>
        /// Id number 2
		/// </summary>
        public virtual System.String Idno2 { get; set; }
		/// <summary>
        /// Id number 3
		/// </summary>
        public virtual System.String Idno3 { get; set; }
		/// <summary>
        /// PsC
		/// </summary>
        public virtual System.String Pc { get; set; }
		/// <summary>
        /// Kód business unit
		/// </summary>
        public virtual System.String Barea { get; set; }
		/// <summary>
        /// Firemní kód
		/// </summary>
        public virtual System.String CompCode { get; set; }
		/// <summary>
        /// Odpovědná osoba
		/// </summary>
        public virtual System.String ResPerson { get; set; }
        /// <summary>
        /// Invoice point. Pod který Controlling point se fakturuje.
        /// </summary>
        public virtual System.String InVoicePoint { get; set; }
		/// <summary>
        /// Corporate Identifier (bool)
		/// </summary>
        public virtual int Corporate { get; set; }
		/// <summary>
        /// CC group
		/// </summary>
        public virtual CcGroup CcGroup { get; set; }


        /// <summary>
        /// Structured relation tree
        /// </summary>
        public virtual IList<BeRelation> Relations { get; set; }

		#endregion

		#region Overrides

		#endregion

		#region Static methods

		#endregion

		#region Private members

		#endregion
    }
}
