using System;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserRoleList : Core.Domain.BaseObject
    {
        public UserRoleList(): base()
        {
            // Shares 90 with User, so this list row is typed as a user.
            BeTypeNumber = 90;
        }

        /// <summary>
        /// Chains to the parameterless constructor, so BeTypeNumber 90 is set here too.
        /// </summary>
        public UserRoleList(Guid id)
            : this()
        {
            Id = id;
        }

        public virtual string Email { get; set; }
        public virtual string Login { get; set; }
        public virtual string Name { get; set; }
        public virtual Guid? PersonId { get; set; }
    }
}
