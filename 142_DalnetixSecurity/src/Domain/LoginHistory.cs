/*
 * Records one sign-in attempt and whether it succeeded, tied to the user and app instance pairing
 * it was made through.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Security.Domain
{
    [Serializable]
    public class LoginHistory : BaseObject
    {
        public LoginHistory()
        {
            BeTypeNumber = 9113;
        }

        public LoginHistory(Guid id)
        {
            this.Id = id;
        }

        public virtual bool Success { get; set; }
        public virtual UserAppInstance UserAppInstance { get; set; }

    }
}
