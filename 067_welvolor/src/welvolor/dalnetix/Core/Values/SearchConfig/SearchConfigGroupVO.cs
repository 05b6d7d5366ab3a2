/*
 * Describes a named group of search-config fields with a key, caption, description and sort
 * position; a group counts as dynamic when it has a DynFldGroup. The config constructor adds the
 * group to the config's Groups. Clone builds a detached copy whose fields are cloned and pointed
 * back at the new group.
 */
using TelsaVio.Core.Values;
using System;
using System.Collections.Generic;
using System.Linq;

namespace welvolor.dalnetix.Core.Values.SearchConfig
{
	public class SearchConfigGroupVO : ISearchConfigItemVO, ICloneable
	{
		private readonly Guid _id = Guid.NewGuid();

		private string _key = "";

		private string _caption = "";

		private string _descr = "";

		/// <summary>
		/// -1 means unset; GroupSortOrderComparer places such groups after those with a set order.
		/// </summary>
		private int _sortOrder = -1;

		private List<SearchConfigFieldVO> _fields = new List<SearchConfigFieldVO>();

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

		public List<SearchConfigFieldVO> Fields
		{
			get
			{
				return _fields;
			}
			set
			{
				_fields = value;
			}
		}

		public bool HasFields => _fields.Count > 0;

		public DynFldGroupVO DynFldGroup { get; set; }

		public bool IsDynFldGroup => DynFldGroup != null;

		public SearchConfigGroupVO(SearchConfigVO pParentConfig)
		{
			pParentConfig.Groups.Add(this);
		}

		public SearchConfigGroupVO()
		{
		}

		public object Clone()
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO();
			grp.Caption = Caption;
			grp.Description = Description;
			// DynFldGroup is shared with the original, so the copy keeps the same dynamic or plain
			// status.
			grp.DynFldGroup = DynFldGroup;
			grp.SortOrder = SortOrder;
			grp.Key = Key;
			// The let clause sets each cloned field's Group to the new group as a side effect,
			// because the field's Clone left Group pointing at the original.
			grp.Fields = (from f in Fields
				let fld = (SearchConfigFieldVO)f.Clone()
				let assignedGroup = fld.Group = grp
				select fld)
				.ToList();

			return grp;
		}
	}
}
