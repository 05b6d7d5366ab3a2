using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Domenova definice pro uložení lokálních dat k dané presentaci
    /// Local binary data for Presentation
    /// </summary>
    public class LocalBinaryData : BaseObject
    {
        /// <summary>
        /// Localized binary value
        /// </summary>
        public virtual byte[] Data { get; set; }

        /// <summary>
        /// The title of the content entity
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Type of the data
        /// </summary>
        public virtual Guid? Type { get; set; }

        /// <summary>
        /// Local Extension of file name
        /// </summary>
        public virtual string Extension { get; set; }

        /// <summary>
        /// Description 
        /// </summary>
        public virtual string Description { get; set; }
    }
}
