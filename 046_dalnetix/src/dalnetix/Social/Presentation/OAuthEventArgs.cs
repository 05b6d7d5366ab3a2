/*
 * Event data carrying the OAuth URI given to the constructor.
 */
using Dalnetix.Social.Service.Contract.Dto;

namespace Dalnetix.Social.Presentation
{
    public class OAuthEventArgs(System.Uri oAuthUri) : System.EventArgs
    {
        public System.Uri OAuthUri { get; private set; } = oAuthUri;
    }
}
