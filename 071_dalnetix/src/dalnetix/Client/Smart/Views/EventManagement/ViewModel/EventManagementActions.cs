/*
 * Six event management actions, from viewing or editing events to printing and editing attendees.
 */
namespace dalnetix.Client.Smart.Views.EventManagement.ViewModel;

public enum EventManagementActions
{
    ViewEvent,
    
    EditEvent,

    AddRequest,
    
    ModifyRequest,

    Print,

    EditAttendee
}
