using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Vztah skupiny a rolí
    /// </summary>
	[Serializable]
	public class GroupRole : BaseObject
	{
        /// <summary>
        /// Konstruktor
        /// </summary>
        public GroupRole() { BeTypeNumber = 97; }

        /// <summary>
        /// Gets or sets a group.
        /// </summary>
        public virtual Group Group
        {
            // Plain auto-property. Each GroupRole row links one Group to one Role.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the role.
        /// </summary>
        public virtual Role Role
        {
            // The role granted to every member of Group.
            get;
            set;
        }
    }
}
