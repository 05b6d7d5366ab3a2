using System;

namespace Welvolor.Dalnetix.AdminTool.VO.Contracts
{
	/// <summary>
	/// Contract as the admin tool shows it: number, parties, addresses, bank account and dates,
	/// with the related records given by their Ids (null when the contract has none).
	/// </summary>
	[Serializable]
	public class ContractVO : BEVO
	{
		public Guid? PersonId { get; set; }

		public Guid? SupplierId { get; set; }

		/// <summary>
		/// Not nullable, unlike the Ids around it, so an unset supplier type reads as 0.
		/// </summary>
		public int SupplierType { get; set; }

		public Guid? OwnerId { get; set; }

		public Guid? TypeId { get; set; }

		public Guid? ContractTemplateId { get; set; }

		public Guid? ContractAttachmentTypeId { get; set; }

		public Guid? COStateTypeId { get; set; }

		public Guid? AddressId { get; set; }

		public string ContractNumber { get; set; }

		public string Acceptor { get; set; }

		public string Supplier { get; set; }

		public string Street { get; set; }

		public string City { get; set; }

		public string Zip { get; set; }

		public string Country { get; set; }

		public string Desc { get; set; }

		public string Desc1 { get; set; }

		public string Desc2 { get; set; }

		public string AccountNumber { get; set; }

		public string AccountSpec { get; set; }

		public string AccountVar { get; set; }

		public string AccountConst { get; set; }

		public string AccountBank { get; set; }

		public string AccountIBan { get; set; }

		public string Rc { get; set; }

		public string Ico { get; set; }

		public string Dic { get; set; }

		/// <summary>
		/// PDAgree and PDAgreeDate are set separately; nothing here ties the date to the flag.
		/// </summary>
		public bool PDAgree { get; set; }

		public DateTime? PDAgreeDate { get; set; }

		public DateTime? SignatureDate { get; set; }

		public string SpecialistDeputy { get; set; }

		public string Negotiator { get; set; }

		public string ProviderName { get; set; }

		public string ProviderAddress { get; set; }

		public string ProviderIco { get; set; }

		public Guid? ProviderId { get; set; }

		public Guid? SignatorId { get; set; }

		public DateTime? TaxableFullFillment { get; set; }

		public DateTime? ExpirationDate { get; set; }

		public Guid? ParentId { get; set; }

		public Guid? ProductId { get; set; }

		/// <summary>
		/// Each parameterless construction gets a fresh Id; use the Guid constructor to keep an
		/// existing contract's identity.
		/// </summary>
		public ContractVO()
		{
			base.Id = Guid.NewGuid();
		}

		public ContractVO(Guid pId)
		{
			base.Id = pId;
		}
	}
}
