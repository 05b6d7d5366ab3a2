/*
 * Support proxy configuration: a token server value and a customer identifier.
 */
namespace Dalnetix.Common.Service.Contract.Settings
{
    public class SupportProxySettings
    {
        public string TokenServer { get; set; }
        public string Customer { get; set; }
    }
}
