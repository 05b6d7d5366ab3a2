/*
 * Bus message on the fixed person.changed topic carrying an array of workplace ids; Topic
 * assignments are ignored.
 */
namespace Dalnetix.Common.Service.Contract.Bus
{
    using PRIVONOR.Core.Messaging;
    using System;

    public class PersonChangedMessage : BasicMessage
    {
        public override string Topic
        {
            get => "person.changed";
            set { /* noop */ }
        }

        public Guid[] Workplaces { get; set; }
    }
}
