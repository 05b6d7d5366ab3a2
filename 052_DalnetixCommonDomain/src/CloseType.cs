namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Values of Activity.Closed: 0 while the activity is open, 1 once it is closed.
    /// </summary>
    public static class CloseType
    {
        public const int NotClosed = 0;

        public const int Closed = 1;
    }
}
