using PRIVONOR.Core.Messaging;

namespace PRIVONOR.Core.Messaging;

/// <summary>
/// Base for remote call handlers; the topic comes from a fresh T, cached after the first non-empty
/// value.
/// </summary>
public abstract class BaseRemoteProcessor<T> : IRemoteProcessor where T : BasicMessage, new()
{
    public abstract BasicMessage ProcessCall(T msg);

    /// <summary>
    /// The bus hands over a BasicMessage; it is passed on to the typed ProcessCall.
    /// </summary>
    public BasicMessage ProcessCall(BasicMessage msg) => ProcessCall((T)msg);

    private string _topic = string.Empty;

    public string Topic
    {
        get
        {
            if (string.IsNullOrEmpty(_topic))
                _topic = new T().Topic;
            return _topic;
        }
    }
}
