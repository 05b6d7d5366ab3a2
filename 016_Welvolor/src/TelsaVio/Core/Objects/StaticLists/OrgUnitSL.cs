/*
 * Caches organisational units loaded through OrgUnitBO in a single eagerly created instance, split
 * by unit type, plus a lazily built tree. reload fetches the full list once and derives the
 * organization, line and area lists from it by filtering on Type. While BaseVO.DisableStaticLists
 * is set, each property skips the cache and queries OrgUnitBO directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
	public class OrgUnitSL
	{
		private ArrayList _organizations;
		private ArrayList _lines;
		private ArrayList _areas;
		private ArrayList _all;
		private List<OrgUnitTreeVO> _tree;

		public static readonly OrgUnitSL Instance = new OrgUnitSL();

		private OrgUnitSL()
		{
			reload();
		}

		public ArrayList Organizations
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return OrgUnitBO.getList(OrgUnitVO.OrgUnitType.Organization);
				return _organizations;
			}
		}

		public ArrayList Lines
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return OrgUnitBO.getList(OrgUnitVO.OrgUnitType.Line);
				return _lines;
			}
		}

		public ArrayList Areas
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return OrgUnitBO.getList(OrgUnitVO.OrgUnitType.Area);
				return _areas;
			}
		}

		public ArrayList All
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return OrgUnitBO.getList(OrgUnitVO.OrgUnitType.All);
				return _all;
			}
		}

		public List<OrgUnitTreeVO> Tree
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return OrgUnitBO.getOrgUnitTreeList(true, true);
				// The tree is built on first read, and reload sets it back to null so the next
				// read rebuilds it.
				if (_tree == null)
					_tree = OrgUnitBO.getOrgUnitTreeList(true, true);
				return _tree;
			}
			private set
			{
				_tree = value;
			}
		}

		public OrgUnitVO getUnitById(Guid pId)
		{
			// Goes through All, so it follows the switch, and returns null when no unit has the
			// id.
			return All.Cast<OrgUnitVO>().Where(vo => vo.Id == pId).FirstOrDefault();
		}

		public void reload()
		{
			_all = OrgUnitBO.getList(OrgUnitVO.OrgUnitType.All);
			_organizations = new ArrayList(_all.Cast<OrgUnitVO>().Where(vo => vo.Type == OrgUnitVO.OrgUnitType.Organization).ToArray());
			_lines = new ArrayList(_all.Cast<OrgUnitVO>().Where(vo => vo.Type == OrgUnitVO.OrgUnitType.Line).ToArray());
			_areas = new ArrayList(_all.Cast<OrgUnitVO>().Where(vo => vo.Type == OrgUnitVO.OrgUnitType.Area).ToArray());
			Tree = null;

		}
	}
}
