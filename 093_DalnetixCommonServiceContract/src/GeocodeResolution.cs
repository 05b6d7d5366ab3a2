namespace Dalnetix.Common.Service.Contract
{
	/// <summary>
	/// Výsledek convertu string adres na GPS.
	/// </summary>
	public class GeocodeResolution
	{
		public bool Success
		{
			get;
			set;
		}
		/// <summary>
		/// Coordinates are nullable; when Success is false they may be absent.
		/// </summary>
		public double? Latitude
		{
			get;
			set;
		}
		public double? Longitude
		{
			get;
			set;
		}
		public ManualLocationResolveStatus? PersistStatus
		{
			get;
			set;
		}
		/// <summary>
		/// Separates failures worth retrying from permanent ones.
		/// </summary>
		public bool TransientError
		{
			get;
			set;
		}
	}
}
