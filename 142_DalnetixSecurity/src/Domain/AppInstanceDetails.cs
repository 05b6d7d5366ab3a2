/*
 * Stores one key-value pair attached to an app instance; the AppInstance reference is the back
 * link matching an entry in that instance's Details list.
 */
using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Security.Domain
{
    [Serializable]
    public class AppInstanceDetails : BaseObject
    {
        public AppInstanceDetails()
        {
            this.BeTypeNumber = 9111;
        }

        public AppInstanceDetails(Guid id)
        {
            this.Id = id;
        }

        public virtual string Key { get; set; }
        public virtual string Value { get; set; }
        public virtual AppInstance AppInstance { get; set; }

    }
}
