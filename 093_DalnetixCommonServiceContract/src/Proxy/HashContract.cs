/*
 * Request and result shapes for a hash lookup. Customer defaults to "default" and IsOk to true, so
 * a fresh result reports success.
 */
namespace Dalnetix.Common.Service.Contract.Proxy
{
	public class HashQuery
	{
		public string Url
		{
			get;
			set;
		}

		public string BundleId
		{
			get;
			set;
		}

		public string Customer
		{
			get;
			set;
		} = "default";
	}

	public class HashResult
	{
		public string Url
		{
			get;
			set;
		}

		public string Message
		{
			get;
			set;
		}

		public bool IsOk
		{
			get;
			set;
		} = true;
	}
}
