using System.Xml.Schema;

namespace Dalnetix.TOrder.Export.Custom.Provider.JdeEs
{
    /// <summary>
    /// The XML schema (module setting) that JDE order envelopes are validated against before they
    /// are written.
    /// </summary>
    public class ValidationSchema
    {
        public XmlSchema Schema { get; set; }
    }
}
