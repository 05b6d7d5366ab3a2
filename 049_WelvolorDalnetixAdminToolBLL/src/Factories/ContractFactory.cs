/*
 * Converts contract-related value objects from the core data layer into the admin tool's own VO
 * types. All thirteen Create methods return null for null input, and many copy the id of a
 * referenced object only when that reference is present, leaving the target property at its
 * default otherwise. Builders for parent objects also take flat lists of child records, keep only
 * those whose parent id matches the new object's id, and hand each match to a private helper.
 * Several helpers skip copying a date equal to DateTime.MinValue or DateTime.MaxValue. Field
 * user-profile items go through UserProfilesFactory, and the contract supplier type comes from
 * ContractDO.Instance.
 */
using Welvolor.Dalnetix.AdminTool.VO.Contracts;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using TelsaVio.Data.Sql.Finance.Contract;
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
	/// <summary>
	/// Holds no state; every member is static, so calls can be made in any order.
	/// </summary>
	public class ContractFactory
	{
		/// <summary>
		/// Both imported namespaces define a CoBudgetItemVO, so full names are needed to tell the
		/// target apart from the source.
		/// </summary>
		public static Welvolor.Dalnetix.AdminTool.VO.Contracts.CoBudgetItemVO CreateCoBudgetItemVO(welvolor.dalnetix.Core.Values.Finance.Contract.CoBudgetItemVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}

			Welvolor.Dalnetix.AdminTool.VO.Contracts.CoBudgetItemVO voAT = new()
			{
				Id = proxyObject.Id
			};

			// Period, CoType and Currency are each optional; a missing one leaves its id or code
			// unset instead of throwing.
			if (proxyObject.Period is not null)
			{
				voAT.PeriodID = proxyObject.Period.Id;
			}

			if (proxyObject.CoType is not null)
			{
				voAT.COTypeID = proxyObject.CoType.Id;
			}

			voAT.Amount = proxyObject.Amount;

			if (proxyObject.Currency is not null)
			{
				voAT.CurrencyCode = proxyObject.Currency.Code;
			}

			return voAT;
		}

		/// <summary>
		/// The two lists may hold records for many group boxes and are filtered here by box id.
		/// Neither list is null-checked, so both must be non-null or the foreach throws.
		/// </summary>
		public static COGroupBoxVO CreateCOGroupBoxVO(CoGroupboxVO proxyObject, List<CoFieldGroupBoxVO> proxyFieldAssignments, List<CoGroupboxVisibilityVO> proxyAssignments)
		{
			if (proxyObject is null)
			{
				return null;
			}
			var voAT = new COGroupBoxVO(proxyObject.Id)
			{
				Name = proxyObject.Name,
				Key = proxyObject.Key
			};

			// For a box with Id 7, only field records whose GroupBox.Id is 7 are converted, in the
			// order they appear in the list.
			foreach (CoFieldGroupBoxVO item in proxyFieldAssignments)
			{
				if (item.GroupBox.Id == voAT.Id)
				{
					voAT.Fields.Add(CreateCOGroupBoxFieldVO(item));
				}
			}

			foreach (CoGroupboxVisibilityVO item in proxyAssignments)
			{
				if (item.CoGroupbox.Id == voAT.Id)
				{
					voAT.Assignments.Add(CreateCOGroupBoxAssignmentVO(item));
				}
			}

			return voAT;
		}

		/// <summary>
		/// Field and GroupBox are dereferenced without checks, so both must be set on the source.
		/// </summary>
		private static COGroupBoxFieldVO CreateCOGroupBoxFieldVO(CoFieldGroupBoxVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}

			var voAT = new COGroupBoxFieldVO(proxyObject.Id)
			{
				FieldId = proxyObject.Field.Id,
				GroupBoxId = proxyObject.GroupBox.Id,
				Sorder = proxyObject.Sorder
			};


			// MinValue means no lower bound, so DateValidFrom is left unset; likewise MaxValue
			// below means no upper bound.
			if (proxyObject.ValidFrom != DateTime.MinValue)
			{
				voAT.DateValidFrom = proxyObject.ValidFrom;
			}

			if (proxyObject.ValidTo != DateTime.MaxValue)
			{
				voAT.DateValidTo = proxyObject.ValidTo;
			}

			return voAT;
		}

		/// <summary>
		/// ContractType, CoGroupbox and StateRight must be non-null on the source because their ids
		/// are read directly.
		/// </summary>
		private static COGroupBoxAssignmentVO CreateCOGroupBoxAssignmentVO(CoGroupboxVisibilityVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}

			var voAT = new COGroupBoxAssignmentVO(proxyObject.Id)
			{
				ContractTypeId = proxyObject.ContractType.Id,
				GroupBoxId = proxyObject.CoGroupbox.Id,
				StateRightId = proxyObject.StateRight.Id,
				Row = (byte)proxyObject.Row,
				Column = (byte)proxyObject.Column,
				RowSpan = (byte)proxyObject.RowSpan
			};

			voAT.Editable = proxyObject.EnableEdit;

			// A span below 1 is raised to 1, so a source RowSpan of 0 yields a cell spanning one
			// row; ColSpan gets the same floor below.
			if (voAT.RowSpan < 1)
			{
				voAT.RowSpan = 1;
			}

			voAT.ColSpan = (byte)proxyObject.ColumnSpan;

			if (voAT.ColSpan < 1)
			{
				voAT.ColSpan = 1;
			}

			return voAT;
		}

		public static COFieldVO CreateCOFieldVO(CoFieldVO proxyObject, List<CoFieldValueListItemVO> proxyFieldListValues)
		{
			if (proxyObject is null)
			{
				return null;
			}

			// PlaceHolder must be non-null. Trim removes brackets from both ends, so "[Name]"
			// becomes "Name" and "[[x]]" becomes "x".
			var voAT = new COFieldVO(proxyObject.Id)
			{
				DefaultValue = proxyObject.DefaultValue,
				DisplayName = proxyObject.DisplayName,
				Key = proxyObject.Key,
				LoadFromPrevious = proxyObject.LoadFromPrevious,
				Mandatory = proxyObject.IsMandatory,
				PlaceHolder = proxyObject.PlaceHolder.Trim(['[', ']']),
				Type = proxyObject.Type
			};
			if (proxyObject.ValidationType is not null)
			{
				voAT.ValidationTypeId = proxyObject.ValidationType.Id;
			}
			if (proxyObject.WriteThroughType is not null)
			{
				voAT.WriteThroughTypeId = proxyObject.WriteThroughType.Id;
			}
			voAT.LogHistory = proxyObject.LogHistory;
			voAT.HistoryInMonths = proxyObject.HistoryInMonths;
			voAT.HistoryItemCount = proxyObject.HistoryItemCount;
			// Only list items whose COField.Id equals this field's id become ValueList entries;
			// the list must be non-null.
			foreach (CoFieldValueListItemVO item in proxyFieldListValues)
			{
				if (item.COField.Id == voAT.Id)
				{
					voAT.ValueList.Add(CreateCOFieldListValueVO(item));
				}
			}

			// The user-profile item is converted by UserProfilesFactory and only when present.
			if (proxyObject.UPItem is not null)
			{
				voAT.UPItem = UserProfilesFactory.CreateUPItemVO(proxyObject.UPItem);
			}

			return voAT;
		}

		private static COFieldListValueVO CreateCOFieldListValueVO(CoFieldValueListItemVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}

			return new COFieldListValueVO(proxyObject.Id)
			{
				FieldID = proxyObject.COField.Id,
				Label = proxyObject.Label,
				Value = proxyObject.Value,
				Sorder = proxyObject.Sorder
			};
		}

		/// <summary>
		/// Unlike the other builders, the contract and type ids here are plain values on the source
		/// and are copied without checks.
		/// </summary>
		public static COValueVO CreateContractValue(CoFieldValueVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}

			COValueVO voAT = new()
			{
				Id = proxyObject.Id,
				ContractId = proxyObject.IdContract
			};

			if (proxyObject.COField is not null)
			{
				voAT.ContractFieldId = proxyObject.COField.Id;
			}

			voAT.ContractTypeId = proxyObject.IdCoType;
			voAT.Value = proxyObject.Value;
			voAT.Label = proxyObject.Label;

			return voAT;
		}

		public static COTypeVO CreateCoTypeVO(TelsaVio.Core.Values.Finance.Contract.CoTypeVO proxyObject, List<CoTypeInGroupVO> proxyTypeAssignments, List<CoTypeDetailVO> proxyDetails)
		{
			if (proxyObject is null)
			{
				return null;
			}
			var voAT = new COTypeVO(proxyObject.Id)
			{
				Name = proxyObject.TypeName,
				Key = proxyObject.TypeKey,
				Sorder = proxyObject.SortNo
			};
			// Here both lists are optional; a null list just leaves Assignments or Detail
			// untouched.
			if (proxyTypeAssignments is not null)
			{
				foreach (CoTypeInGroupVO item in proxyTypeAssignments)
				{
					if (item.CoType.Id == voAT.Id)
					{
						voAT.Assignments.Add(CreateCOTypeAssignmentVO(item));
					}
				}
			}
			if (proxyDetails is not null)
			{
				// Find returns the first match or null, and CreateCOTypeDetailVO maps null to
				// null, so Detail is null when no record matches and only the first of several
				// duplicates is used.
				CoTypeDetailVO coTypeDetail = proxyDetails.Find(d => d.CoType == voAT.Id);
				voAT.Detail = CreateCOTypeDetailVO(coTypeDetail);
			}

			return voAT;
		}

		private static COTypeAssignmentVO CreateCOTypeAssignmentVO(CoTypeInGroupVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}

			var voAT = new COTypeAssignmentVO(proxyObject.Id)
			{
				ContractTypeId = proxyObject.CoType.Id,
				UserGroupId = proxyObject.Group.Id
			};
			// Both MinValue and MaxValue count as unset for all four bounds, so either sentinel
			// leaves the property at its default.
			if (proxyObject.ValidFrom != DateTime.MinValue && proxyObject.ValidFrom != DateTime.MaxValue)
			{
				voAT.DateValidFrom = proxyObject.ValidFrom;
			}

			if (proxyObject.ValidTo != DateTime.MinValue && proxyObject.ValidTo != DateTime.MaxValue)
			{
				voAT.DateValidTo = proxyObject.ValidTo;
			}
			if (proxyObject.EditFrom != DateTime.MinValue && proxyObject.EditFrom != DateTime.MaxValue)
			{
				voAT.EditFrom = proxyObject.EditFrom;
			}

			if (proxyObject.EditTo != DateTime.MinValue && proxyObject.EditTo != DateTime.MaxValue)
			{
				voAT.EditTo = proxyObject.EditTo;
			}

			return voAT;
		}

		private static COTypeDetailVO CreateCOTypeDetailVO(CoTypeDetailVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}
			var voAT = new COTypeDetailVO(proxyObject.Id)
			{
				TypeId = proxyObject.CoType,
				ForInstitution = proxyObject.IsForInstitutions,
				ForPerson = proxyObject.IsForPersons
			};
			// Both bounds are compared with MinValue only, so a ValidTo of DateTime.MaxValue is
			// still copied.
			if (proxyObject.ValidFrom != DateTime.MinValue)
			{
				voAT.ValidFrom = proxyObject.ValidFrom;
			}
			if (proxyObject.ValidTo != DateTime.MinValue)
			{
				voAT.ValidTo = proxyObject.ValidTo;
			}

			return voAT;
		}

		/// <summary>
		/// Builds a display label from the state and role names.
		/// </summary>
		public static NamedStateRightVO CreateNamedStateRightVO(welvolor.dalnetix.Core.Values.StateMachine.StateRightVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}

			NamedStateRightVO voAT = new(proxyObject.Id);

			string stateName = string.Empty;
			if (proxyObject.State is not null)
			{
				stateName = proxyObject.State.TypeName;
			}

			string roleName = string.Empty;
			if (proxyObject.Role is not null)
			{
				roleName = proxyObject.Role.Name;
			}

			// A missing part becomes empty, so a null State with role "Admin" gives "-Admin".
			voAT.DisplayName = stateName + "-" + roleName;

			return voAT;
		}

		public static COTemplateVO CreateTemplateVO(TelsaVio.Core.Values.Finance.Contract.CoTempVO proxyObject, List<TelsaVio.Core.Values.Finance.Contract.CoTempStateRightVO> pProxyAssignments)
		{
			if (proxyObject is null)
			{
				return null;
			}

			COTemplateVO voAT = new(proxyObject.Id);
			voAT.Name = proxyObject.Name;
			voAT.Sorder = proxyObject.Sorder;
			voAT.Template = proxyObject.Template;

			// Assignments are not filtered by template id; every record in the list is added.
			// StateRight and Template must be non-null on each record.
			if (pProxyAssignments is not null)
			{
				foreach (TelsaVio.Core.Values.Finance.Contract.CoTempStateRightVO templateState in pProxyAssignments)
				{
					COTemplateAssignmentVO item = new(templateState.Id)
					{
						StateRightId = templateState.StateRight.Id,
						TemplateId = templateState.Template.Id
					};

					if (templateState.ContractType is not null)
					{
						item.ContractTypeId = templateState.ContractType.Id;
					}

					// MinValue and MaxValue mark open bounds and leave DateValidFrom and
					// DateValidTo unset.
					if (templateState.ValidFrom != DateTime.MinValue)
					{
						item.DateValidFrom = templateState.ValidFrom;
					}

					if (templateState.ValidTo != DateTime.MaxValue)
					{
						item.DateValidTo = templateState.ValidTo;
					}

					voAT.Assignments.Add(item);
				}
			}
			if (proxyObject.Manufacturer is not null)
			{
				voAT.ManufacturerId = proxyObject.Manufacturer.Id;
			}

			return voAT;
		}

		public static Welvolor.Dalnetix.AdminTool.VO.Contracts.ContractVO CreateContractVO(TelsaVio.Core.Values.Finance.Contract.ContractVO proxyObject)
		{
			if (proxyObject is null)
			{
				return null;
			}
			var voAT = new Welvolor.Dalnetix.AdminTool.VO.Contracts.ContractVO(proxyObject.Id);
			if (proxyObject.Person is not null)
			{
				voAT.PersonId = proxyObject.Person.Id;
			}

			if (proxyObject.BeSupplier is not null)
			{
				voAT.SupplierId = proxyObject.BeSupplier.Id;
				// The supplier type id is resolved by ContractDO.Instance from the supplier object
				// and stored as an int.
				voAT.SupplierType = (int)ContractDO.Instance.getBeTypeId(proxyObject.BeSupplier);
			}
			if (proxyObject.Owner is not null)
			{
				voAT.OwnerId = proxyObject.Owner.Id;
			}

			if (proxyObject.Type is not null)
			{
				voAT.TypeId = proxyObject.Type.Id;
			}

			if (proxyObject.Template is not null)
			{
				voAT.ContractTemplateId = proxyObject.Template.Id;
			}

			if (proxyObject.Attachment is not null)
			{
				voAT.ContractAttachmentTypeId = proxyObject.Attachment.Id;
			}

			if (proxyObject.State is not null)
			{
				voAT.COStateTypeId = proxyObject.State.Id;
			}

			if (proxyObject.Address is not null)
			{
				voAT.AddressId = proxyObject.Address.Id;
			}

			// From here the scalar fields are copied as they are, including null strings, with no
			// trimming or checks.
			voAT.ContractNumber = proxyObject.Number;
			voAT.Acceptor = proxyObject.Acceptor;
			voAT.Supplier = proxyObject.Supplier;
			voAT.Street = proxyObject.Street;
			voAT.City = proxyObject.City;
			voAT.Zip = proxyObject.Zip;
			voAT.Country = proxyObject.Country;
			voAT.Desc = proxyObject.Description0;
			voAT.Desc1 = proxyObject.Description1;
			voAT.Desc2 = proxyObject.Description2;
			voAT.AccountNumber = proxyObject.AccountNumber;
			voAT.AccountSpec = proxyObject.SpecSymbol;
			voAT.AccountVar = proxyObject.VarSymbol;
			voAT.AccountConst = proxyObject.ConstSymbol;
			voAT.AccountBank = proxyObject.Bank;
			voAT.AccountIBan = proxyObject.Iban;
			voAT.Rc = proxyObject.Rc;
			voAT.Ico = proxyObject.Ico;
			voAT.Dic = proxyObject.Dic;
			voAT.PDAgree = proxyObject.PDAgree;
			voAT.PDAgreeDate = proxyObject.PDAgreeDate;
			voAT.SignatureDate = proxyObject.SignatureDate;
			voAT.SpecialistDeputy = proxyObject.SpecialistDeputy;
			voAT.Negotiator = proxyObject.Negotiator;
			voAT.ProviderName = proxyObject.ProviderName;
			voAT.ProviderAddress = proxyObject.ProviderAddress;
			voAT.ProviderIco = proxyObject.ProviderICO;
			if (proxyObject.Provider is not null)
			{
				voAT.ProviderId = proxyObject.Provider.Id;
			}

			if (proxyObject.Signator is not null)
			{
				voAT.SignatorId = proxyObject.Signator.Id;
			}

			voAT.TaxableFullFillment = proxyObject.TaxableFulfillment;
			voAT.ExpirationDate = proxyObject.ExpirationDate;

			// The parent contract is optional; without it ParentId keeps its default.
			if (proxyObject.ParentContract != null)
			{
				voAT.ParentId = proxyObject.ParentContract.Id;
			}
			if (proxyObject.Product is not null)
			{
				voAT.ProductId = proxyObject.Product.Id;
			}

			voAT.AddDate = proxyObject.CreatedDate;

			return voAT;
		}
	}
}
