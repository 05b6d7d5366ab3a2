namespace welvolor.dalnetix.Core.Values.Report
{
    /// <summary>
    /// Основен тип на репорт(необходим за да се определи различните начини по които един репорт може да бъде изпълняван)
    /// </summary>
    public enum ReportTypes
    {
        /// <summary> Unknown type - error </summary>
        Unknown = 0,

        /// <summary> ASPX </summary>
        Aspx = 1,

        /// <summary> Paginated </summary>
        Paginated = 2,

        /// <summary> Special - by hardcode </summary>
        Special = 3,

        /// <summary> Local - created by us </summary>
        Local = 4,

        /// <summary> Dashboard /Web/BI/ </summary>
        Dashboard = 5,

        /// <summary> Mobile /Web/BI/new_mobile/  </summary>
        Mobile = 6,

        /// <summary>
        /// Added after Mobile with no doc comment of its own.
        /// </summary>
        Html = 7
    }
}
