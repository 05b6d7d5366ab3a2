namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Start covers both a new audit and one still running.
    /// </summary>
    public enum AuditStatusType
    {
        // Type or status of audit not known
        Other = 0,
        //Audit started or still running
        Start = 1,
        // Audit completed successfully
        Completed = 2,
        //Audit cancelled because of failed
        Failed = 3,
        Information = 4
    }
}
