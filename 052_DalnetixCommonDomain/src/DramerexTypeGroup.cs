using Dalnetix.Core.Domain;
using System.Collections.Generic;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// DramerexTypeGroup class
    /// </summary>
    public class DramerexTypeGroup : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public DramerexTypeGroup()
        {
            // Starts with an empty member list, so types can be added at once.
            DramerexTypes = new List<DramerexType>();
             // Stamps the DramerexTypeGroup type number.
             BeTypeNumber = (int) BeTypes.DramerexTypeGroup;
        }

		/// <summary>
		/// Unique identifier
		/// </summary>
        public virtual string Key { get; set; }
        
		/// <summary>
		/// Name of the dramerex type group
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Display order in the group
		/// </summary>
        public virtual int Sorder { get; set; }

		/// <summary>
		/// Dramerex types in the group
		/// </summary>
        public virtual IList<DramerexType> DramerexTypes { get; set; }
    }
}
