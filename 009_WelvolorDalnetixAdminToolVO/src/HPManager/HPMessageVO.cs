/*
 * Describes a message with title, content, author, publishing flag, priority, delay and an
 * optional validity range, plus five lists of relation targets and a list of buttons. The list
 * getters create their lists lazily, so a read returns an empty list rather than null even after
 * null was assigned. Clone copies the message and clones each relation and button, repointing them
 * at the new message's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Title")]
    [EntityLocalizableKey("Homepage Message")]
	public class HPMessageVO : BEVO
	{
		/// <summary>
		/// These backing fields for the child lists stay null until their property is first read.
		/// </summary>
		private List<HPMessageRelationVO> orgUnits;

		private List<HPMessageRelationVO> userTypes;

		private List<HPMessageRelationVO> users;

		private List<HPMessageRelationVO> institutions;

		private List<HPMessageRelationVO> persons;

		private List<MsgButtonVO> buttons;

		/// <summary>
		/// Both constructors start Submitter as an empty string rather than null.
		/// </summary>
		public HPMessageVO()
		{
			base.Id = Guid.NewGuid();
			Submitter = string.Empty;
		}

		public HPMessageVO(Guid pId)
		{
			base.Id = pId;
			Submitter = string.Empty;
		}

		[Synchronization]
		public string Title { get; set; }

		[Synchronization]
		public string Description { get; set; }

		[Synchronization]
		public string Content { get; set; }

		[Synchronization]
		public string Author { get; set; }

		[Synchronization]
		public string Submitter { get; set; }

		[Synchronization]
		public bool Published { get; set; }

		[Synchronization]
		public Guid? LocationId { get; set; }

		[Synchronization]
		public Guid? ApplicationId { get; set; }

		/// <summary>
		/// Both dates are auto-properties with their own storage rather than forwarders to the
		/// inherited ValidFrom and ValidTo; IsValid and Clone use these.
		/// </summary>
		[Synchronization]
		public DateTime? DateValidFrom { get; set; }

		[Synchronization]
		public DateTime? DateValidTo { get; set; }

		[Synchronization]
		public int Priority { get; set; }

		[Synchronization]
		public int Delay { get; set; }

		/// <summary>
		/// Assigning null is accepted, and the next read replaces it with a fresh empty list; the
		/// other five list properties behave the same way.
		/// </summary>
		[ChildSynchronization]
		public List<HPMessageRelationVO> Users
		{
			get
			{
				if (users == null)
				{
					users = new List<HPMessageRelationVO>();
				}
				return users;
			}
			set
			{
				users = value;
			}
		}

		[ChildSynchronization]
		public List<HPMessageRelationVO> OrgUnits
		{
			get
			{
				if (orgUnits == null)
				{
					orgUnits = new List<HPMessageRelationVO>();
				}
				return orgUnits;
			}
			set
			{
				orgUnits = value;
			}
		}

		[ChildSynchronization]
		public List<HPMessageRelationVO> UserTypes
		{
			get
			{
				if (userTypes == null)
				{
					userTypes = new List<HPMessageRelationVO>();
				}
				return userTypes;
			}
			set
			{
				userTypes = value;
			}
		}

		[ChildSynchronization]
		public List<HPMessageRelationVO> Institutions
		{
			get
			{
				if (institutions == null)
				{
					institutions = new List<HPMessageRelationVO>();
				}
				return institutions;
			}
			set
			{
				institutions = value;
			}
		}

		[ChildSynchronization]
		public List<HPMessageRelationVO> Persons
		{
			get
			{
				if (persons == null)
				{
					persons = new List<HPMessageRelationVO>();
				}
				return persons;
			}
			set
			{
				persons = value;
			}
		}

		[ChildSynchronization]
		public List<MsgButtonVO> Buttons
		{
			get
			{
				if (buttons == null)
				{
					buttons = new List<MsgButtonVO>();
				}
				return buttons;
			}
			set
			{
				buttons = value;
			}
		}

		/// <summary>
		/// Names the receiver kinds present, in the fixed order Users, Org units, Institutions,
		/// User types, joined with ", ". For example, users plus institutions gives "Users,
		/// Institutions", and none of these gives an empty string. Persons and Buttons do not
		/// contribute, and reading this property creates any of the four lists that are still null.
		/// </summary>
		public string Receivers
		{
			get
			{
				List<string> list = new List<string>();
				if (Users.Count != 0)
				{
					list.Add("Users");
				}
				if (OrgUnits.Count != 0)
				{
					list.Add("Org units");
				}
				if (Institutions.Count != 0)
				{
					list.Add("Institutions");
				}
				if (UserTypes.Count != 0)
				{
					list.Add("User types");
				}
				return string.Join(", ", list);
			}
		}

		/// <summary>
		/// Checks this message's own date range against the given range, using the inherited
		/// AreDateRangesIntersecting, which also decides how open ends are treated.
		/// </summary>
		public bool IsValid(DateTime pFrom, DateTime pTo)
		{
			return AreDateRangesIntersecting(DateValidFrom, DateValidTo, pFrom, pTo);
		}

		public override AtVO Clone(bool pCloneId)
		{
			// The new message already has a fresh Id and an empty Submitter from its constructor.
			// Id is overwritten only with pCloneId, and the final Id is the one the child loops
			// attach to, so it must be set before them.
			HPMessageVO hPMessageVO = new HPMessageVO();
			if (pCloneId)
			{
				hPMessageVO.Id = Id;
			}
			hPMessageVO.Title = Title;
			hPMessageVO.Description = Description;
			hPMessageVO.Content = Content;
			hPMessageVO.Author = Author;
			hPMessageVO.Submitter = Submitter;
			hPMessageVO.Published = Published;
			hPMessageVO.LocationId = LocationId;
			hPMessageVO.ApplicationId = ApplicationId;
			hPMessageVO.DateValidFrom = DateValidFrom;
			hPMessageVO.DateValidTo = DateValidTo;
			hPMessageVO.Priority = Priority;
			hPMessageVO.Delay = Delay;
			foreach (HPMessageRelationVO user in Users)
			{
				hPMessageVO.Users.Add(user.Clone(pCloneId, hPMessageVO.Id));
			}
			foreach (HPMessageRelationVO orgUnit in OrgUnits)
			{
				hPMessageVO.OrgUnits.Add(orgUnit.Clone(pCloneId, hPMessageVO.Id));
			}
			foreach (HPMessageRelationVO userType in UserTypes)
			{
				hPMessageVO.UserTypes.Add(userType.Clone(pCloneId, hPMessageVO.Id));
			}
			foreach (HPMessageRelationVO institution in Institutions)
			{
				hPMessageVO.Institutions.Add(institution.Clone(pCloneId, hPMessageVO.Id));
			}
			foreach (HPMessageRelationVO person in Persons)
			{
				hPMessageVO.Persons.Add(person.Clone(pCloneId, hPMessageVO.Id));
			}
			foreach (MsgButtonVO button in Buttons)
			{
				// Buttons go through the general Clone and are then repointed by setting
				// MessageId, because MsgButtonVO has no overload that takes the message id.
				MsgButtonVO msgButtonVO = (MsgButtonVO)button.Clone(pCloneId);
				msgButtonVO.MessageId = hPMessageVO.Id;
				hPMessageVO.Buttons.Add(msgButtonVO);
			}
			return hPMessageVO;
		}
	}
}
