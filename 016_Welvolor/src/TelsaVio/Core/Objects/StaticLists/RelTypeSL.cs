/*
 * Caches relationship types from RelTypeBO and finds one by id, key or enum value through a linear
 * scan that returns the first match or null. reload queries RelTypeBO even while
 * BaseVO.DisableStaticLists is set, although List then ignores the cache.
 */
using System;
using System.Collections;
using TelsaVio.Core.Values;

namespace TelsaVio.Core.Objects.StaticLists
{
	public class RelTypeSL
	{
		private ArrayList _list;
		public static readonly RelTypeSL Instance = new RelTypeSL();

		private RelTypeSL()
		{
			reload();
		}

		public ArrayList List
		{
			get
			{
				if (BaseVO.DisableStaticLists)
					return RelTypeBO.getList();
				return _list;
			}
		}

		public RelTypeVO getItemById(Guid pId)
		{
			foreach (RelTypeVO vo in List)
			{
				if (vo.Id.Equals(pId))
					return vo;
			}
			return null;
		}

		public RelTypeVO getItemByKey(string pKey)
		{
			foreach (RelTypeVO vo in List)
			{
				// Key comparison uses String.Equals, so it is ordinal and case-sensitive.
				if (vo.Key.Equals(pKey))
					return vo;
			}
			return null;
		}

		public RelTypeVO getItemByEnum(RelTypeVO.RelTypeEnum pEnum)
		{
			foreach (RelTypeVO vo in List)
			{
				if (vo.Enum.Equals(pEnum))
					return vo;
			}
			return null;
		}
		public void reload()
		{
			_list = RelTypeBO.getList();
		}
	}
}
