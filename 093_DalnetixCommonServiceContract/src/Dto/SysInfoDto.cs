/*
 * A key with a value and an extra Data string, all plain text.
 */
using Dalnetix.Core.Dto;

namespace Dalnetix.Common.Service.Contract.Dto
{
    public class SysInfoDto : ObjectWithIdDto
    {
        public virtual string Key { get; set; }
        public virtual string Value { get; set; }
        public virtual string Data { get; set; }
    }
}
