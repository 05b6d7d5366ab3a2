/*
 * View model for the event management screen. It holds the search filter, the result table, the
 * selected event, the actions the user may take, and the state shifts available for the Events
 * section. The search command queries EventBO with the filter's fields and the session's
 * data-owner values and shows the first table of the result. The clear command replaces the filter
 * with a fresh default. Permissions and state shifts are read once from the session's state
 * machine in the constructor. Every property setter returns early when the value is the same
 * reference, so no change notification is raised for an unchanged value.
 */
using welvolor.dalnetix.Core.Values.StateMachine;
using dalnetix.Client.Smart.Shared;
using dalnetix.Core.Objects.EventManagement;
using dalnetix.Core.Values.EventManagement;

using dalnetix.Transport.EventManagement;

using ReactiveUI;

using System.Data;
using System.Windows.Input;
using TelsaVio.Client.Win.Base.Services;
using TelsaVio.Client.Win.Base.Services.UserFilter;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Objects.StaticLists;

namespace dalnetix.Client.Smart.Views.EventManagement.ViewModel;
public class EventManagementViewModel : ReactiveObject
{
    private DataView _data;
    private EventDTO _selectedEvent;
    private List<EventManagementActions> _availableActions;
    private List<StateShiftVO> _stateShifts;

    private EventUserFilter _selectedFilter = new EventUserFilter();

    public EventManagementViewModel()
    {
        // In the designer the session is not used, so commands and lists stay null.
        if (Shared.Extensions.IsDesignMode())
            return;

        SearchCmd = ReactiveCommand.Create(Search);
        ClearAllCmd = ReactiveCommand.Create(() =>
        {
            // A new filter object is assigned, so the change notification makes bindings reread
            // every criterion.
            SelectedFilter = EventUserFilter.CreateDefault();
        });
        SelectedFilter = EventUserFilter.CreateDefault();

        AvailableActions = [];

        // ViewEvent is offered only when some state grants a right whose definition is the View
        // action on the Events section.
        if (AppSession.Instance.StateMachine.StateRights.Any(p =>
            p.Value.Any(q => q.Definition.ActionType == ActionType.View &&
            q.Definition.SectionType == SectionType.Events)))
        {
            // Adding to the list raises no change notification, because only assigning the
            // property does.
            AvailableActions.Add(EventManagementActions.ViewEvent);
        }

        // Passes null for the state when asking for Events shifts.
        StateShifts = AppSession.Instance.StateMachine.GetShiftsForSectionAndState(SectionType.Events, null);
    }

    public EventUserFilter SelectedFilter
    {
        get { return _selectedFilter; }
        set
        {
            if (_selectedFilter == value)
                return;

            _selectedFilter = value;
            this.RaisePropertyChanged();
        }
    }

    public DataView Data
    {
        get
        {
            return _data;
        }
        set
        {
            if (_data == value)
                return;

            _data = value;
            this.RaisePropertyChanged();
        }
    }
    public List<EventManagementActions> AvailableActions
    {
        get
        {
            return _availableActions;
        }
        set
        {
            if (_availableActions == value)
                return;

            _availableActions = value;
            this.RaisePropertyChanged();
        }
    }

    public ICommand SearchCmd { get; private set; }

    public ICommand ClearAllCmd { get; private set; }

    public EventDTO SelectedEvent
    {
        get
        {
            return _selectedEvent;
        }
        set
        {
            if (_selectedEvent == value)
                return;

            _selectedEvent = value;
            this.RaisePropertyChanged();
        }
    }
    public List<StateShiftVO> StateShifts
    {
        get
        {
            return _stateShifts;
        }
        set
        {
            if (_stateShifts == value)
                return;

            _stateShifts = value;
            this.RaisePropertyChanged();
        }
    }
    private void Search()
    {
        // Only the first table of the returned DataSet is shown, through its default view.
        Data = EventBO.Search(SelectedFilter.DateFrom, SelectedFilter.DateTo, SelectedFilter.EventName, SelectedFilter.EventType, SelectedFilter.EventState, AppSession.Instance.DataOwnerUser.Values).Tables[0].DefaultView;
    }


    /// <summary>
    /// Static lookup lists that serve as item sources for the type and state selectors.
    /// </summary>
    public static List<EventTypeVO> EventTypes => DramerexTypeSL<EventTypeVO>.Instance.List;

    public static List<EventStateVO> EventStates => DramerexTypeSL<EventStateVO>.Instance.List;


    /// <summary>
    /// The new DTO is built from the given state together with the session's data owner and state
    /// machine.
    /// </summary>
    public EventDTO CreateNewEvent(EventStateVO eventStateVO)
    {
        return EventBO.CreateNewDTO(eventStateVO, AppSession.Instance.DataOwnerUser, AppSession.Instance.StateMachine);
    }
}
