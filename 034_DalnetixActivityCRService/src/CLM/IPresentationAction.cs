/*
 * Presentation-level counterpart of IClmAction: execution takes only a name and an execution
 * context, and returns a typed result DTO instead of an object.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using System.Dynamic;

namespace Dalnetix.ActivityCR.Service.CLM
{
    public interface IPresentationAction
    {
        string Id { get; set; }
        public bool IsInitial { get; set; }
        public bool IsFinal { get; set; }
        PresentationActionResultDto Execute(string name, IPresentationExecutionContext context);
    }
}
