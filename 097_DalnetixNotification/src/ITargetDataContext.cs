using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalnetix.Notification
{
    public  interface ITargetDataContext
    {
        /// <summary>
        /// Gets or sets the recepient list.
        /// </summary>
        /// <value>The recepient list.</value>
        [XmlIgnore]
        IList<Target> Targets { get; set; }
    }
}
