namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Data provider that reads from an XMLA server through its connection.
    /// </summary>
    public class XmlaDataProvider : Data.IDataProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaDataProvider"/> class.
        /// </summary>
        /// <param name="connection">The connection to the server.</param>
        public XmlaDataProvider(IOlapConnection connection)
        {
            this.Connection = connection;
        }

        /// <summary>
        /// Gets the connection to the server.
        /// </summary>
        public IOlapConnection Connection { get; private set; }
    }
}
