/*
 * Plain holder of the plan figures for one row item of a week. For both volume and quantity it
 * stores the plan, the difference from plan, a percentage and an estimated percentage. Volumes are
 * doubles, while the quantity plan and difference are ints. No property computes anything from
 * another.
 */
using System.Xml.Serialization;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Values
{
	/// <summary>
	/// Does not derive from BaseVO, so unlike the other value objects it has no Id.
	/// </summary>
	public class WeekRowItemPlanVO
	{
		public WeekRowItemPlanVO()
		{
		}

		private double _volumeDiff;
		private double _volumePlan;
		private double _volumePercent;
		private double _volumePercentEstimate;

		private int _quantityDiff;
		private int _quantityPlan;
		private double _quantityPercent;
		private double _quantityPercentEstimate;

		/// <summary>
		/// Backed by _volumeDiff; the property names and field names differ throughout this class.
		/// </summary>
		public double VolumePlanDiff
		{
			get{return this._volumeDiff;}
			set{this._volumeDiff=value;}
		}

		public double VolumePlan
		{
			get{return this._volumePlan;}
			set{this._volumePlan=value;}
		}

		public double VolumePercentual
		{
			get{return this._volumePercent;}
			set{this._volumePercent=value;}
		}

		public double VolumePercentualEstimate
		{
			get{return this._volumePercentEstimate;}
			set{this._volumePercentEstimate=value;}
		}

		public double QuantityPercentual
		{
			get{return this._quantityPercent;}
			set{this._quantityPercent=value;}
		}

		public double QuantityPercentualEstimate
		{
			get{return this._quantityPercentEstimate;}
			set{this._quantityPercentEstimate=value;}
		}

		public int QuantityPlanDiff
		{
			get{return this._quantityDiff;}
			set{this._quantityDiff=value;}
		}

		public int QuantityPlan
		{
			get{return this._quantityPlan;}
			set{this._quantityPlan=value;}
		}



	}
}
