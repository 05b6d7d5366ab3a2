/*
 * Gives static and protected access to TypeVO records through the TypeDO singleton. It covers
 * lists by group, group key or all records, lookups by id and key, and group metadata. It also has
 * helpers to sort, filter by subclass, build localisation keys and join type names into one
 * string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects;

public abstract class TypeBO
{
	/// <summary>
	/// By default only active records are returned.
	/// </summary>
	public static List<TypeVO> List(TypeVO.TypeGroup pTypeGroup, bool applyOnlyActiveRecords = true)
	{
		return TypeDO.Instance.getList(pTypeGroup, applyOnlyActiveRecords);
    }
    /// <summary>
    /// Copies the active records into a new ArrayList.
    /// </summary>
    protected ArrayList getList(TypeVO.TypeGroup pTypeGroup)
	{
		return new ArrayList(TypeDO.Instance.getList(pTypeGroup, true));
	}

    public static List<TypeVO> List(string groupKey)
    {
		List<TypeVO> res = [];
		var types = TypeDO.Instance.List(groupKey);
		foreach (var typ in types)
		    res.Add(typ);
	    return res;
    }

    public static List<TypeVO> List()
    {
		return TypeDO.Instance.List();
    }

    protected TypeVO find(Guid pId0023, TypeVO.TypeGroup pTypeGroup)
	{
		return TypeDO.Instance.find(pId0023, pTypeGroup);
	}

	/// <summary>
	/// A linear, case-sensitive search on TypeKey that returns the first match, or null.
	/// </summary>
	public static TypeVO getItemByKey(ArrayList pList, string pKey)
	{
		foreach (TypeVO vo in pList)
		{
			if (vo.TypeKey.Equals(pKey))
				return vo;
		}

		return null;
	}

	public bool find(TypeVO vo, TypeVO.TypeGroup pTypeGroup)
	{
		return TypeDO.Instance.find(vo);
	}

	/// <summary>
	/// Sorts the list given in place and returns that same instance.
	/// </summary>
	public static ArrayList getListSortedByName(ArrayList pList)
	{
		if (pList == null)
			return null;
		pList.Sort(new TypeVO.TypeNameComparer());
		return pList;
	}

	public static List<Tc> Filter<Tc>(List<TypeVO> types) where Tc : TypeVO
	{
		// Keeps elements that are Tc or derive from it. Null entries fail the type test and are
		// dropped.
		return types.FindAll(t => t is Tc).ConvertAll(t => (Tc)t);
    }

	public static string mapTypeGroupEnum(TypeVO.TypeGroup pGroupEnum)
	{
		return TypeDO.mapTypeGroupEnum(pGroupEnum);
	}

	public static TypeVO.TypeGroup mapTypeGroup(string pGroup)
	{
		return TypeDO.mapTypeGroup(pGroup);
	}

	public static string createLocalisationKey(TypeVO pType)
	{
		if (pType == null)
			return null;
		// Gives "<group string>_<TypeKey>", using the string from TypeDO.mapTypeGroupEnum.
		return string.Format("{0}_{1}", mapTypeGroupEnum(pType.Group), pType.TypeKey);
	}

	public static List<TypeGroupVO> ListGroups()
	{
        return TypeDO.Instance.ListGroups();
    }
	public static TypeGroupVO FindGroup(TypeVO.TypeGroup pGroup)
	{
		// Returns null when no group's Key equals the mapped group string.
		return TypeDO.Instance.ListGroups().Find(vo => TypeDO.mapTypeGroupEnum(pGroup) == vo.Key);
    }
	/// <summary>
	/// Map type list into a semi-colon separated string, containing the translated type names;
	/// Multuple empty entries are ignored i.e. they produce only one entry delimiter.
	/// </summary>
	/// <param name="pList"></param>
	/// <returns></returns>
	public static string mapListToString(ArrayList pList)
	{
		string ret = string.Empty;
		if (pList == null || pList.Count == 0)
			return ret;
		foreach (TypeVO vo in pList)
		{
			// Entries are skipped based on TypeKey, but the name that is appended is TypeName. So
			// names "X", "Y" and "Z" with keys "A", "" and "B" give "X; Z".
			if (vo == null || string.IsNullOrEmpty(vo.TypeKey))
				continue;
			ret += (ret.Equals(string.Empty) ? string.Empty : "; ") + vo.TypeName;
		}
		return ret;
	}
}
