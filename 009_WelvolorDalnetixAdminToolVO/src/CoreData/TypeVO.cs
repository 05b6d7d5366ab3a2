/*
 * Holds a single type entry with a name, key, group name, group Guid and sort order, plus a
 * separate class of string constants. Equality through IEquatable compares Ids alone, so two
 * entries with different names but the same Id count as equal. Clone(bool) copies the fields and
 * Exists; the parameterless Clone first copies with the Id kept and then hands the copy to
 * CloneBase.
 */
using System;
using Newtonsoft.Json;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.RPE.Attributes;

namespace Welvolor.Dalnetix.AdminTool.VO.CoreData
{
	[Serializable]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("Type")]
	public class TypeVO : BEVO, IEquatable<TypeVO>
	{
		[Synchronization]
		public string Name { get; set; }

		[Synchronization]
		public string Key { get; set; }

		/// <summary>
		/// GroupName has no Synchronization attribute, so it is the one data property here not
		/// marked for synchronization.
		/// </summary>
		[EntityLocalizableKey]
		public string GroupName { get; set; }

		[Synchronization]
		public Guid GroupId { get; set; }

		[Synchronization]
		public int Sorder { get; set; }

		public TypeVO()
		{
			base.Id = Guid.NewGuid();
		}

		public TypeVO(Guid pId)
		{
			base.Id = pId;
		}

		public TypeVO(Guid pId, string pName)
		{
			base.Id = pId;
			Name = pName;
		}

		public override AtVO Clone(bool pCloneId)
		{
			TypeVO typeVO = new TypeVO();
			if (pCloneId)
			{
				typeVO.Id = base.Id;
			}
			typeVO.Name = Name;
			typeVO.GroupName = GroupName;
			typeVO.GroupId = GroupId;
			typeVO.Key = Key;
			typeVO.Sorder = Sorder;
			typeVO.Exists = Exists;
			return typeVO;
		}

		/// <summary>
		/// A null argument gives false; otherwise only the two Id Guids are compared.
		/// </summary>
		public bool Equals(TypeVO other)
		{
			if (other == null)
			{
				return false;
			}
			return base.Id.Equals(other.Id);
		}

		/// <summary>
		/// The object initializer runs after the constructor, so the constructor's fresh Guid is
		/// replaced by Guid.Empty.
		/// </summary>
		public static TypeVO GetEmpty(string pName = null)
		{
			return new TypeVO
			{
				Id = Guid.Empty,
				Name = pName
			};
		}

		/// <summary>
		/// The new modifier hides the base Clone rather than overriding it, so a call made through
		/// a BEVO-typed reference does not reach this method.
		/// </summary>
		public new object Clone()
		{
			TypeVO typeVO = Clone(pCloneId: true) as TypeVO;
			CloneBase(typeVO);
			return typeVO;
		}
	}
	/// <summary>
	/// Some constants share a value: PRODUCT_BASICPRODUCTS and PRODUCT_PRODUCT are both
	/// "BASIC_PRODUCT", and TOITEM_DISCOUNT and PRODUCT_DISCOUNT are both "DISCOUNT".
	/// </summary>
	public class WellKnownType
	{
		public const string PERSON_AREAMANAGER = "AREAMANAGER";

		public const string PERSON_DOCTOR = "DOCTOR";

		public const string TEMPLATE_UP = "UP_PRINT_TEMPLATE";

		public const string TEMPLATE_ATTACHMENT = "TRIAL_EMAIL_ATTACH";

		public const string UPDREQ_PERS = "PERSONUPDREQ";

		public const string UPDREQ_INST = "INSTUPDREQ";

		public const string UPDREQ_NEWPERSNEWINST = "NEWPERSNEWINSTUPDREQ";

		public const string PRICE_PRODUCTIONPRICE = "ProductionPrice";

		public const string PRODUCT_BASICPRODUCTS = "BASIC_PRODUCT";

		public const string GEOUNIT_COUNTRY = "COUNTRY";

		public const string GEOUNIT_DISTRICT = "DISTRICT";

		public const string STATE_INVIATO = "INVIATO";

		public const string NOTIFICATION_SYSTEM = "SYSTEM";

		public const string TOITEM_PRODUCT = "PRODUCT";

		public const string TOITEM_PRESENT = "PRESENT";

		public const string TOITEM_DISCOUNT = "DISCOUNT";

		public const string PRODUCT_PRODUCT = "BASIC_PRODUCT";

		public const string PRODUCT_PRESENT = "TO_PRESENT";

		public const string PRODUCT_DISCOUNT = "DISCOUNT";

		public const string PRODUCT_ALL = "ALL";

		public const string REPORT_LOCAL_RS = "RT_LOCAL_RS";

		public const string REPORT_SPECIAL = "RT_SPECIAL_REPORT";

		public const string REPORT_MOBILE = "RT_REP_MOBILEREPORT";

		public const string REPORT_DASHBOARD = "RT_DASHBOARD_PAGE";

		public const string REPORT_ASPX = "RT_ASPX_PAGE";

		public const string REPORT_RT_LOCAL_PERSON = "RT_LOCAL_PERSON";

		public const string REPORT_RT_LOCAL_INSTITUTION = "RT_LOCAL_INSTITUTION";

		public const string INST_CHARACTERISTICS = "MSL";

		public const string REPORT_REP_SERVICES = "RT_REP_SERVICES";
	}
}
