using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Contract type: key, display name and sort order.
	/// </summary>
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("CO Type")]
	public class COTypeVO : BEVO
	{
		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public string Key { get; set; }

		[Synchronization]
		public int Sorder { get; set; }

		/// <summary>
		/// The user groups the type is assigned to, with validity and edit ranges.
		/// </summary>
		public List<COTypeAssignmentVO> Assignments
		{
			get { return assignments ??= new List<COTypeAssignmentVO>(); }
			set { assignments = value; }
		}

		private List<COTypeAssignmentVO> assignments;

		public COTypeDetailVO Detail { get; set; }

		/// <summary>
		/// Set when the type has pending request changes.
		/// </summary>
		public bool IsRequestObject { get; set; }

		/// <summary>
		/// Names of the assigned user groups, comma separated, for display.
		/// </summary>
		public string UserGroupsDescription { get; set; }

		public COTypeVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COTypeVO(Guid pId)
		{
			base.Id = pId;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			COTypeVO cOTypeVO = new COTypeVO();
			if (pCloneId)
			{
				cOTypeVO.Id = base.Id;
			}
			cOTypeVO.Name = Name;
			cOTypeVO.Key = Key;
			cOTypeVO.Sorder = Sorder;
			cOTypeVO.Assignments = new List<COTypeAssignmentVO>(Assignments);
			cOTypeVO.Detail = Detail;
			cOTypeVO.IsRequestObject = IsRequestObject;
			cOTypeVO.UserGroupsDescription = UserGroupsDescription;
			cOTypeVO.Exists = Exists;
			return cOTypeVO;
		}
	}
}
