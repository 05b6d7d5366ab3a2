using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// AddressTag class
    /// </summary>
	[Serializable]
    public class AddressTag : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public AddressTag()
            :base()
        {
            // Stamps the AddressTag type number; the address is referenced by id only.
            BeTypeNumber = (int) BeTypes.AddressTag;
        }

		/// <summary>
		/// Tag
		/// </summary>
        public virtual Tag Tag { get; set; }

		/// <summary>
		/// Id of the related object
		/// </summary>
		public virtual Guid AddressId { get; set; }
    }
}
