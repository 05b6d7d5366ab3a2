using System;
using System.Collections;
using System.Collections.Specialized;
using PRIVONOR.Core;
using Serilog;

namespace Welvolor.Templates;

/// <summary>
/// Picks an adapter by runtime type; NameValueCollection and IDictionary are checked before the
/// fallback so they never reach the XmlSerializer adapter.
/// </summary>
public class BaseDataAdapterFactory : IDataAdapterFactory
{
	/// <summary>
	/// Throws through PRIVONORAssertUtils when data is null, before any logging touches data.
	/// </summary>
	public virtual IDataAdapter GetDataAdapter(object data)
	{
		PRIVONORAssertUtils.ArgumentNotNull(data, "data");

		Log.Information("Inside BaseDataAdapterFactory.GetDataAdapter"); 
		Log.Information("Type of data is '{0}'", data.GetType().Name );

		//If the data is a Namevalue collection we need to pass it differently
		if (data is NameValueCollection)
		{
			throw new NotImplementedException();
		}

		//If the data is a collection or a hashtable we need to pass it differently
		if (data is IDictionary)
		{
			throw new NotImplementedException();
		}

		//Not specialized, just use the XmlSerializer
		return new XmlSerializerDataAdapter{ Data = data };
	}
}
