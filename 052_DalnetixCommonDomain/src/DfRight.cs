using Dalnetix.Core.Domain;
using System;

namespace Dalnetix.Common.Domain
{

    /// <summary>
    /// Práva na konfiguraci uživatelské obrazovky
    /// </summary>
    [Serializable]
	public class DfRight : BusinessEntity
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
        public DfRight() { BeTypeNumber = 66; }

		/// <summary>
        /// USER.DFRIGHTS Typ vztahu, vlastník nebo roura majetnika
		/// </summary>
        public virtual System.Int32 RelatedType { get; set; }
        
		/// <summary>
        /// USER.DFRIGHTS Typ položky (definice)
		/// </summary>
        public virtual System.Int32 DfObjectType { get; set; }
        
        /// <summary>
        /// The right granted to RelatedObject on DfObject, stored as an int code.
        /// </summary>
        public virtual System.Int32 Right { get; set; }
        
		/// <summary>
        /// USER.DFRIGHTS Konfigurační objekt
		/// </summary>
        public virtual System.Guid DfObject { get; set; }
        
		/// <summary>
        /// USER.DFRIGHTS Majitel právě aktuálního záznamu
		/// </summary>
        public virtual System.Guid RelatedObject { get; set; }

    }
}
