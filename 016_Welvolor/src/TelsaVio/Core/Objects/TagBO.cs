/*
 * Lists tags, address tags and user tags by passing each call straight to the TagDO singleton. The
 * constructors only create the TagVO held in _vo, for an institution id when one is given.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Objects;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace TelsaVio.Core.Objects;

public class TagBO : BaseBO<TagVO, TagDO>
{
	#region Fields
	private TagVO _vo;
	#endregion Fields

	#region Constructors
	/// <summary>
	/// Constructor.
	/// </summary>
	public TagBO()
	{
		_vo = new TagVO();
	}

	/// <summary>
	/// Constructor.
	/// </summary>
	/// <param name="pInstitutionId"></param>
	public TagBO(Guid pInstitutionId)
	{
		_vo = new TagVO(pInstitutionId);
	}
	#endregion Constructors

	#region Business Methods

	/// <summary>
	/// List available tags.
	/// </summary>
	/// <returns></returns>
	public static List<TagVO> ListTags()
	{
		// Returns the DO's list as is, with no filtering or sorting here.
		return TagDO.Instance.ListTags();
	}
	public static List<AddressTagVO> ListAddressTags()
	{
		return TagDO.Instance.ListAddressTags();
	}

	public static List<UserTagVO> ListUserTags()
	{
		return TagDO.Instance.ListUserTags();
	}

	#endregion Business Methods
}
