namespace Infragistics.Olap.Xmla
{
	using System.Collections.Generic;

	/// <summary>
	/// Represents settings that will be applied when dimension axis (such as rows axis) is created
	/// </summary>
	public class MdxDimensionAxisSettings : MdxAxisSettings
	{
		/// <summary>
		/// VisualTotals and AddCalculatedMembers are forwarded to MdxSetSettings, while the other
		/// flags live only on this object.
		/// </summary>
		bool _addVisualTotals = false;
		bool _addCalculatedMembers = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="MdxDimensionAxisSettings"/> class
		/// </summary>
		public MdxDimensionAxisSettings()
		{
			this.DimensionProperties = new List<string>();

			// MdxSetSettings is created here and never replaced, so the forwarding setters below
			// can rely on it not being null.
			this.MdxSetSettings = new MdxSetSettings();
		}

		/// <summary>
		/// Gets a reference to the object that contains settings for <see cref="Infragistics.Olap.Xmla.MdxSet"/>.
		/// </summary>
		public MdxSetSettings MdxSetSettings { get; private set; }

		/// <summary>
		/// Gets or sets a value that defines if output axis should be hierarchized ("HIERARCHIZE") or not
		/// </summary>
		public bool Hierarchize { get; set; }

		/// <summary>
		/// Gets or sets a value that defines if output axis should have distinct values ("DISTINCT") or not
		/// </summary>
		public bool Distinct { get; set; }

		/// <summary>
		/// Gets or sets a value that defines if output axis should be nonempty optimized ("NON EMPTY") or not
		/// </summary>
		public bool NonEmpty { get; set; }

		/// <summary>
		/// Gets or sets a value that defines if output axis should have member properties added or not
		/// </summary>
		public bool AddDimensionProperties { get; set; }

		/// <summary>
		/// Gets or sets a value that defines if visual totals should be added to output axis
		/// </summary>
		public bool VisualTotals
		{
			get
			{
				return _addVisualTotals;
			}
			set
			{
				// The guard means that a value set directly on MdxSetSettings is not overwritten
				// by assigning the same value here again.
				if (_addVisualTotals != value)
				{
					_addVisualTotals = value;
					MdxSetSettings.VisualTotals = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if calculated members should be added to output axis
		/// </summary>
		public bool AddCalculatedMembers
		{
			get
			{
				return _addCalculatedMembers;
			}
			set
			{
				if (_addCalculatedMembers != value)
				{
					_addCalculatedMembers = value;
					MdxSetSettings.AddCalculatedMembers = value;
				}
			}
		}

		/// <summary>
		/// Gets a reference to the collection of dimension property names that will be added as dimension properties on such axis
		/// </summary>
		public IList<string> DimensionProperties { get; private set; }
	}
}
