namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    /// <summary>
    /// Values are implicit, so reordering members changes stored numbers.
    /// </summary>
    public enum ActivityType : int
    {
        Person, Institution, User, MultiTarget, // to save target number
        Outage
    }
}
