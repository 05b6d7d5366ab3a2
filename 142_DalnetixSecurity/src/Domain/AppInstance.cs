/*
 * Models an app instance by bundle id and device tag, owning a list of key-value detail records
 * that each point back to their owning instance.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Domain;

namespace Dalnetix.Security.Domain
{
    [Serializable]
    public class AppInstance : BaseObject
    {
        public AppInstance()
        {
            BeTypeNumber = 9110;
        }

        public AppInstance(Guid id)
        {
            this.Id = id;
        }

        public virtual string BundleId { get; set; }
        public virtual string DeviceTag { get; set; }
        public virtual IList<AppInstanceDetails> Details { get; set; }

    }
}
