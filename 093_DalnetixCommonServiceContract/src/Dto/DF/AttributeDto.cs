/*
 * Shapes for DF attribute formatting: an attribute holds a list of formats, each giving a value,
 * an application and foreground and background colours as strings.
 */
namespace Dalnetix.Common.Service.Contract.Dto.DF
{
    using Dalnetix.Core;
    using System.Collections.Generic;

    public class AttributeDto
    {
        public virtual IList<FormatDto> Formats { get; set; }
    }

    public class FormatDto
    {
        public string Value { get; set; }
        public string Application { get; set; }
        public string ForeColor { get; set; }
        public string BackColor { get; set; }
    }
}
