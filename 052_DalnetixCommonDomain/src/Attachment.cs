using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Attachment class
    /// </summary>
	[Serializable]
    public class Attachment : BaseObject
    {
		/// <summary>
		/// Id of binary data of the attachment
		/// </summary>
        public virtual Guid BinaryDataId { get; set; }

		/// <summary>
		/// Name for the attachment
		/// </summary>
        public virtual string Name { get; set; }
    }
}
