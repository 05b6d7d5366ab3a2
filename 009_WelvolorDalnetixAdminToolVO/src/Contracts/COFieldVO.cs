/*
 * Describes one configurable field: display and key strings, a type string, a default value,
 * mandatory and history options, optional Guid links, an optional UPItemVO and a child list of
 * COFieldListValueVO entries. The ValueList getter never returns null, because it creates an empty
 * list whenever the backing field is null, even after null is assigned through the setter. Clone
 * makes a deep copy: the UPItem and every list value are cloned, and each cloned value is
 * re-linked to the copy through FieldID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.UserProfiles;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	[DebuggerDisplay("{PlaceHolder}")]
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("DisplayName")]
	[EntityLocalizableKey("Contract Field")]
	public class COFieldVO : BEVO
	{
		private List<COFieldListValueVO> valueList;

		[Synchronization]
		public string DisplayName { get; set; }

		[Synchronization]
		public string PlaceHolder { get; set; }

		[Synchronization]
		public string Key { get; set; }

		
		[Synchronization]
		public string Type { get; set; }

		[Synchronization]
		public bool LoadFromPrevious { get; set; }

		[Synchronization]
		public int Sorder { get; set; }


		[Synchronization]
		public string DefaultValue { get; set; }

		[Synchronization]
		public bool Mandatory { get; set; }

		[Synchronization]
		public Guid? ValidationTypeId { get; set; }

		[Synchronization]
		public Guid? WriteThroughTypeId { get; set; }

		[Synchronization]
		public bool LogHistory { get; set; }

		[Synchronization]
		public int? HistoryInMonths { get; set; }

		[Synchronization]
		public int? HistoryItemCount { get; set; }

		[ChildSynchronization]
		public List<COFieldListValueVO> ValueList
		{
			get
			{
				if (valueList == null)
				{
					valueList = new List<COFieldListValueVO>();
				}
				return valueList;
			}
			set
			{
				valueList = value;
			}
		}

		[Synchronization]
		public UPItemVO UPItem { get; set; }

		/// <summary>
		/// PlaceHolder and Key start as empty strings, while DisplayName, Type and DefaultValue
		/// start as null.
		/// </summary>
		public COFieldVO()
		{
			base.Id = Guid.NewGuid();
			PlaceHolder = string.Empty;
			Key = string.Empty;
		}

		public COFieldVO(Guid pId)
		{
			base.Id = pId;
			PlaceHolder = string.Empty;
			Key = string.Empty;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			COFieldVO cOFieldVO = new COFieldVO();
			if (pCloneId)
			{
				cOFieldVO.Id = base.Id;
			}
			cOFieldVO.DisplayName = DisplayName;
			cOFieldVO.PlaceHolder = PlaceHolder;
			cOFieldVO.Key = Key;
			cOFieldVO.Type = Type;
			cOFieldVO.LoadFromPrevious = LoadFromPrevious;
			cOFieldVO.Sorder = Sorder;
			cOFieldVO.DefaultValue = DefaultValue;
			cOFieldVO.Mandatory = Mandatory;
			cOFieldVO.ValidationTypeId = ValidationTypeId;
			cOFieldVO.WriteThroughTypeId = WriteThroughTypeId;
			cOFieldVO.LogHistory = LogHistory;
			cOFieldVO.HistoryInMonths = HistoryInMonths;
			cOFieldVO.HistoryItemCount = HistoryItemCount;
			cOFieldVO.Exists = Exists;
			if (UPItem != null)
			{
				// UPItem is cloned with its Id kept whatever pCloneId says, so the copy's UPItem
				// has the same Id as the source's.
				cOFieldVO.UPItem = UPItem.Clone(pCloneId: true) as UPItemVO;
			}
			foreach (COFieldListValueVO value in ValueList)
			{
				COFieldListValueVO cOFieldListValueVO = value.Clone(pCloneId) as COFieldListValueVO;
				// Each value's FieldID is pointed at the copy's Id; with pCloneId false that is
				// the copy's new Guid, so the copied values do not refer back to the source field.
				cOFieldListValueVO.FieldID = cOFieldVO.Id;
				cOFieldVO.ValueList.Add(cOFieldListValueVO);
			}
			return cOFieldVO;
		}
	}
}
