using System.Collections.Generic;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// XMLA properties (name and value) sent to the server with a DISCOVER or EXECUTE statement.
    /// </summary>
    public class XmlaPropertiesCollection : Dictionary<string, string>
    {
    }
}
