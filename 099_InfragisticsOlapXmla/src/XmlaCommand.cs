namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// A command sent to an XMLA server through its connection.
    /// </summary>
    public class XmlaCommand
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaCommand"/> class.
        /// </summary>
        /// <param name="connection">The connection the command is sent through.</param>
        public XmlaCommand(XmlaConnection connection)
        {
            this.Connection = connection;
        }

        /// <summary>
        /// Gets the connection the command is sent through.
        /// </summary>
        public XmlaConnection Connection { get; private set; }
    }
}
