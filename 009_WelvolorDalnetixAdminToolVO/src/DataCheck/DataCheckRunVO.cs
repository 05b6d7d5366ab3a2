/*
 * The entity form of a data-check run. It records who ran it (User), on which client, for which
 * section and schedule, with which parameters, and the items it produced. Parameters is stored as
 * an XML string and parsed on demand into key/value pairs. The user's org units are joined into
 * one sorted display string. Both derived values are cached in fields after their first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Xml.Serialization;
using System.Xml.Linq;

using Welvolor.Dalnetix.AdminTool.RPE.Attributes;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using Dalnetix.WinClient.DataCheck.Value;

namespace Welvolor.Dalnetix.AdminTool.VO.DataCheck
{
	using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
	/// <summary>
	/// Summary description for DataCheckRun
	/// </summary>
	[Serializable()]
	[SynchronizationId("Id")]
	[RequestNameProperty("Name")]
	[EntityLocalizableKey("DataCheckRun")]
	public class DataCheckRunVO : BEVO
	{

		private List<DataCheckRunItemVO> _dataCheckRunItems;

		/// <summary>
		/// Caches for ParametersDict and OrganizationUnitsDisplayName; null means not computed, and
		/// nothing here clears them, so later changes to Parameters or User are not reflected.
		/// </summary>
		[XmlIgnore]
		protected List<Tuple<string, string>> _ParametersList;

		[XmlIgnore]
		protected string _OrganizationUnitsDisplayName;

		public DataCheckRunVO()
		{
			Id = Guid.NewGuid();
		}
		public DataCheckRunVO(Guid pId)
		{
			Id = pId;
		}

		public User2VO User
		{
			get;
			set;
		}

		public string UserLoginName
		{
			get
			{
				if (User != null)
				{
					return User.LoginName;
				}
				return string.Empty;
			}
		}

		public Guid Client
		{
			get;
			set;
		}

		public TypeVO Section
		{
			get;
			set;
		}

		public string SectionName
		{
			get
			{
				if (Section != null)
				{
					return Section.Name;
				}
				return string.Empty;
			}
		}

		public string Parameters
		{
			get;
			set;
		}

		public TypeVO Schedule
		{
			get;
			set;
		}

		/// <summary>
		/// Re-exposes the base AddDate under a run-specific name; it is read-only and left out of
		/// XML serialization.
		/// </summary>
		[XmlIgnore]
		new public DateTime? DataCheckRunAddDate
		{
			get
			{
				return AddDate;
			}
		}

		public String ScheduleName
		{
			get
			{
				if (Schedule != null)
				{
					return Schedule.Name;
				}
				return string.Empty;
			}
		}
		public DataCheckStatus CalculatedStatus { get; set; }

		public List<DataCheckRunItemVO> DataCheckRunItems
		{
			get
			{
				return _dataCheckRunItems;
			}
			set
			{
				_dataCheckRunItems = value;
			}
		}

		/// <summary>
		/// Parses Parameters, which must have a "dict" root whose "item" elements carry "key" and
		/// "value" attributes. For example, two items a=1 and b=2 give [("a","1"),("b","2")]. Pairs
		/// keep document order and duplicate keys are kept. A null or malformed Parameters string
		/// makes the parse throw.
		/// </summary>
		[XmlIgnore]
		public List<Tuple<string, string>> ParametersDict
		{
			get
			{
				if (_ParametersList != null)
				{
					return _ParametersList;
				}

				XDocument xDoc = XDocument.Parse(Parameters);
				_ParametersList = ((from item in xDoc.Element("dict").Elements("item")
									select new Tuple<string, string>(
										item.Attribute("key").Value,
										item.Attribute("value").Value
									)).ToList()
								);

				return _ParametersList;
			}
		}

		[XmlIgnore]
		public String OrganizationUnitsDisplayName
		{
			get
			{
				/// - Cache information into variable
				if (_OrganizationUnitsDisplayName != null)
				{
					return _OrganizationUnitsDisplayName;
				}

				/// - Retrieve information
				if (User == null || User.OrgUnits == null)
				{
					_OrganizationUnitsDisplayName = string.Empty;
					return _OrganizationUnitsDisplayName;
				}

				List<String> orgUnitList = new List<String>();
				foreach (BEOrgUnitVO beou in User.OrgUnits)
				{
					// Entries without an org unit, or whose name equals the empty string, are left
					// out.
					if (beou.OrgUnit != null && beou.OrgUnit.Name != string.Empty)
					{
						orgUnitList.Add(beou.OrgUnit.Name);
					}
				}

				StringBuilder stringBuilder = new StringBuilder();

				bool isFirstPass = true;
				// Sorting before joining makes the text independent of the list order: units
				// "Sales" and "HR" give "HR, Sales".
				orgUnitList.Sort();
				foreach (String orgUnit in orgUnitList)
				{
					// The first name is written without a separator, and every later one gets ", "
					// in front.
					if (isFirstPass == true)
					{
						isFirstPass = false;
					}
					else
					{
						stringBuilder.Append(", ");
					}
					stringBuilder.Append(orgUnit);
				}
				_OrganizationUnitsDisplayName = stringBuilder.ToString();

				return _OrganizationUnitsDisplayName;
			}
		}


		#region IAtClone Members

		/// <summary>
		/// The User is deep-cloned with the same pCloneId, Section is shared by reference and
		/// Client is copied by value. Parameters is copied as text, so the clone parses it again on
		/// its first read of ParametersDict.
		/// </summary>
		public override Common.AtVO Clone(bool pCloneId)
		{
			DataCheckRunVO clone = new DataCheckRunVO();
			if (pCloneId)
			{
				clone.Id = this.Id;
			}
			if (this.User != null)
			{
				clone.User = (User2VO)this.User.Clone(pCloneId);
			}
			clone.Client = this.Client;
			clone.Section = this.Section;
			clone.Parameters = (string)this.Parameters?.Clone();
			return (clone);
		}

		#endregion
	}
}
