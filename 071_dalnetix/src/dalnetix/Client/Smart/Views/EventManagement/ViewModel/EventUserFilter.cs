/*
 * Search criteria for the event list: a date range, a name, an event type and an event state. Each
 * property raises PropertyChanged only when its value actually changes. The filter is registered
 * under a fixed key, but its XML read and write overrides throw NotSupportedException, so it
 * cannot be saved or loaded through the base class's XML path. CreateDefault builds the starting
 * range, which runs from the first day of the current month to today.
 */
using dalnetix.Core.Values.EventManagement;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using System.ComponentModel;
using System.Xml;
using System.Xml.Linq;

namespace dalnetix.Client.Smart.Views.EventManagement.ViewModel;
public class EventUserFilter : BaseUserFilter, INotifyPropertyChanged
{
    private DateTime _dateFrom;
    public DateTime DateFrom
    {
        get
        {
            return _dateFrom;
        }
        set
        {
            if (_dateFrom == value)
                return;

            _dateFrom = value;
            RaisePropertyChanged(nameof(DateFrom));
        }
    }
    private DateTime _dateTo;
    public DateTime DateTo
    {
        get
        {
            return _dateTo;
        }
        set
        {
            if (_dateTo == value)
                return;

            _dateTo = value;
            RaisePropertyChanged(nameof(DateTo));
        }
    }
    private string _eventName;
    public string EventName
    {
        get
        {
            return _eventName;
        }
        set
        {
            if (_eventName == value)
                return;

            _eventName = value;
            RaisePropertyChanged(nameof(EventName));
        }
    }
    private EventTypeVO _eventType;
    public EventTypeVO EventType
    {
        get
        {
            return _eventType;
        }
        set
        {
            if (_eventType == value)
                return;

            _eventType = value;
            RaisePropertyChanged(nameof(EventType));
        }
    }
    private EventStateVO _eventState;
    public EventStateVO EventState
    {
        get
        {
            return _eventState;
        }
        set
        {
            if (_eventState == value)
                return;

            _eventState = value;
            RaisePropertyChanged(nameof(EventState));
        }
    }

    /// <summary>
    /// Keeps the event's delegate field out of serialization, so subscribers are not serialized
    /// with the filter.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void RaisePropertyChanged(string propertyName)
    {
        // With no subscribers the event is null and nothing is raised.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    public override string getKey()
    {
        // Constant key that identifies this filter type to the base class.
        return "USER_FILTER_EVENTS";
    }
    protected override void ReadChildXml(XElement root)
    {
        // Reading from XML is not supported for this filter.
        throw new NotSupportedException();
    }

    protected override void WriteChildXml(XmlWriter writer)
    {
        // Writing to XML is not supported for this filter.
        throw new NotSupportedException();
    }

    public static EventUserFilter CreateDefault()
    {
        // On the 15th of a month this gives a range from the 1st to the 15th, and both values fall
        // at midnight because DateTime.Today has no time part.
        return new EventUserFilter()
        {
            DateFrom = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1),
            DateTo = DateTime.Today,
        };
    }
}
