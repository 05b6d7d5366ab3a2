/*
 * Describes one field of a search configuration: keys, captions, layout values, filters and role
 * data. Constructors can register the field in a parent config's Fields list and a group's Fields
 * list. Nested comparers sort fields, first by their group's order and then by the field's own
 * SortOrder, or first by grid column position. Clone copies every property into a new,
 * unregistered instance. Integer settings use -1 to mean "not set", and the comparers depend on
 * that.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
	public class SearchConfigFieldVO : ISearchConfigItemVO, ICloneable
	{
		public enum AsociatedFieldType
		{
			DynField = 0,
			CoField = 1,
			System = 2,
			Unknown = 3,
			CoState = 4,
			TOState = 5,
			CostCenter = 6,
			HistoricalCostCenter = 7,
			ActivityState = 8,
			TOStateDay = 9,
			Distributor = 10,
			G2NType = 11,
			CyclePlan = 12,
			UniversalProfiles = 13,
			G2NState = 14,
			CoFieldParent = 15,
			PersonFromDatabase = 16,
			InstitutionFromDatabase = 17,
			ProductGroupType = 18,
			TargetsFromDatabse = 19,
			StateChangeUser = 20,
			CoFieldPdbOrgUnits = 21,
			CyclePlanDetail = 22,
			G2NDetail = 23,
			InstitutionSdpMapping = 24,
			ProductGroupTypeHistorical = 25,
			ProductPrice = 26,
			ProductProfile = 27,
			SecondaryModuleField = 28,
			DATE = 29,
			TOstateDynFld = 30,
			Amount = 31
		}

		public class FieldSortOrderComparer : IComparer<SearchConfigFieldVO>
		{
			/// <summary>
			/// One static instance is shared, since GroupSortOrderComparer holds no state.
			/// </summary>
			private static GroupSortOrderComparer s_groupSortOrderComparer = new GroupSortOrderComparer();

			public int Compare(SearchConfigFieldVO f1, SearchConfigFieldVO f2)
			{
				// The group ordering comes first, so a field's SortOrder only ranks it against
				// fields whose groups compare equal.
				int compare = s_groupSortOrderComparer.Compare(f1.Group, f2.Group);
				if (compare != 0)
				{
					return compare;
				}
				int i1 = f1.SortOrder;
				int i2 = f2.SortOrder;
				// Exactly one side is -1: the field with a set SortOrder sorts first, so unset
				// fields go to the end.
				if ((i1 == -1) ^ (i2 == -1))
				{
					if (i1 != -1)
					{
						return -1;
					}
					return 1;
				}
				return i1.CompareTo(i2);
			}
		}

		/// <summary>
		/// Orders fields by ColumnPositionIndex, with placed columns first; fields with no position
		/// fall back to group and SortOrder order.
		/// </summary>
		public class FieldSortColumnPositionIndexComparer : IComparer<SearchConfigFieldVO>
		{
			public int Compare(SearchConfigFieldVO f1, SearchConfigFieldVO f2)
			{
				int i1 = f1.ColumnPositionIndex;
				int i2 = f2.ColumnPositionIndex;
				if ((i1 == -1) ^ (i2 == -1))
				{
					if (i1 != -1)
					{
						return -1;
					}
					return 1;
				}
				// Both unplaced: a new FieldSortOrderComparer decides. Example: indexes 5 and -1
				// give -1 (5 first), 2 and 5 give -1, and -1 and -1 defer to the group order and
				// then SortOrder.
				if (i1 == -1 && i2 == -1)
				{
					return new FieldSortOrderComparer().Compare(f1, f2);
				}
				return i1.CompareTo(i2);
			}
		}

		private readonly Guid _id = Guid.NewGuid();

		private string _key = "";

		private string _caption = "";

		private string _descr = "";

		/// <summary>
		/// -1 marks an unset sort position, which the comparers place after all set ones.
		/// </summary>
		private int _sortOrder = -1;

		private SearchConfigGroupVO _group;

		private bool _hidden;

		private bool _enabled = true;

		private string _formula = "";

		private bool _hiddenFromGrid;

		/// <summary>
		/// -1 marks a width that was never set.
		/// </summary>
		private int _width = -1;

		private DynFldItemVO _dynFldItem;

		/// <summary>
		/// -1 marks a field with no grid column position.
		/// </summary>
		private int _columnPositionIndex = -1;

		private bool _allowEdit;

		private string _shortName = "";

		/// <summary>
		/// Unknown is the default until a field type is assigned.
		/// </summary>
		private AsociatedFieldType _mainFieldType = AsociatedFieldType.Unknown;

		public Guid Id => _id;

		public string Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}

		public string Caption
		{
			get
			{
				return _caption;
			}
			set
			{
				_caption = value;
			}
		}

		public string Description
		{
			get
			{
				return _descr;
			}
			set
			{
				_descr = value;
			}
		}

		public int SortOrder
		{
			get
			{
				return _sortOrder;
			}
			set
			{
				_sortOrder = value;
			}
		}

		public SearchConfigGroupVO Group
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
			}
		}

		public bool Hidden
		{
			get
			{
				return _hidden;
			}
			set
			{
				_hidden = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}

		public string Formula
		{
			get
			{
				return _formula;
			}
			set
			{
				_formula = value;
			}
		}

		public bool HiddenFromGrid
		{
			get
			{
				return _hiddenFromGrid;
			}
			set
			{
				_hiddenFromGrid = value;
			}
		}

		public int Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		public DynFldItemVO DynFldItem
		{
			get
			{
				return _dynFldItem;
			}
			set
			{
				_dynFldItem = value;
			}
		}

		public int ColumnPositionIndex
		{
			get
			{
				return _columnPositionIndex;
			}
			set
			{
				_columnPositionIndex = value;
			}
		}

		public bool ShowInWinClient { get; set; }

		public bool AllowEdit
		{
			get
			{
				return _allowEdit;
			}
			set
			{
				_allowEdit = value;
			}
		}

		public string ShortName
		{
			get
			{
				return _shortName;
			}
			set
			{
				_shortName = value;
			}
		}

		public AsociatedFieldType MainFieldType
		{
			get
			{
				return _mainFieldType;
			}
			set
			{
				_mainFieldType = value;
			}
		}

		public List<GridColumnFilter> Filter { get; set; }

		public int? GroupByIndex { get; set; }

		public string EditabilityBasedOn { get; set; }

		public bool FixedHeader { get; set; }

		public string PrintName
		{
			get
			{
				// Only the exact empty string falls back to Caption; a null ShortName is returned
				// as null.
				if (!(ShortName == ""))
				{
					return ShortName;
				}
				return Caption;
			}
		}

		public string RequiredRole { get; set; }

		public string RequiredRoleName { get; set; }

		public SearchConfigFieldVO(SearchConfigVO pParentConfig)
		{
			// Registers the new field in the config right away, so building a field changes the
			// config's Fields list.
			pParentConfig.Fields.Add(this);
		}

		/// <summary>
		/// this(cfg) runs first, so the field joins the config's Fields before the group's Fields,
		/// and only then is Group set.
		/// </summary>
		public SearchConfigFieldVO(SearchConfigVO cfg, SearchConfigGroupVO grp)
			: this(cfg)
		{
			grp.Fields.Add(this);
			Group = grp;
		}

		public SearchConfigFieldVO()
		{
		}

		public virtual object Clone()
		{
			SearchConfigFieldVO searchConfigFieldVO = new SearchConfigFieldVO();
			Clone(searchConfigFieldVO);
			return searchConfigFieldVO;
		}

		/// <summary>
		/// Subclasses call this to copy the shared data into their own instance. Group is the same
		/// object, not a copy. DynFldItem is copied into a new DynFldItemVO. Filter becomes a new
		/// list that holds the same GridColumnFilter objects, so a change to a filter inside it
		/// shows in both fields.
		/// </summary>
		protected void Clone(SearchConfigFieldVO fld)
		{
			fld.Key = Key;
			fld.Caption = Caption;
			fld.Description = Description;
			fld.SortOrder = SortOrder;
			fld.Group = Group;
			fld.Hidden = Hidden;
			fld.Width = Width;
			if (DynFldItem == null)
			{
				fld.DynFldItem = null;
			}
			else
			{
				fld.DynFldItem = new DynFldItemVO();
				DynFldItem.Clone(fld.DynFldItem);
			}
			fld.ColumnPositionIndex = ColumnPositionIndex;
			fld.AllowEdit = AllowEdit;
			fld.ShortName = ShortName;
			fld.MainFieldType = MainFieldType;
			fld.Enabled = Enabled;
			fld.Formula = Formula;
			fld.HiddenFromGrid = HiddenFromGrid;
			fld.ShowInWinClient = ShowInWinClient;
			fld.Filter = (Filter == null) ? null : new List<GridColumnFilter>(Filter);
			fld.GroupByIndex = GroupByIndex;
			fld.EditabilityBasedOn = EditabilityBasedOn;
			fld.FixedHeader = FixedHeader;
			fld.RequiredRole = RequiredRole;
			fld.RequiredRoleName = RequiredRoleName;
		}
	}
}
