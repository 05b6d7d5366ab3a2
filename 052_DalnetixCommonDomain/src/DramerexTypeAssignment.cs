using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// DramerexTypeAssignment class
    /// </summary>
    public class DramerexTypeAssignment : BusinessEntity
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public DramerexTypeAssignment()
            :base()
        {
            // Stamps the DramerexTypeAssignment type number, linking a dramerex type to a group.
            this.BeTypeNumber = (int)BeTypes.DramerexTypeAssignment;
        }

		/// <summary>
		/// Constructor with default Id
		/// </summary>
		/// <param name="id">Id of the DramerexTypeAssignment</param>
		public DramerexTypeAssignment(Guid id)
			: this()
        {
            // Chains to the default constructor so the type number is set too.
            this.Id = id;
        }

		/// <summary>
		/// DramerexType
		/// </summary>
		public virtual DramerexType DramerexType { get; set; }

		/// <summary>
		/// Group of the DramerexType
		/// </summary>
		public virtual Group Group { get; set; }
    }
}
