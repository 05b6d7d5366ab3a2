using System;
using PRIVONOR.Core.Messaging;

namespace PRIVONOR.Core.Messaging;

/// <summary>
/// Base for typed consumers; T must have a parameterless constructor so its Topic can be read from
/// a fresh instance.
/// </summary>
public abstract class BaseMessageConsumer<T> : IMessageConsumer where T : BasicMessage, new()
{
    public abstract object Consume(T msg);

    /// <summary>
    /// The bus hands over a BasicMessage; it is passed on to the typed Consume.
    /// </summary>
    public object Consume(BasicMessage msg) => Consume((T)msg);

    private string _topic = string.Empty;

    public IMessageBus Bus { get; set; }

    public string Topic
    {
        get
        {
            // The topic is taken lazily from a new T on first read and cached; an empty topic is
            // re-read each time.
            if (String.IsNullOrEmpty(_topic))
                _topic = new T().Topic;
            return _topic;
        }
    }
}
