/*
 * Declares the request change kinds New, Update and Delete, and the handler signatures for
 * localize, batch and request-changed events.
 */
namespace Welvolor.Dalnetix.AdminTool.RPE
{
    public enum RequestChangeType { New, Update, Delete }

    public delegate void LocalizeRequestEventHandler(object sender, LocalizeRequestEventArgs e);
    public delegate void BatchEventHandler(object sender, BatchEventArgs e);
    public delegate void RequestObjectChangedEventHandler(object sender, RequestObjectChangedEventArgs e);
}
