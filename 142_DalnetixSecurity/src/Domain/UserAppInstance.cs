using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Security.Domain
{
    [Serializable]
    public class UserAppInstance : BaseObject
    {
        public UserAppInstance()
        {
            BeTypeNumber = 9112;
        }

        /// <summary>
        /// Only Id is set here, so BeTypeNumber 9112 is not applied.
        /// </summary>
        public UserAppInstance(Guid id)
        {
            this.Id = id;
        }

        public virtual Guid UserId { get; set; }
        /// <summary>
        /// Greater than 0 when the user may sign in from this app instance.
        /// </summary>
        public virtual int Enabled { get; set; }
        public virtual AppInstance AppInstance { get; set; }

    }
}
