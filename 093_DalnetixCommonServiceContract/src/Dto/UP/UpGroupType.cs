namespace Dalnetix.Common.Service.Contract.Dto.UP;

/// <summary>
/// Defines UpGorup type.It's mapped one to one with dto.ProfileType
/// </summary>
public enum UpGroupType
{
    /// <summary>
    /// Values mirror the profile type one to one, so both sides must change together.
    /// </summary>
    Unknown=0,
    User = 1,
    Event = 2,
    EventAttendee = 3,
    Car = 4,
    UserCarPeriod = 5,
    EdEntry = 6,
    Product=7
}
