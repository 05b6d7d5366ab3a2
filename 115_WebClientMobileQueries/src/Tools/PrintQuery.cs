/*
 * Data to render, held both as a JsonData string and as an untyped Data object, along with a
 * DataType name and template processor and template keys.
 */
using System;

namespace WebClient.Mobile.Queries.Tools
{
    public class PrintQuery
    {
        public string DataType { get; set; }
        public string JsonData { get; set; }
        public Object Data { get; set; }
        public string TemplateProcessorKey { get; set; }
        public string TemplateKey { get; set; }
    }
}
