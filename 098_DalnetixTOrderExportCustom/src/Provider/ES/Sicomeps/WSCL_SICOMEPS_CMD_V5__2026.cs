/*
 * XML-serializable message shapes for the vales service: the `operacionVales` and `consultaVales`
 * request roots wrap a `mensaje` element, and the matching response roots wrap a result element
 * that holds one entry per vale. Every type named as a request or result derives from BaseRequest,
 * so each new instance gets a fresh metadata block stamped from the local clock, whether calling
 * code builds it or XmlSerializer builds it while reading a reply. Root elements carry the service
 * namespace, while the mensaje, metadata and result elements are written with an empty namespace.
 * Types with extra constructors keep a parameterless one because XmlSerializer needs it to create
 * instances.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Sicomeps;


public class ConfirmacionNumeracionValesResult : BaseRequest
{

    /// <summary>
    /// XmlElement on a list writes each item as its own repeated `respuestaConfirmacionVales`
    /// element, with no wrapping list element.
    /// </summary>
    [XmlElement("respuestaConfirmacionVales")]
    public List<RespuestaConfirmacionVales> RespuestaConfirmacionVales { get; set; }

}
/// <summary>
/// Holds one medicine/vale code pair; inside OperacionValesMensaje each instance becomes a separate
/// `vales` element with `codigoMedicamento` and `codigoVale` children.
/// </summary>
public class Vale
{
    [XmlElement("codigoMedicamento")]
    public string CodigoMedicamento { get; set; } = string.Empty;

    [XmlElement("codigoVale")]
    public string CodigoVale { get; set; } = string.Empty;

    public Vale()
    {

    }

    public Vale(string codigoVale, string codigoMedicamento)
    {
        CodigoVale = codigoVale;
        CodigoMedicamento = codigoMedicamento;
    }
}

/// <summary>
/// Payload of an operacionVales request. Properties left null, such as UsuApe2, are omitted from
/// the XML, while those defaulting to string.Empty are written as empty elements.
/// </summary>
public class OperacionValesMensaje
{
    [XmlElement("usuApe2")]
    public string UsuApe2 { get; set; }

    /// <summary>
    /// As an int this element is always written, as 0 when never set.
    /// </summary>
    [XmlElement("tipoSolicitante")]
    public int TipoSolicitante { get; set; }

    /// <summary>
    /// The vale list is repeated `vales` elements, one per Vale. ConsultaValesMensaje instead uses
    /// a single `vales` element that holds repeated `codigoVale` children.
    /// </summary>
    [XmlElement("vales")]
    public List<Vale> Vales { get; set; } = new List<Vale>();

    [XmlElement("tipoAccion")]
    public string TipoAccion { get; set; } = string.Empty;

    [XmlElement("usuNif")]
    public string UsuNif { get; set; } = string.Empty;

    [XmlElement("usuNombre")]
    public string UsuNombre { get; set; } = string.Empty;

    [XmlElement("usuApe1")]
    public string UsuApe1 { get; set; } = string.Empty;

    [XmlElement("idSolicitante")]
    public string IdSolicitante { get; set; } = string.Empty;
}
[XmlRoot("operacionVales", Namespace = "https://vales.sicomeps.san.gva.es")]
public class OperacionValesRequest : BaseRequest
{
    public OperacionValesRequest()
    {
        
    }

    public OperacionValesRequest(OperacionValesMensaje mensaje)
    {
        this.Mensaje = mensaje;
    }

    /// <summary>
    /// An empty namespace leaves `mensaje` unqualified even though its root element sits in the
    /// service namespace.
    /// </summary>
    [XmlElement("mensaje", Namespace = "")]
    public OperacionValesMensaje Mensaje { get; set; }
}

public class RespuestaOperacionVales
{
    [XmlElement("descripcionError")]
    public string DescripcionError { get; set; } = string.Empty;

    /// <summary>
    /// If the reply text here is not an integer, the whole deserialization fails.
    /// </summary>
    [XmlElement("codigoError")]
    public int CodigoError { get; set; }

    [XmlElement("codigoVale")]
    public string CodigoVale { get; set; } = string.Empty;

    [XmlElement("codigoMedicamento")]
    public string CodigoMedicamento { get; set; }

    [XmlElement("descMedicamento")]
    public string DescMedicamento { get; set; }

    [XmlElement("codigoMedicamentoSust")]
    public string CodigoMedicamentoSust { get; set; }

    [XmlElement("descMedicamentoSust")]
    public string DescMedicamentoSust { get; set; }

    [XmlElement("tipoMedicamento")]
    public string TipoMedicamento { get; set; } = string.Empty;

    [XmlElement("tipoOrigen")]
    public string TipoOrigen { get; set; } = string.Empty;

    [XmlElement("idOrigen")]
    public string IdOrigen { get; set; } = string.Empty;

    [XmlElement("tipoDestino")]
    public string TipoDestino { get; set; } = string.Empty;

    [XmlElement("idDestino")]
    public string IdDestino { get; set; } = string.Empty;

    [XmlElement("codEstado")]
    public string CodEstado { get; set; } = string.Empty;

    [XmlElement("descEstado")]
    public string DescEstado { get; set; } = string.Empty;
}
[XmlRoot("operacionValesResponse", Namespace = "https://vales.sicomeps.san.gva.es")]
public class OperacionValesResponse
{
    /// <summary>
    /// Result is created up front, so it is not null even when the reply lacks
    /// `operacionValesResult`. Creating it runs the BaseRequest constructor, which includes its
    /// one-millisecond pause.
    /// </summary>
    [XmlElement("operacionValesResult", Namespace = "")]
    public OperacionValesResult Result { get; set; } = new OperacionValesResult();
}

public class OperacionValesResult : BaseRequest
{
    [XmlElement("respuestaOperacionVales")]
    public List<RespuestaOperacionVales> RespuestaOperacionVales { get; set; }
}
/// <summary>
/// Wraps vale codes so that codes "A" and "B" serialize as one `vales` element containing two
/// `codigoVale` children.
/// </summary>
public class ValesCodigosList
{
    public ValesCodigosList()
    {
        
    }

    public ValesCodigosList(List<string> codigosVale)
    {
        this.CodigosVale = codigosVale;
    }

    [XmlElement("codigoVale")]
    public List<string> CodigosVale { get; set; }
}



public class ConsultaValesMensaje
{
    [XmlElement("vales")]
    public ValesCodigosList Vales { get; set; }

    [XmlElement("usuApe2")]
    public string UsuApe2 { get; set; }

    /// <summary>
    /// Dates are plain strings and are sent exactly as supplied. No date formatting is applied
    /// here.
    /// </summary>
    [XmlElement("fechaInicio")]
    public string FechaInicio { get; set; }

    [XmlElement("fechaFin")]
    public string FechaFin { get; set; }

    [XmlElement("tipoSolicitante")]
    public int TipoSolicitante { get; set; }

    [XmlElement("usuNif")]
    public string UsuNif { get; set; } = string.Empty;

    [XmlElement("usuNombre")]
    public string UsuNombre { get; set; } = string.Empty;

    [XmlElement("usuApe1")]
    public string UsuApe1 { get; set; } = string.Empty;

    [XmlElement("idSolicitante")]
    public string IdSolicitante { get; set; } = string.Empty;
}
[XmlRoot("consultaVales", Namespace = "https://vales.sicomeps.san.gva.es")]
public class ConsultaValesRequest : BaseRequest
{
    public ConsultaValesRequest()
    {
        
    }

    public ConsultaValesRequest(ConsultaValesMensaje mensaje)
    {
        this.Mensaje = mensaje;
    }

    /// <summary>
    /// Like the operacionVales request, `mensaje` is written without a namespace under the
    /// namespaced root.
    /// </summary>
    [XmlElement("mensaje", Namespace = "")]
    public ConsultaValesMensaje Mensaje { get; set; }
}
public class Incidencia
{
    [XmlElement("codigo")]
    public string Codigo { get; set; } = string.Empty;

    [XmlElement("descripcion")]
    public string Descripcion { get; set; } = string.Empty;
}

public class SolicitudVales
{

    [XmlElement("tipoMedicamento")]
    public string TipoMedicamento { get; set; } = string.Empty;

    [XmlElement("codigoMedicamento")]
    public string CodigoMedicamento { get; set; } = string.Empty;

    [XmlElement("descMedicamento")]
    public string DescMedicamento { get; set; } = string.Empty;

    [XmlElement("codigoMedicamentoSust")]
    public string CodigoMedicamentoSust { get; set; } 

    [XmlElement("descMedicamentoSust")]
    public string DescMedicamentoSust { get; set; }

    [XmlElement("observacionesSol")]
    public string ObservacionesSol { get; set; }

    [XmlElement("tipoOrigen")]
    public string TipoOrigen { get; set; } = string.Empty;

    [XmlElement("idOrigen")]
    public string IdOrigen { get; set; } = string.Empty;

    [XmlElement("nombreTitular")]
    public string NombreTitular { get; set; } = string.Empty;

    [XmlElement("tipoDestino")]
    public string TipoDestino { get; set; } = string.Empty;

    [XmlElement("idDestino")]
    public string IdDestino { get; set; } = string.Empty;

    [XmlElement("codEstado")]
    public string CodEstado { get; set; } = string.Empty;

    [XmlElement("descEstado")]
    public string DescEstado { get; set; } = string.Empty;

    [XmlElement("tipoVale")]
    public string TipoVale { get; set; } = string.Empty;

    [XmlElement("idMotivoDevolucion")]
    public string IdMotivoDevolucion { get; set; } 

    [XmlElement("motivoDevolucion")]
    public string MotivoDevolucion { get; set; }

    [XmlElement("comentarios")]
    public string Comentarios { get; set; }

    [XmlElement("fechaSol")]
    public string FechaSol { get; set; } = string.Empty;

    [XmlElement("cantidadSol")]
    public string CantidadSol { get; set; } = string.Empty;

    /// <summary>
    /// Stays null when the reply has no `incidencia` element, so readers must check it before use.
    /// </summary>
    [XmlElement("incidencia")]
    public Incidencia Incidencia { get; set; }
}

public class RespuestaVales
{
    [XmlElement("respuesta")]
    public string Respuesta { get; set; } = string.Empty;

    [XmlElement("observaciones")]
    public string Observaciones { get; set; }

    [XmlElement("fecha")]
    public string Fecha { get; set; } = string.Empty;

    [XmlElement("cantidad")]
    public string Cantidad { get; set; } = string.Empty;

    [XmlElement("incidencia")]
    public Incidencia Incidencia { get; set; }
}

public class RespuestaConsultaVales
{
    [XmlElement("codigoRespuesta")]
    public int CodigoRespuesta { get; set; }

    [XmlElement("descripcionRespuesta")]
    public string DescripcionRespuesta { get; set; } = string.Empty;

    [XmlElement("codigoVale")]
    public string CodigoVale { get; set; }

    [XmlElement("solicitud")]
    public SolicitudVales Solicitud { get; set; }

    [XmlElement("respuestaDestino")]
    public RespuestaVales RespuestaDestino { get; set; }

    [XmlElement("respuestaOrigen")]
    public RespuestaVales RespuestaOrigen { get; set; }
}
[XmlRoot("consultaValesResponse", Namespace = "https://vales.sicomeps.san.gva.es")]
public class ConsultaValesResponse
{
    /// <summary>
    /// Unlike OperacionValesResponse, Result stays null when the reply has no `consultaValesResult`
    /// element.
    /// </summary>
    [XmlElement("consultaValesResult", Namespace = "")]
    public ConsultaValesResult Result { get; set; }
}

public class ConsultaValesResult : BaseRequest
{
    [XmlElement("respuestaConsultaVales")]
    public List<RespuestaConsultaVales> RespuestaConsultaVales { get; set; }
}
/// <summary>
/// Base for outgoing requests and incoming results alike; the metadata element is written before or
/// read with the derived type's own elements.
/// </summary>
public abstract class BaseRequest
{
    internal const string Namespace = "https://vales.sicomeps.san.gva.es";

    [XmlElement("metadata", Namespace = "")]
    public Metadata Metadata { get; set; }

    /// <summary>
    /// XmlSerializer also calls this constructor when it reads results. The stamped metadata is
    /// then replaced if the reply contains a `metadata` element, and is kept if it does not.
    /// </summary>
    protected BaseRequest()
    {
        // Holding a process-wide lock during the sleep serializes construction across threads, so
        // each instance reads the clock about a millisecond after the one before it. That gap is
        // roughly 10,000 ticks, which keeps IdMensaje values apart when instances are created back
        // to back.
        lock (typeof(BaseRequest))
        {
            // DateTime.Now is read twice, so FechaHora and IdMensaje can differ slightly.
            // IdMensaje holds the tick count, in 100-nanosecond units, of the second read.
            this.Metadata = new Metadata
            {
                FechaHora = System.DateTime.Now,
                IdMensaje = System.DateTime.Now.Ticks
            };
            System.Threading.Thread.Sleep(1);
        }
    }
}    
