/*
 * Stores a free-form Data string attached to another object by Owner Guid, labelled by Key and
 * Idno1.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Rozšiřující data pro Common
    /// </summary>
    [Serializable]
    public class ExtraData : BaseObject
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ExtraData() { BeTypeNumber = 4; }

        /// <summary>
        /// Id of the object this extra data belongs to.
        /// </summary>
        public virtual System.Guid Owner { get; set; }

        public virtual System.String Key { get; set; }

        public virtual System.String Idno1 { get; set; }

        public virtual System.String Data { get; set; }
    }
}
