/*
 * Bus message with no payload whose topic is fixed as institution.changed; setting Topic has no
 * effect.
 */
using PRIVONOR.Core.Messaging;

namespace Dalnetix.Common.Service.Contract.Bus
{
    public class InstitutionChangedMessage : BasicMessage
    {
        public override string Topic
        {
            get => "institution.changed";
            set { /* noop */ }
        }
    }
}
