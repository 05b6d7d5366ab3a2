using System;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	[Serializable]
	public class TypeGroupVO : BEVO
	{
		public enum TypeGroup
		{
			All,
			InstitutionType,
			InstUnitType,
			PersonType,
			ReportType,
			ProductPriceType,
			PrintTemplateType,
			UserProfilePrintTemplateType,
			OrgUnitType,
			EventType,
			UpdateRequestType,
			ActionType,
			SectionType,
			ApplicationType,
			ApplicationInstanceType,
			AddressType,
			ProductType,
			TOStateType,
			ExpenseType,
			PaymentType,
			COValidationType,
			COWriteThroughType,
			DataCheckScheduleType,
			HPMessageLocationType,
			HPLinkType,
			HPLayoutWindowType,
			ActivityType,
			NotificationTemplateType,
			BrandType,
			ProductGroupType,
			TrialQuestionType,
			TrialSectionType,
			UserProfileItemType,
			UserProfileGroupType,
			DistributorType,
			TOTemplateType,
			TOTemplateFsmType,
			TOTemplateItemType,
			TOItemGroupType,
			FuelType,
			PeriodType,
			SearchConfigType,
			SalesDiscountType,
			QuestionaireType,
			DosageFormType,
			TitleBeforeName,
			TitleAfterName,
			AtcCode,
			ProductCategory,
			TmConfig,
			TenderState,
			OfferState,
			G2NDiscountState,
			G2NDiscountType,
			G2NState,
			UserCyclePlanStatus,
			Warehouse,
			ContainerType,
			SalesPlanType
		}

		public string Name { get; set; }

		public string Key { get; set; }

		/// <summary>
		/// Derived from Name on every read, so only the names listed in MapGroupNameToEnum yield a
		/// value; any other name, including null, gives null.
		/// </summary>
		public TypeGroup? Group
		{
			get
			{
				return MapGroupNameToEnum(Name);
			}
		}

		public TypeGroupVO()
		{
			base.Id = Guid.NewGuid();
		}

		public TypeGroupVO(Guid pId)
		{
			base.Id = pId;
		}

		/// <summary>
		/// Returns the empty string for every group not listed, so callers cannot tell an unlisted
		/// group from one without a label.
		/// </summary>
		public static string MapEnumToTypeDisplayName(TypeGroup pGroup)
		{
			switch (pGroup)
			{
			case TypeGroup.InstitutionType:
				return "Institution types";
			case TypeGroup.PersonType:
				return "Person types";
			case TypeGroup.PeriodType:
				return "Period types";
			case TypeGroup.AddressType:
				// This label matches the group name "Addresses" below, while the person and
				// institution labels differ from their group names, so a label cannot be fed back
				// into MapGroupNameToEnum.
				return "Addresses";
			case TypeGroup.TitleBeforeName:
				return "Titles Before Name";
			case TypeGroup.TitleAfterName:
				return "Titles After Name";
			case TypeGroup.AtcCode:
				return "Anatomical Therapeutic Chemical Code";
			case TypeGroup.ProductCategory:
				return "Product Category";
			case TypeGroup.TmConfig:
				return "TM Config";
			default:
				return string.Empty;
			}
		}

		/// <summary>
		/// Matching is exact and case-sensitive; "persons" or a trailing space returns null.
		/// </summary>
		public static TypeGroup? MapGroupNameToEnum(string pGroupName)
		{
			return pGroupName switch
			{
				"Institutions" => TypeGroup.InstitutionType,
				"Persons" => TypeGroup.PersonType,
				"Report Type" => TypeGroup.ReportType,
				"Period Type" => TypeGroup.PeriodType,
				"Addresses" => TypeGroup.AddressType,
				"Titles Before Name" => TypeGroup.TitleBeforeName,
				"Titles After Name" => TypeGroup.TitleAfterName,
				"Anatomical Therapeutic Chemical Code" => TypeGroup.AtcCode,
				"Product Category" => TypeGroup.ProductCategory,
				"TM Config" => TypeGroup.TmConfig,
				_ => null,
			};
		}
	}
}
