namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// A connection to an XMLA server.
    /// </summary>
    public interface IXmlaConnection : IOlapConnection
    {
    }
}
