using System;
using Dalnetix.Core.Domain;
using System.Xml.Serialization;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Attachment objektu osoba 
    /// Druhy je dodan ze Standardizovaneho formulare - StdQnr
    /// </summary>
    [Serializable]
    public class PersonAttachment : Attachment
    {
        /// <summary>
        /// Type number 171 marks person attachments.
        /// </summary>
        public PersonAttachment()
        {
            BeTypeNumber = 171;
        }

        /// <summary>
        /// Person Id pro ktereho se prilohy tykaji
        /// </summary>
        public virtual Guid PersonId { get; set; }

        /// <summary>
        /// Zpusob zarazeni osoby - Byrocratic, Agile
        /// </summary>
        public virtual DramerexType Type { get; set; }

        /// <summary>
        /// Optional link to the form result from which the attachment came.
        /// </summary>
        public virtual StdQnrResult StdQnrResult { get; set; }

        /// <summary>
        /// Vlastník přílohy. Pokud je null, zobrazí se u všech lidí, pokud je vyplněný tak jen u owner.
        /// </summary>
        public virtual Guid? OwnerId { get; set; }
    }
}
