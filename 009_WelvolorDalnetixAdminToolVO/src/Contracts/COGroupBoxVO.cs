/*
 * Holds a group box: key and name strings, a child list of field links, a child list of
 * placements, and a Changed flag that is not marked for synchronization. Both lists are created on
 * first read, and the Fields getter also sorts its list in place by Sorder on every read. Clone
 * copies the box with every field link and placement, and re-points each child's GroupBoxId at the
 * copy.
 */
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("Contract Group Box")]
	public class COGroupBoxVO : BEVO
	{
		private List<COGroupBoxAssignmentVO> assignments;

		private List<COGroupBoxFieldVO> fields;

		private bool changed;

		[Synchronization]
		public string Key { get; set; }

		[Synchronization]
		public string Name { get; set; }

		[ChildSynchronization]
		public List<COGroupBoxFieldVO> Fields
		{
			get
			{
				if (fields == null)
				{
					fields = new List<COGroupBoxFieldVO>();
				}
				// The sort reorders the stored list itself, so a caller holding that list sees the
				// new order; List.Sort is unstable, so links with equal Sorder may change places.
				fields.Sort(delegate(COGroupBoxFieldVO vo1, COGroupBoxFieldVO vo2)
				{
					return vo1.Sorder.CompareTo(vo2.Sorder);
				});
				return fields;
			}
			set
			{
				fields = value;
			}
		}

		[ChildSynchronization]
		public List<COGroupBoxAssignmentVO> Assignments
		{
			get
			{
				if (assignments == null)
				{
					assignments = new List<COGroupBoxAssignmentVO>();
				}
				return assignments;
			}
			set
			{
				assignments = value;
			}
		}

		public bool Changed
		{
			get
			{
				return changed;
			}
			set
			{
				changed = value;
			}
		}

		public COGroupBoxVO()
		{
			base.Id = Guid.NewGuid();
		}

		public COGroupBoxVO(Guid pId)
		{
			base.Id = pId;
		}

		public override Common.AtVO Clone(bool pCloneId)
		{
			COGroupBoxVO cOGroupBoxVO = new COGroupBoxVO();
			if (pCloneId)
			{
				cOGroupBoxVO.Id = base.Id;
			}
			cOGroupBoxVO.Key = Key;
			cOGroupBoxVO.Name = Name;
			// Changed is not copied, so a clone starts with it false.
			cOGroupBoxVO.Exists = Exists;
			foreach (COGroupBoxFieldVO field in Fields)
			{
				COGroupBoxFieldVO cOGroupBoxFieldVO = field.Clone(pCloneId) as COGroupBoxFieldVO;
				cOGroupBoxFieldVO.GroupBoxId = cOGroupBoxVO.Id;
				cOGroupBoxVO.Fields.Add(cOGroupBoxFieldVO);
			}
			foreach (COGroupBoxAssignmentVO assignment in Assignments)
			{
				COGroupBoxAssignmentVO cOGroupBoxAssignmentVO = assignment.Clone(pCloneId) as COGroupBoxAssignmentVO;
				cOGroupBoxAssignmentVO.GroupBoxId = cOGroupBoxVO.Id;
				cOGroupBoxVO.Assignments.Add(cOGroupBoxAssignmentVO);
			}
			return cOGroupBoxVO;
		}
	}
}
