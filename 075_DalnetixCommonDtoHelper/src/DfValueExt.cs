/*
 * Maps DF rights, groups, items and values to transfer objects. An item transfer object is built
 * in steps: CreateDto from the item, then optionally PopulateGroup, then PopulateDto from a stored
 * value, which replaces Id with the value's Id. Group and item names pass through
 * TranslationHelper.TranslateIfEnabled keyed by Key, except in CreateRawDto.
 */
using System;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core.Localization;

namespace Dalnetix.Common.Dto.Helper
{
	public static class DfValueExt
	{

		/// <summary>
		/// Only rights whose RelatedType equals the type number of a newly constructed OrgUnit
		/// produce a result; all others return null. Right is a bit set: 6 gives read and write, 2
		/// gives read only, and 4 gives write only.
		/// </summary>
		public static DFRightDto CreateDto(this Dalnetix.Common.Domain.DfRight obj)
		{
			DFRightDto out_obj = null;

			if (obj.RelatedType == new Dalnetix.Common.Domain.OrgUnit().BeTypeNumber)
			{
				out_obj = new DFRightDto
				{
					// ObjectWithIdDto
					Id = obj.Id,
					// DFRightDto
					OrgUnitId = obj.RelatedObject,
					GroupId = obj.DfObject,
					CanRead = (obj.Right & 2) > 0,
					CanWrite = (obj.Right & 4) > 0,
				};
			};

			return out_obj;
		}

		public static DFGroupTypeDto CreateDto(this Dalnetix.Common.Domain.DfGroupLink obj)
		{
			return new DFGroupTypeDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// OrderedKeyNameDto
				Key = obj.LinkBeKey,
				Name = obj.LinkBeKey,
				// DFGroupTypeDto
				GroupId = obj.DfGroup.Id,
			};
		}

		/// <summary>
		/// Flags are true only when the stored value is exactly 1, and a null ShowOnCard counts as
		/// -1, so it is false. Attributes XML is parsed only when readattr is set, and it then
		/// needs a data root.
		/// </summary>
		public static DFItemValueDto CreateDto(this Dalnetix.Common.Domain.DfItem obj, bool readattr = false)
		{
			var out_obj = new DFItemValueDto
			{
				// DFValueDto
				ItemId = obj.Id,
				// OrderedKeyNameDto
				Sorder = obj.Sorder,
				// DFValueDto
				DataType = obj.DataType,
				// DFItemValueDto
				IsReadOnly = obj.ReadOnly == 1,
				IsSearchable = obj.Searchable == 1,
				IsShownOnCard = (obj.ShowOnCard ?? -1) == 1,
				Key = obj.Key,
				Name = TranslationHelper.TranslateIfEnabled(obj.Key, obj.Name), 
				LogHistory = obj.LogHistory ?? false,
				PeriodId = obj.Period?.Id,
			};

			if (readattr)
				out_obj.Attributes = AttributeExt.Parse(obj.Attributes);

			return out_obj;
		}

		/// <summary>
		/// Sets Group on the given instance and returns that same instance, so the call can be
		/// chained after CreateDto.
		/// </summary>
		public static DFItemValueDto PopulateGroup(this DFItemValueDto dto, Dalnetix.Common.Domain.DfItem obj)
		{
			dto.Group = obj.DfGroup.CreateDto();
			return dto;
		}

		/// <summary>
		/// Parent carries only its Id, so the group tree is not walked.
		/// </summary>
		public static DFGroupDto CreateDto(this Dalnetix.Common.Domain.DfGroup obj)
		{
			return new DFGroupDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// DFGroupDto
				Attributes = obj.Attributes,
				// OrderedKeyNameDto
				Key = obj.Key,
				Name = TranslationHelper.TranslateIfEnabled(obj.Key, obj.Name), 
				Sorder = obj.Sorder,
				Parent = obj.ParentGroup == null ? null : new DFGroupDto { Id = obj.ParentGroup.Id },
			};
		}

		public static DFGroupDto CreateRawDto(this Dalnetix.Common.Domain.DfGroup obj)
		{
			return new DFGroupDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// DFGroupDto
				Attributes = obj.Attributes,
				// OrderedKeyNameDto
				Key = obj.Key,
				Name = obj.Name,
				Sorder = obj.Sorder,
				Parent = obj.ParentGroup == null ? null : new DFGroupDto { Id = obj.ParentGroup.Id },
			};
		}

		public static void PopulateDto(this Dalnetix.Common.Domain.DfValue obj, DFItemValueDto dto)
		{
			dto.Value = obj.Value;
			dto.Id = obj.Id;
			dto.Author = obj.User == null ? null : obj.User.Id;
			dto.RelatedObject = obj.Owner;
		}

		public static DFValueDto CreateDto(this Dalnetix.Common.Domain.DfValue obj)
		{
			return new DFValueDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// DFValueDto
				Value = obj.Value,
				ItemId = obj.DfItem.Id,
				Author = obj.User == null ? null : obj.User.Id,
				RelatedObject = obj.Owner
			};
		}

		/// <summary>
		/// History rows hold the author value directly, while DfValue holds a User object.
		/// </summary>
		public static DFValueDto CreateDto(this Dalnetix.Common.Domain.DfValueHistory obj)
		{
			return new DFValueDto
			{
				// ObjectWithIdDto
				Id = obj.Id,
				// DFValueDto
				Value = obj.Value,
				ItemId = obj.DfItem.Id,
				Author = obj.User,
				RelatedObject = obj.Owner
			};
		}

		/// <summary>
		/// Copies only Value, Id, ItemId and PeriodId; every other property of the target keeps its
		/// value.
		/// </summary>
		public static void PopulateDto(this DFItemValueDto obj, DFItemValueWithPeriodTypeDto dto)
		{
			dto.Value = obj.Value;
			dto.Id = obj.Id;
			dto.ItemId = obj.ItemId;
			dto.PeriodId = obj.PeriodId;
		}
	}
}
