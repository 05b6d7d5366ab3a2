namespace Infragistics.Olap.Xmla
{
	using System.Text;

	using Infragistics.Olap.Xmla.Core;


	/// <summary>
	/// Xmla Connection
	/// </summary>
	public class XmlaConnection : IOlapConnection, IXmlaConnection
	{
		private readonly IConnectionSettings _settings;

		///<inheritdoc/>
		public IConnectionSettings ConnectionSettings
		{
			get
			{
				return _settings;
			}
		}

		/// <summary>
		/// Gets or sets credentials for Xmla Connection
		/// </summary>
		public XmlaNetworkCredential Credentials
		{
			get;
			set;
		}


		/// <summary>
		/// This runs once, before first use of the type, and registers the command composition for
		/// this connection type.
		/// </summary>
		static XmlaConnection()
		{
			OlapComposition commandComposition = new OlapComposition();
			commandComposition.AddOlapPart<XmlaCommand>(typeof(XmlaConnection));

			commandComposition.AddOlapPart<XmlaConnection>();
			OlapContainer<XmlaCommand>.Instance.Register(typeof(XmlaConnection), commandComposition);
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="XmlaConnection"/> class.
		/// </summary>
		/// <param name="settings">The settings for <see cref="XmlaConnection"/>.</param>
		public XmlaConnection(IConnectionSettings settings)
		{
			_settings = settings;
		}

		/// <summary>
		/// Gets connection settings object
		/// </summary>
		protected internal XmlaConnectionSettings XmlaConnectionSettings
		{
			get
			{
				// This is null when the settings are some other IConnectionSettings
				// implementation.
				return _settings as XmlaConnectionSettings;
			}
		}

		/// <summary>
		/// Gets instance of the <see cref="XmlaSoapWebClient{T}"/>
		/// </summary>
		/// <typeparam name="T">Type parameter</typeparam>
		/// <returns>Instance of <see cref="XmlaSoapWebClient{T}"/></returns>
		public XmlaSoapWebClient<T> GetXmlaSoapWebClient<T>() where T : class, IXmlaMethodResult
		{
			var encoding = Encoding.UTF8;

			// The null check covers only the encoding. The ServerUri and Credentials reads below
			// still dereference XmlaConnectionSettings, so non-XMLA settings throw there.
			if (this.XmlaConnectionSettings != null)
			{
				encoding = this.XmlaConnectionSettings.Encoding;
			}

			XmlaSoapWebClient<T> xmlaClient = new XmlaSoapWebClient<T>(this.XmlaConnectionSettings.ServerUri, encoding);

			// Credentials come from the settings object, not from this connection's own
			// Credentials property, which is never read here.
			if (this.XmlaConnectionSettings.Credentials != null)
			{
				xmlaClient.Credentials = this.XmlaConnectionSettings.Credentials;
			}

			return xmlaClient;
		}
	}
}
