using System;
using System.Collections.Generic;

namespace Dalnetix.TOrder.Service.Contract.Dto
{
    /// <summary>
    /// Mapping ID template to exporter method name
    /// </summary>
    public class PrintTemplateExporterSettingDto
    {
        /// <summary>
        /// Maps template Id to an exporter method name.
        /// </summary>
        public Dictionary<Guid, string> PrintTemplateExporter { get; set; }
    }
}
