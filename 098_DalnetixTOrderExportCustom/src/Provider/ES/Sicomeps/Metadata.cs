using System;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps
{
    /// <summary>
    /// The metadata element every Sicomeps message carries: when it was built and its id.
    /// </summary>
    public class Metadata
    {
        [XmlElement("fechaHora")]
        public DateTime FechaHora { get; set; }

        [XmlElement("idMensaje")]
        public long IdMensaje { get; set; }
    }
}
