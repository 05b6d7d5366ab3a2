/*
 * Ties a message to one target object. The message id, object id and BETypeId are marked for
 * synchronization, and descriptive fields are carried alongside: user, org unit, person type,
 * institution address, three profile name and value pairs, and person address. The two-argument
 * Clone lets a parent message copy its relations while pointing them at a different message id.
 */
using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.HPManager
{
	[Serializable]
	[SynchronizationId("Id")]
	public class HPMessageRelationVO : BEVO
	{
		public HPMessageRelationVO()
		{
			this.Id = Guid.NewGuid();
		}

		public HPMessageRelationVO(Guid pId)
		{
			this.Id = pId;
		}

		/// <summary>
		/// Identifies the message this entry belongs to; HPMessageVO.Clone overwrites it with the
		/// new message's id when it copies relations.
		/// </summary>
		[Synchronization]
		public Guid MessageId { get; set; }

		/// <summary>
		/// The ids and strings declared below this property carry no Synchronization attribute; of
		/// this class's own properties only MessageId, ObjectId and BETypeId are marked.
		/// </summary>
		[Synchronization]
		public Guid ObjectId { get; set; }

		public Guid UserId { get; set; }

		public Guid OrgId { get; set; }

		public Guid TypeId { get; set; }

		public Guid InstId { get; set; }

		public Guid PersId { get; set; }

		public string User { get; set; }

		public string OrgUnit { get; set; }

		public string PersonType { get; set; }

		public string InstitutionName { get; set; }

		public string InstitutionStreet { get; set; }

		public string InstitutionCity { get; set; }

		public string InstitutionDistrict { get; set; }

		public string InstitutionZip { get; set; }

		public string InstitutionType { get; set; }

		public string Profile1Name { get; set; }

		public string Profile1Value { get; set; }

		public string Profile2Name { get; set; }

		public string Profile2Value { get; set; }

		public string Profile3Name { get; set; }

		public string Profile3Value { get; set; }

		public string PersonName { get; set; }

		public string PersonStreet { get; set; }

		public string PersonCity { get; set; }

		public string PersonZIP { get; set; }

		/// <summary>
		/// Keeps the entry attached to its current message, because it passes its own MessageId
		/// into the two-argument overload.
		/// </summary>
		public override AtVO Clone(bool pCloneId)
		{
			return Clone(pCloneId, MessageId);
		}

		[Synchronization]
		public int BETypeId { get; set; }

		/// <summary>
		/// Copies every property declared in this class except Id and MessageId unchanged; Id is
		/// kept only with pCloneId, and MessageId is replaced by pMessageId. For example, cloning
		/// message A without ids into new message B gives each relation a new random Id and
		/// MessageId B.
		/// </summary>
		public HPMessageRelationVO Clone(bool pCloneId, Guid pMessageId)
		{
			HPMessageRelationVO hPMessageRelationVO = new HPMessageRelationVO();
			if (pCloneId)
			{
				hPMessageRelationVO.Id = Id;
			}
			hPMessageRelationVO.MessageId = pMessageId;
			hPMessageRelationVO.ObjectId = ObjectId;
			hPMessageRelationVO.BETypeId = BETypeId;
			hPMessageRelationVO.UserId = UserId;
			hPMessageRelationVO.OrgId = OrgId;
			hPMessageRelationVO.TypeId = TypeId;
			hPMessageRelationVO.InstId = InstId;
			hPMessageRelationVO.PersId = PersId;
			hPMessageRelationVO.User = User;
			hPMessageRelationVO.OrgUnit = OrgUnit;
			hPMessageRelationVO.PersonType = PersonType;
			hPMessageRelationVO.InstitutionName = InstitutionName;
			hPMessageRelationVO.InstitutionStreet = InstitutionStreet;
			hPMessageRelationVO.InstitutionCity = InstitutionCity;
			hPMessageRelationVO.InstitutionDistrict = InstitutionDistrict;
			hPMessageRelationVO.InstitutionZip = InstitutionZip;
			hPMessageRelationVO.InstitutionType = InstitutionType;
			hPMessageRelationVO.Profile1Name = Profile1Name;
			hPMessageRelationVO.Profile1Value = Profile1Value;
			hPMessageRelationVO.Profile2Name = Profile2Name;
			hPMessageRelationVO.Profile2Value = Profile2Value;
			hPMessageRelationVO.Profile3Name = Profile3Name;
			hPMessageRelationVO.Profile3Value = Profile3Value;
			hPMessageRelationVO.PersonName = PersonName;
			hPMessageRelationVO.PersonStreet = PersonStreet;
			hPMessageRelationVO.PersonCity = PersonCity;
			hPMessageRelationVO.PersonZIP = PersonZIP;
			return hPMessageRelationVO;
		}
	}
}
