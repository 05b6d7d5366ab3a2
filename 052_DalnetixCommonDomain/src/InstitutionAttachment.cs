using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Business entita pro institution attachments
    /// </summary>
    [Serializable]
    public class InstitutionAttachment : Attachment
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public InstitutionAttachment() { BeTypeNumber = 172; }

        /// <summary>
        /// Reference na institution
        /// </summary>
        public virtual Guid InstitutionId { get; set; }

        /// <summary>
        /// Reference na institution_result
        /// </summary>
        public virtual StdQnrResult StdQnrResult { get; set; }

        /// <summary>
        /// Reference na vlastníka attachmentu
        /// </summary>
        public virtual System.Guid? OwnerId { get; set; }
    }
}
