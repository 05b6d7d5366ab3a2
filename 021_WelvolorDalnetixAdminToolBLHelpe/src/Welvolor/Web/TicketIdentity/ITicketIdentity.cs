/*
 * Declares a read-only Ticket string that implementing identities expose.
 */
namespace Welvolor.Web.TicketIdentity
{
    public interface ITicketIdentity
    {
        string Ticket { get; }
    }
}
