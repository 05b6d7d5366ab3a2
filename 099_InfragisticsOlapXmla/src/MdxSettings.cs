namespace Infragistics.Olap.Xmla
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;

	/// <summary>
	/// Represents settings that will be applied when MDX statement is created
	/// </summary>
	public class MdxSettings
	{
		/// <summary>
		/// Each field mirrors one flag on RowsAxisSettings or ColumnsAxisSettings. The matching
		/// setter pushes a value down only when it differs from the field, so setting an axis flag
		/// directly can leave the field and the axis out of step.
		/// </summary>
		bool _addVisualTotalsOnRows = false;
		bool _addVisualTotalsOnColumns = false;
		bool _addCalculatedMembersOnRows = false;
		bool _addCalculatedMembersOnColumns = false;
		bool _hierarchizeRows = false;
		bool _hierarchizeColumns = false;
		bool _distinctOnRows = false;
		bool _distinctOnColumns = false;
		bool _nonEmptyOnRows = false;
		bool _nonEmptyOnColumns = false;
		bool _addDimensionPropertiesOnRows = false;
		bool _addDimensionPropertiesOnColumns = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="MdxSettings"/> class
		/// </summary>
		public MdxSettings()
		{
			this.ColumnsAxisSettings = new MdxDimensionAxisSettings();
			this.RowsAxisSettings = new MdxDimensionAxisSettings();
			this.SlicerAxisSettings = new MdxSlicerAxisSettings();

			// These defaults go through the properties, not the fields, so the axis settings
			// objects receive them as well. They must run after the axis settings are created, or
			// the setters would dereference null.
			this.NonEmptyOnRows = true;
			this.NonEmptyOnColumns = true;

			// Handle collection change event of dimension properties on rows and columns to refresh MdxDimensionAxisSettings.DimensionProperties
			var rowProperties = new ObservableCollection<string>();
			// The handler is attached before the defaults are added further down, so those
			// defaults are copied into RowsAxisSettings.DimensionProperties as they are added.
			rowProperties.CollectionChanged += this.DimensionRowPropertiesCollectionChanged;
			this.DimensionPropertiesOnRows = rowProperties;

			var colProperties = new ObservableCollection<string>();
			colProperties.CollectionChanged += this.DimensionColumnPropertiesCollectionChanged;
			this.DimensionPropertiesOnColumns = colProperties;

			// With the fields all false, assigning true here is a change and is forwarded to both
			// axis settings objects. Assigning false would be a no-op.
			this.AddDimensionPropertiesOnRows = true;
			this.AddDimensionPropertiesOnColumns = true;
			this.AddCalculatedMembersOnRows = true;
			this.AddCalculatedMembersOnColumns = true;

			// This runs after the handlers are attached, so each Clear and Add rebuilds the
			// matching axis list. Both axes start with two properties.
			this.ResetToDefaultDimensionPropertiesImpl(this.DimensionPropertiesOnRows);
			this.ResetToDefaultDimensionPropertiesImpl(this.DimensionPropertiesOnColumns);
		}

		/// <summary>
		/// Handles CollectionChange event of DimensionRowPropertiesOnColumns collection and udpates
		/// the DimensionProperties collection of RowsAxisSettings
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Event data</param>
		void DimensionRowPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// The whole axis list is rebuilt from the source collection on every change of any
			// kind. A Reset event or a move therefore leaves the two lists identical, in the same
			// order, duplicates included.
			this.RowsAxisSettings.DimensionProperties.Clear();

			foreach (var propertyName in this.DimensionPropertiesOnRows)
			{
				this.RowsAxisSettings.DimensionProperties.Add(propertyName);
			}
		}

		/// <summary>
		/// Handles CollectionChange event of DimensionColumnPropertiesOnColumns collection and udpates
		/// the DimensionProperties collection of ColumnsAxisSettings
		/// </summary>
		/// <param name="sender">The source of the event</param>
		/// <param name="e">Event data</param>
		void DimensionColumnPropertiesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Same full rebuild as for rows, kept in step with DimensionPropertiesOnColumns.
			this.ColumnsAxisSettings.DimensionProperties.Clear();

			foreach (var propertyName in this.DimensionPropertiesOnColumns)
			{
				this.ColumnsAxisSettings.DimensionProperties.Add(propertyName);
			}
		}

		/// <summary>
		/// Gets a reference to the object that contains settings for <see cref="Infragistics.Olap.Xmla.MdxColumnsAxis"/>.
		/// </summary>
		public MdxDimensionAxisSettings ColumnsAxisSettings { get; private set; }

		/// <summary>
		/// Gets a reference to the object that contains settings for <see cref="Infragistics.Olap.Xmla.MdxRowsAxis"/>.
		/// </summary>
		public MdxDimensionAxisSettings RowsAxisSettings { get; private set; }

		/// <summary>
		/// Gets a reference to the object that contains settings for <see cref="Infragistics.Olap.Xmla.MdxSlicerAxis"/>.
		/// </summary>
		public MdxSlicerAxisSettings SlicerAxisSettings { get; private set; }

		/// <summary>
		/// Gets or sets a value that defines if visual totals should be enabled on rows.
		/// </summary>
		public bool VisualTotalsOnRows
		{
			get
			{
				return _addVisualTotalsOnRows;
			}
			set
			{
				if (_addVisualTotalsOnRows != value)
				{
					_addVisualTotalsOnRows = value;
					// This forwards to the axis, which in turn forwards to its MdxSetSettings, so
					// a single assignment updates three objects.
					RowsAxisSettings.VisualTotals = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if visual totals should be enabled on columns.
		/// </summary>
		public bool VisualTotalsOnColumns
		{
			get
			{
				return _addVisualTotalsOnColumns;
			}
			set
			{
				if (_addVisualTotalsOnColumns != value)
				{
					_addVisualTotalsOnColumns = value;
					ColumnsAxisSettings.VisualTotals = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if calculated members should be added on rows.
		/// </summary>
		public bool AddCalculatedMembersOnRows
		{
			get
			{
				return _addCalculatedMembersOnRows;
			}
			set
			{
				if (_addCalculatedMembersOnRows != value)
				{
					_addCalculatedMembersOnRows = value;
					RowsAxisSettings.AddCalculatedMembers = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if calculated members should be added on columns.
		/// </summary>
		public bool AddCalculatedMembersOnColumns
		{
			get
			{
				return _addCalculatedMembersOnColumns;
			}
			set
			{
				if (_addCalculatedMembersOnColumns != value)
				{
					_addCalculatedMembersOnColumns = value;
					ColumnsAxisSettings.AddCalculatedMembers = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimensions on rows should be hierarchize ("HIERARCHIZE") or not
		/// </summary>
		public bool HierarchizeRows
		{
			get
			{
				return _hierarchizeRows;
			}
			set
			{
				if (_hierarchizeRows != value)
				{
					_hierarchizeRows = value;
					RowsAxisSettings.Hierarchize = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimensions on columns should be hierarchize ("HIERARCHIZE") or not
		/// </summary>
		public bool HierarchizeColumns
		{
			get
			{
				return _hierarchizeColumns;
			}
			set
			{
				if (_hierarchizeColumns != value)
				{
					_hierarchizeColumns = value;
					ColumnsAxisSettings.Hierarchize = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimensions on rows should be distinct ("DISTINCT") or not
		/// </summary>
		public bool DistinctOnRows
		{
			get { return _distinctOnRows; }
			set
			{
				if (_distinctOnRows != value)
				{
					_distinctOnRows = value;
					RowsAxisSettings.Distinct = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimensions on columns should be distinct ("DISTINCT") or not
		/// </summary>
		public bool DistinctOnColumns
		{
			get { return _distinctOnColumns; }
			set
			{
				if (_distinctOnColumns != value)
				{
					_distinctOnColumns = value;
					ColumnsAxisSettings.Distinct = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimenions on rows should be involved in non-empty optimization ("NON EMPTY") or not
		/// </summary>
		public bool NonEmptyOnRows
		{
			get { return _nonEmptyOnRows; }
			set
			{
				if (_nonEmptyOnRows != value)
				{
					_nonEmptyOnRows = value;
					RowsAxisSettings.NonEmpty = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimenions on columns should be involved in non-empty optimization ("NON EMPTY") or not
		/// </summary>
		public bool NonEmptyOnColumns
		{
			get { return _nonEmptyOnColumns; }
			set
			{
				if (_nonEmptyOnColumns != value)
				{
					_nonEmptyOnColumns = value;
					ColumnsAxisSettings.NonEmpty = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimension properties (member properties) should be added on rows
		/// </summary>
		public bool AddDimensionPropertiesOnRows
		{
			get { return _addDimensionPropertiesOnRows; }
			set
			{
				if (_addDimensionPropertiesOnRows != value)
				{
					_addDimensionPropertiesOnRows = value;
					RowsAxisSettings.AddDimensionProperties = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that defines if dimension properties (member properties) should be added on columns
		/// </summary>
		public bool AddDimensionPropertiesOnColumns
		{
			get { return _addDimensionPropertiesOnColumns; }
			set
			{
				if (_addDimensionPropertiesOnColumns != value)
				{
					_addDimensionPropertiesOnColumns = value;
					ColumnsAxisSettings.AddDimensionProperties = value;
				}
			}
		}

		/// <summary>
		/// Gets a reference to the collection of dimension property names that will be added as dimension properties on rows
		/// </summary>
		public IList<string> DimensionPropertiesOnRows { get; private set; }

		/// <summary>
		/// Gets a reference to the collection of dimension property names that will be added as dimension properties on columns
		/// </summary>
		public IList<string> DimensionPropertiesOnColumns { get; private set; }

		/// <summary>
		/// Reset collection of available dimension properties to default values
		/// </summary>
		/// <param name="dimensionProperties">List of dimension properties</param>
		public virtual void ResetToDefaultDimensionProperties(IList<string> dimensionProperties)
		{
			this.ResetToDefaultDimensionPropertiesImpl(dimensionProperties);
		}

		/// <summary>
		/// Reset collection of available dimension properties to default values
		/// </summary>
		/// <param name="dimensionProperties">List of dimension properties</param>
		void ResetToDefaultDimensionPropertiesImpl(IList<string> dimensionProperties)
		{
			// Any entries already in the list are discarded, not merged, and the list ends with
			// exactly these two names in this order.
			dimensionProperties.Clear();
			dimensionProperties.Add("CHILDREN_CARDINALITY");
			dimensionProperties.Add("PARENT_UNIQUE_NAME");
		}
	}
}
