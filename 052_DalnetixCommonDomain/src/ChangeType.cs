namespace Dalnetix.Common.Domain
{
    /// <summary>
    /// Action types stored in ChangeLog.ChangeType: insert, update, delete.
    /// </summary>
    public static class ChangeType
    {
        public const int INSERT = 0;
        public const int UPDATE = 1;
        public const int DELETE = 2;
    }
}
