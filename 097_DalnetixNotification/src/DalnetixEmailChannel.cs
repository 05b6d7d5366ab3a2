/*
 * Email channel that adds nothing to the inherited email channel behaviour.
 */
namespace Dalnetix.Notification
{
    public class DalnetixEmailChannel : Welvolor.Notification.EmailChannel
    {
       
    }
}
