/*
 * Adds a GeoUnitStates marker to GeoUnitVO; State starts at Default, the enum's zero value.
 */
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Values
{
	public class GeoUnitWithStateVO : GeoUnitVO
	{
		public enum GeoUnitStates
		{
			Default,
			New,
			Updated,
			Deleted
		}

		public GeoUnitWithStateVO()
		{ }

		public GeoUnitStates State
		{
			get { return state; }
			set { state = value; }
		}

		private GeoUnitStates state;

	}
}
