using System;
using Serilog.Events;

namespace PRIVONOR.Core
{
    /// <summary>
    /// Sets the level at which calls of the marked method are logged.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = true)]
    public sealed class LogOptionsAttribute : Attribute
    {
        public LogEventLevel Level { get; set; }
    }
}
