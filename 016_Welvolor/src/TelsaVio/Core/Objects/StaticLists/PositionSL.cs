/*
 * Holds positions from PositionBO, sorted by DisplayName, in a singleton created on first access
 * of Instance. Lookups by id, key or another position's id scan List and return the first match or
 * null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
	public class PositionSL
	{
		private List<PositionVO> _list;
		private static PositionSL _instance;

		private PositionSL()
		{
			reload();
		}

		public static PositionSL Instance
		{
			get
			{
				if (_instance == null)
					_instance = new PositionSL();

				return _instance;
			}
		}

		public List<PositionVO> List
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return new PositionBO().List();
				return _list;
			}
		}

		public PositionVO getItemById(Guid pId)
		{
			return List.FirstOrDefault(vo => vo.Id.Equals(pId));
		}

		public PositionVO getItemByKey(string key)
		{
			return List.FirstOrDefault(vo=>vo.Key.Equals(key));
		}

		public PositionVO getItemByObjRef(PositionVO pObj)
		{
			if (pObj == null)
				return null;
			return getItemById(pObj.Id);
		}

		public void reload()
		{
			// With the switch on nothing is cached, since List then queries PositionBO on each
			// read.
			if (BaseVO.DisableStaticLists)
				return;
			PositionBO bo = new PositionBO();

			_list = bo.List();

			_list.Sort(delegate(PositionVO a, PositionVO b) { return a.DisplayName.CompareTo(b.DisplayName); });
		}
	}
}
