using System;
using System.Collections.Generic;

namespace Welvolor.SalesDataProcessor.Domain.Dto
{
    /// <summary>
    /// How a received file was judged: valid, usable with a warning, or not usable.
    /// </summary>
    public enum ProblemSeverityType
    {
        Valid,
        Warning,
        Error,
    }
}
