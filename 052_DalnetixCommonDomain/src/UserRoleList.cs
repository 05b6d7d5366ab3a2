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
        /// Like User(Guid), this skips setting the type number.
        /// </summary>
        public UserRoleList(Guid id)
        {
            Id = id;
        }

        public virtual string Email { get; set; }
        public virtual string Login { get; set; }
        public virtual string Name { get; set; }
        public virtual Guid? PersonId { get; set; }
    }
}
