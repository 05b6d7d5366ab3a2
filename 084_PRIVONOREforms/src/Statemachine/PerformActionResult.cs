using PRIVONOR.Eforms.Contract.Dto;
using Dalnetix.Core.Dto;

namespace PRIVONOR.Eforms.Statemachine;

/// <summary>
/// Holds result of performing action on a form
/// </summary>
public class PerformActionResult
{
    /// <summary>
    /// Domain object returned by the action
    /// </summary>
    public ActionResultDto<FormDto> ActionResult { get; set; }

    /// <summary>
    /// Process/object wchich perfomrm the action
    /// </summary>
    public FormProcess Process { get; set; }
}
