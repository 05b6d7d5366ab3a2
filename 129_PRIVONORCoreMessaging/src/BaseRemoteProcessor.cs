using PRIVONOR.Core.Messaging;

namespace PRIVONOR.Core.Messaging;

/// <summary>
/// Base for remote call handlers; the topic comes from a fresh T, cached after the first non-empty
/// value.
/// </summary>
public abstract class BaseRemoteProcessor<T> : IRemoteProcessor where T : BasicMessage, new()
{
    public abstract BasicMessage ProcessCall(T msg);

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
