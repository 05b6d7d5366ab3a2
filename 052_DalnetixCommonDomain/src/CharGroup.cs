using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// CharGroup class
	/// </summary>
	[Serializable]
    public class CharGroup : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public CharGroup()
            :base()
        {
            // Stamps the CharGroup type number; IsRegex tells whether Characters is read as a
            // pattern.
            BeTypeNumber = (int) BeTypes.CharGroup;
        }

		/// <summary>
		/// Name of the char group
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Detailed description of the char group
		/// </summary>
		public virtual string Description { get; set; }

		/// <summary>
		/// Characters of the char group
		/// </summary>
		public virtual string Characters { get; set; }

		/// <summary>
		/// Is the char group a regex or not
		/// </summary>
		public virtual bool IsRegex { get; set; }
    }
}
