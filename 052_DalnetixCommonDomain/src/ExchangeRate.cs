using System;

using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Entity Kurzovní lístek
	/// </summary>
	[Serializable]
	public class ExchangeRate : BaseObject
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ExchangeRate() { BeTypeNumber = 3601; }

		/// <summary>
		/// Měna z které se převádí
		/// </summary>
        public virtual System.String CurrencyFrom { get; set; }

		/// <summary>
		/// Měna která se přepočítává
		/// </summary>
        public virtual System.String CurrencyTo { get; set; }

		/// <summary>
		/// Kurz
		/// </summary>
        public virtual decimal Rate { get; set; }

		/// <summary>
		/// Platí od
		/// </summary>
        public virtual System.DateTime? ValidFrom { get; set; }

		/// <summary>
		/// Platí do
		/// </summary>
        public virtual System.DateTime? ValidTo { get; set; }
    }

}
