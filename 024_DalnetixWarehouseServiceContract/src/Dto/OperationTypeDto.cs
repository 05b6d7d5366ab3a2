/*
 * A stock operation kind: a lookup key, a display name and an overridable immediate-processing
 * flag.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class OperationTypeDto : ObjectWithIdDto
    {
        public string Key { get; set; }
        public string Name { get; set; }
        public virtual bool ImmediateProcessing { get; set; }
    }
}
