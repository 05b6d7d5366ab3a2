namespace Infragistics.Olap.Xmla
{
	using System;
	using System.ComponentModel;
	using System.Text;

	/// <summary>
	/// Defines connection string settings needed to establish connection.
	/// </summary>
	public class XmlaConnectionSettings : IOlapConnectionSettings
	{
		private XmlaPropertiesCollection _discoverProperties;
		private XmlaPropertiesCollection _executeProperties;

		/// <summary>
		/// This runs once per app domain, before the first instance. It registers the XMLA parts
		/// for the view model, data provider, filter view model and measure view model containers,
		/// each keyed by this settings type.
		/// </summary>
		static XmlaConnectionSettings()
		{
			#region Register IOlapViewModel composition
			OlapComposition viewModelComposition = new OlapComposition();
			viewModelComposition.AddOlapPart<XmlaDataSource>(typeof(Data.IDataProvider));
			viewModelComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			viewModelComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));

			viewModelComposition.AddOlapPart<XmlaConnectionSettings>();
			OlapContainer<IOlapViewModel>.Instance.Register(typeof(XmlaConnectionSettings), viewModelComposition);
			#endregion

			#region Register IDataProvider composition
			OlapComposition dataSourceComposition = new OlapComposition();
			dataSourceComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			dataSourceComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));

			dataSourceComposition.AddOlapPart<XmlaConnectionSettings>();
			OlapContainer<Data.IDataProvider>.Instance.Register(typeof(XmlaConnectionSettings), dataSourceComposition);
			#endregion

			#region Register IFilterViewModel composition
			OlapComposition filterMemberComposition = new OlapComposition();
			filterMemberComposition.AddOlapPart<Data.FilterViewModelBase>(typeof(IOlapViewModel), typeof(Data.IDataProvider), typeof(Data.ICube), typeof(Data.IHierarchy));
			filterMemberComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			filterMemberComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));

			filterMemberComposition.AddOlapPart<XmlaConnectionSettings>();
			filterMemberComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Cube>();
			filterMemberComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Hierarchy>();
			OlapContainer<IFilterViewModel>.Instance.Register(typeof(XmlaConnectionSettings), filterMemberComposition);
			#endregion

			#region Register IMeasureViewModel composition
			OlapComposition measureComposition = new OlapComposition();
			measureComposition.AddOlapPart<Data.BaseMeasureViewModel>(typeof(IOlapViewModel), typeof(Data.IDataProvider), typeof(Data.ICube), typeof(Data.IMeasure));
			measureComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			measureComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));

			measureComposition.AddOlapPart<XmlaConnectionSettings>();
			measureComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Cube>();
			measureComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Measure>();
			OlapContainer<Data.IMeasureViewModel>.Instance.Register(typeof(XmlaConnectionSettings), measureComposition);
			#endregion
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlaConnectionSettings"/> class.
		/// </summary>
		public XmlaConnectionSettings()
		{
			_discoverProperties = new XmlaPropertiesCollection();
			_executeProperties = new XmlaPropertiesCollection();

			// The encoding defaults to UTF-8 so that clients always get a usable encoding unless
			// it is overwritten. Setting it to null is not guarded here.
			this.Encoding = Encoding.UTF8;
		}

		/// <summary>
		/// Gets or sets address location where XMLA provider is located.
		/// Sample values are:
		/// "http://localhost/olap/msmdpump.dll"
		/// "http://localhost/olap/"
		/// </summary>
		[TypeConverter(typeof(UriTypeConverter))]
		public Uri ServerUri 
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// Gets or sets credentials for XMLA web client.
		/// </summary>
		public XmlaNetworkCredential Credentials 
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// Gets or sets encoding for communication with server
		/// </summary>
		[TypeConverter(typeof(StringToEncodingConverter))]
		public Encoding Encoding 
		{ 
			get; 
			set; 
		}

		/// <summary>
		/// Gets a reference to the collection of properties that will be send to server in DISCOVER statement.
		/// </summary>
		public XmlaPropertiesCollection DiscoverProperties
		{
			get
			{
				return _discoverProperties;
			}
		}

		/// <summary>
		/// Gets a reference to the collection of properties that will be send to server in EXECUTE statement.
		/// </summary>
		public XmlaPropertiesCollection ExecuteProperties
		{
			get
			{
				return _executeProperties;
			}
		}

		/// <summary>
		/// Gets bool value indicating whether the <see cref="ConnectionSettings"/> object has some connection settings or not.
		/// </summary>
		public bool HasConnectionSettings
		{
			get
			{
				// Only the address counts, so credentials or properties alone do not make the
				// settings usable.
				return ((this.ServerUri != null));
			}
		}
	}
}
