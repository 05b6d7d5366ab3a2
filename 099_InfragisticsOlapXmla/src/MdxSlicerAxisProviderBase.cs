namespace Infragistics.Olap.Xmla
{
	using System.Collections.Generic;
	using System.Linq;
	using Infragistics.Olap.Data; 

	/// <summary>
	/// Implements slicer axis provider routines for MDX creation procedures
	/// </summary>
	public class MdxSlicerAxisProviderBase : IMdxAxisProvider
	{
		private IEnumerable<IPivotDataSlicer> _externalSlicers;

		/// <summary>
		/// Initializes a new instance of the <see cref="MdxSlicerAxisProviderBase"/> class
		/// </summary>
		/// <param name="sourceState">Non-observable data source state</param>
		/// <param name="mdxSettings">Dimension axis related settings</param>
		public MdxSlicerAxisProviderBase(DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings)
			: this(sourceState, mdxSettings, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MdxSlicerAxisProviderBase"/> class
		/// </summary>
		/// <param name="sourceState">Non-observable data source state</param>
		/// <param name="mdxSettings">Dimension axis related settings</param>
		/// <param name="slicers">Read-only list of external filters to be applied to query</param>
		public MdxSlicerAxisProviderBase(DataSourceBase.DataSourceState sourceState, MdxSlicerAxisSettings mdxSettings, IEnumerable<IPivotDataSlicer> slicers)
		{
			this.SourceState = sourceState;
			MdxSettings = mdxSettings;

			// A null slicers argument means no external slicers. CreateFilterElement then takes
			// the path without them for the Filters area.
			_externalSlicers = slicers;
		}

		/// <summary>
		/// Gets non-observable data source state
		/// </summary>
		public DataSourceBase.DataSourceState SourceState { get; private set; }

		/// <summary>
		/// Gets reference to the object that contains settings for <see cref="Infragistics.Olap.Xmla.MdxSlicerAxis"/>, to be used by MDX parts
		/// </summary>
		public MdxSlicerAxisSettings MdxSettings { get; private set; }

		/// <summary>
		/// Creates MDX axis part related to slicer
		/// </summary>
		/// <param name="axisIndex">Ordinal number of the axis</param>
		/// <returns>MDX axis part as implementation of the <see cref="Infragistics.Olap.Xmla.IMdxSlicerAxis"/></returns>
		public virtual IMdxAxis CreateAxis(int axisIndex)
		{
			// Each call builds a new axis. The filter builders below add their sets to it in this
			// order: Columns, Rows, Filters, then measures.
			MdxSlicerAxis slicerAxis = new MdxSlicerAxis(MdxSettings);
			slicerAxis.AxisIndex = axisIndex;
			slicerAxis.ColumnsFilter = MdxSlicerAxisBuilder.CreateFilterElement(SourceState.Columns, slicerAxis, null);
			slicerAxis.RowsFilter = MdxSlicerAxisBuilder.CreateFilterElement(SourceState.Rows, slicerAxis, null);
			// External slicers are applied only to the Filters area. Columns and Rows receive
			// null.
			slicerAxis.FiltersFilter = MdxSlicerAxisBuilder.CreateFilterElement(SourceState.Filters, slicerAxis, _externalSlicers);
			slicerAxis.MeasureFilter = MdxSlicerAxisBuilder.CreateMeasureFilterElement(SourceState.Measures, slicerAxis);

			return slicerAxis;
		}

		private static class MdxSlicerAxisBuilder
		{
			public static MdxAxisFilterElement CreateMeasureFilterElement(IList<IAreaItemViewModel> areaItemsCollection, IMdxAxis slicerAxis)
			{
				// if there are measure filters, create filter axis element and add it to set
				// set is needed to be able to identify axis part on the server, signalize to server that
				// the axis part is filter axis and it is not to be on the rowset.
				// Without set, measure filters would merge with columns filters (MDX 2008).
				MdxAxisFilterElement measureFilterAxis = null;

				// An empty measure area adds no set to the axis and leaves MeasureFilter null.
				if (areaItemsCollection.Count == 0)
				{
					return null;
				}

				measureFilterAxis = new MdxAxisFilterElement();

				MdxElementCollectionElement measureFilterElement = new MdxElementCollectionElement();

				foreach (IAreaItemViewModel areaItem in areaItemsCollection)
				{
					if (areaItem is IMeasureViewModel)
					{
						IMeasureViewModel measure = (IMeasureViewModel)areaItem;
						Infragistics.Olap.Data.IMeasure cubeMeasure = measure.Measure;

						MdxSingleElement measureElement = new MdxSingleElement(
							cubeMeasure.UniqueName,
							cubeMeasure.UniqueName,
							0);

						measureFilterElement.AddElement(measureElement);
					}
				}

				// The set is added even when no item is a measure, so the filter part can be an
				// empty collection.
				MdxSlicerSet slicerAxisSet = new MdxSlicerSet();
				slicerAxisSet.AddElement(measureFilterAxis);

				slicerAxis.AddSet(slicerAxisSet);

				measureFilterAxis.AddFilterPart(measureFilterElement, true);

				return measureFilterAxis;
			}

			public static MdxAxisFilterElement CreateFilterElement(IList<IAreaItemViewModel> areaItemsCollection, IMdxAxis slicerAxis, IEnumerable<IPivotDataSlicer> slicers)
			{
				bool supportedSlicersPresent = slicers != null;
				MdxAxisFilterElement filterAxisElement = new MdxAxisFilterElement();

				foreach (var areaItem in areaItemsCollection)
				{
					// Items that are not filters, or whose FilterMembers is null, add no part at
					// all.
					if (areaItem is IFilterViewModel && ((IFilterViewModel)areaItem).FilterMembers != null)
					{
						MdxElementCollectionElement filterElementCollection = new MdxElementCollectionElement();
						// This is keyed by unique name, so a repeated filter member reuses one
						// MdxDimensionMember instead of creating another.
						IDictionary<string, MdxDimensionMember> allMembers = new Dictionary<string, MdxDimensionMember>();

						IFilterViewModel filter = (IFilterViewModel)areaItem;

						foreach (Infragistics.Olap.Data.IFilterMember filterMember in filter.FilterMembers)
						{
							// Calculated members are skipped, along with their whole subtree.
							if (!filterMember.Member.IsCalculated)
							{
								if (!allMembers.TryGetValue(filterMember.UniqueName, out MdxDimensionMember mdxMember))
								{
									mdxMember = new MdxDimensionMember(filterMember.UniqueName, filterMember.UniqueName, filterMember.Member.LevelDepth, filter.Hierarchy.UniqueName, null);
									allMembers.Add(filterMember.UniqueName, mdxMember);
								}

								// IsSelected is tri-state. True adds the member, null means partly
								// selected and recurses into the children, and false drops the
								// member.
								if (filterMember.IsSelected == true)
								{
									// When every member is selected and no external slicers exist,
									// the member is left out, since selecting all imposes no
									// restriction.
									if (supportedSlicersPresent || filter.IsAllSelected != true)
									{
										filterElementCollection.AddElement(mdxMember);
									}
								}
								else
								{
									if (filterMember.IsSelected == null)
									{
										FillFilterElement(filterMember, filterElementCollection, mdxMember);
									}
								}
							}
						}

						// The part is added even if it is empty, so one filter item always yields
						// one part.
						filterAxisElement.AddFilterPart(filterElementCollection, supportedSlicersPresent);
					}
				}

				if (supportedSlicersPresent)
				{
					var slicersByDimension = from slicer in slicers
											 group slicer by slicer.GetTargetHierarchy();

					foreach (var slicerGrouping in slicersByDimension)
					{
						MdxElementCollectionElement filterElementCollection = new MdxElementCollectionElement();

						// if a slicer for the current hierarchy is already included in the filter as a regular filter member, then we won't add individual filter items for it
						foreach (var slicer in slicerGrouping)
						{
							// A hierarchy that is already a regular filter item in this area is
							// handled above, and its slicer is ignored here.
							if (areaItemsCollection.Where(ai => ai is IFilterViewModel && ((IFilterViewModel)ai).Hierarchy == slicer.GetTargetHierarchy()).Count() <= 0)
							{
								var selectedSlicerItems = slicer.Items.Where(si => si.FilterSource.IsSelected != false).ToList();
								// Slicers with nothing selected, or with everything selected,
								// contribute nothing. For example, 3 of 3 items selected means no
								// restriction.
								if (selectedSlicerItems.Count > 0 && selectedSlicerItems.Count < slicer.Items.Count())
								{
									foreach (IPivotDataSlicerItem slicerItem in selectedSlicerItems)
									{
										if (!slicerItem.FilterSource.Member.IsCalculated)
										{
											MdxSingleElement mdxMember = new MdxSingleElement(slicerItem.FilterSource.Member.UniqueName, slicerItem.FilterSource.Member.UniqueName, slicerItem.FilterSource.Member.LevelDepth);
											filterElementCollection.AddElement(mdxMember);
										}
									}
								}
							}
						}

						// Empty slicer groups are dropped, unlike the filter parts added earlier.
						if (filterElementCollection.CollectionElements.Count > 0)
						{
							filterAxisElement.AddFilterPart(filterElementCollection, false);
						}
					}
				}

				// With no parts at all the axis receives no set, and the caller's filter property
				// is null.
				if (filterAxisElement.FilterCollection.Count == 0 && filterAxisElement.SingleFilterElements.Count == 0)
				{
					return null;
				}

				MdxSlicerSet slicerAxisSet = new MdxSlicerSet();

				slicerAxisSet.AddElement(filterAxisElement);

				slicerAxis.AddSet(slicerAxisSet);

				return filterAxisElement;
			}

			/// <summary>
			/// This walks a partly selected member's subtree, adding fully selected descendants and
			/// recursing again on nested partial selections.
			/// </summary>
			static void FillFilterElement(Infragistics.Olap.Data.IFilterMember filterMember, MdxElementCollectionElement filterElementCollection, MdxDimensionMember parent)
			{
				foreach (Infragistics.Olap.Data.IFilterMember childFilterMember in filterMember.FilterMembers)
				{
					// Unlike the top level, no dictionary is used here and calculated children are
					// not skipped.
					MdxDimensionMember dimMember = new MdxDimensionMember(childFilterMember.UniqueName, childFilterMember.UniqueName, childFilterMember.Member.LevelDepth, filterMember.FilterViewModel.Hierarchy.UniqueName, parent);
					if (childFilterMember.IsSelected == true)
					{
						filterElementCollection.AddElement(dimMember);
					}
					else
					{
						if (childFilterMember.IsSelected == null)
						{
							FillFilterElement(childFilterMember, filterElementCollection, dimMember);
						}
					}
				}
			}
		}
	}
}
