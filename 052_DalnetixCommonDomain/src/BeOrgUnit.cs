using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// BeOrgUnit class
	/// </summary>
	[Serializable]
    public class BeOrgUnit : BaseObject
    {
		/// <summary>
		/// Default constructor
		/// </summary>
        public BeOrgUnit()
        {
            // Stamps the BeOrgUnit type number; the related object is referenced by id only.
            BeTypeNumber = (int)BeTypes.BeOrgUnit;
        }

		/// <summary>
		/// Related object id
		/// </summary>
		public virtual Guid RelatedObjectId { get; set; }

		/// <summary>
		/// Relation type of the orgunit and employee
		/// </summary>
        public virtual RelationType RelationType { get; set; }

		/// <summary>
		/// Orgunit of the relation
		/// </summary>
        public virtual OrgUnit OrgUnit { get; set; }

		/// <summary>
		/// Hide in organization structure
		/// </summary>
        public virtual bool HideInOrgStructure { get; set; }

    }

}
