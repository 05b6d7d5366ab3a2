using Dalnetix.Core.Domain;
using System;


namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Manufacturer
    /// </summary>
    [Serializable]
    public class Manufacturer : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Manufacturer() { BeTypeNumber = 5040; }

        /// <summary>
        /// Konstruktor s nastavením Id
        /// </summary>
        public Manufacturer(System.Guid id) : this() { Id = id; }
        #region Vlastnosti

        /// <summary>
        /// Name
        /// </summary>
        public virtual System.String Name { get; set; }

        /// <summary>
        /// Id Number 1
        /// </summary>
        public virtual System.String Idno1 { get; set; }

        /// <summary>
        /// Line 1
        /// </summary>
        public virtual System.String Line1 { get; set; }

        /// <summary>
        /// City
        /// </summary>
        public virtual System.String City { get; set; }

        /// <summary>
        /// Zip
        /// </summary>
        public virtual System.String Zip { get; set; }

        /// <summary>
        /// Note
        /// </summary>
        public virtual System.String Note { get; set; }

        #endregion
    }
}
