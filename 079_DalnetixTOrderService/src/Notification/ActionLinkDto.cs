/*
 * Pairs an order action key with the landing URL generated for it.
 */
namespace Dalnetix.TOrder.Service.Notification
{
    public class ActionLinkDto
    {
        public string Key { get; set; }
        public string Url { get; set; }
    }
}
