/*
 * Maps a user to an identity from an external provider by external id, UPN and tenant id; the
 * constructor sets type number 89.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
    [Serializable]
    public class UserExternalIdentity : BaseObject
    {
        public UserExternalIdentity() : base()
        {
            BeTypeNumber = 89;
        }
        
        public virtual User User { get; set; }
        
        public virtual string Provider { get; set; }

        public virtual string ExternalId { get; set; }

        public virtual string Upn { get; set; }

        public virtual string TenantId { get; set; }
    }
}
