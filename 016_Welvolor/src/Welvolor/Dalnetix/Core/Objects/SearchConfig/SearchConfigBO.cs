/*
 * Builds and persists search column layouts. A config key's system XML definition, cached and
 * optionally patched by an override setting, is turned into groups of fields. More groups are
 * generated from runtime lists such as profiles, contract fields, states and cost centers, and
 * per-field settings from the user's saved XML are applied on top. Visible fields carry a column
 * position index kept at 0..n-1, and hidden ones get -1. loadConfig must mark a config loaded
 * before LoadXmlConfig runs, and saving rewrites that XML before the data layer stores the row.
 * System definitions, setting XML and GetMSConfig results sit in static caches shared for the
 * process lifetime.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Values.G2NDiscount;
using welvolor.dalnetix.Core.Values.ModuleSettings;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Data.Sql.SearchConfig;
using Seltevan.Common.Utils;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Shared;
using Serilog;


namespace welvolor.dalnetix.Core.Objects.SearchConfig
{
	/// <summary>
	/// Wraps one SearchConfigVO held in Values. Nearly every instance member reads or mutates
	/// Values and its Fields and Groups lists, so Values must be set before any of them is called;
	/// the parameterless constructor leaves it null.
	/// </summary>
	public class SearchConfigBO
	{
		/// <summary>
		/// System definition roots: the /config/fields node per config key, filled on first use and
		/// never evicted. LoadSystemConfig stores Contract and cfgKeyReport under the Contract
		/// entry. GetMSConfig stores under the key it was given, including a null root when the
		/// definition has none.
		/// </summary>
		private static readonly Dictionary<SearchConfigVO.ConfigKey, XmlNode> SystemConfigs =
			new Dictionary<SearchConfigVO.ConfigKey, XmlNode>();

		/// <summary>
		/// Configs built by GetMSConfig with the enabled system fields visible. The same instance
		/// is handed to every later caller for that key, so a change one caller makes to it is seen
		/// by the others.
		/// </summary>
		private static readonly Dictionary<SearchConfigVO.ConfigKey, SearchConfigBO> MSConfigs =
			new Dictionary<SearchConfigVO.ConfigKey, SearchConfigBO>();

		/// <summary>
		/// Module setting XML by setting key, serialized without formatting. A null value records
		/// that the key was looked up and not found, so FindSettingOnce does not query again.
		/// </summary>
		private static readonly ConcurrentDictionary<string, string> SettingsData =
			new ConcurrentDictionary<string, string>();

		private static readonly ILogger Log = Serilog.Log.ForContext(typeof(SearchConfigBO));
		/// <summary>
		/// Element name of the pivot table configuration under the config root, shared by
		/// saveXmlConfig and LoadXmlConfig so both sides read and write the same node.
		/// </summary>
		private const string PivotTableConfigKey = "pivot-table-config";

		/// <summary>
		/// Cycle plan item columns. Each key is both the field key and the shared string key looked
		/// up in loadCyclePlan, and the value is the fallback caption when no translation exists.
		/// </summary>
		public static readonly Dictionary<string, string> CyclePlanItems = new Dictionary<string, string>
		{
			{ "CPI_RATING_ID", "Rating Id" },
			{ "CPI_CURRENT_RATING", "Rating (current)" },
			{ "CPI_PROPOSED_RATING", "Rating (new)" },
			{ "CPI_CURRENT_FREQ", "Frequency (current)" },
			{ "CPI_PROPOSED_FREQ", "Frequency (proposed)" },
			{ "CPI_NOTE", "Note" },
			{ "CPI_CHANGEUSER", "Changed By" },
			{ "CPI_CHANGEDATE", "Changed" },
			{ "CPI_RATING_NAME", "Rating Name" },
			{ "CPI_ITEM_STATUS_NAME", "Status" }
		};

		public SearchConfigVO Values { get; set; }

		public SearchConfigBO()
		{
		}

		public SearchConfigBO(SearchConfigVO pVo)
		{
			Values = pVo;
		}

		/// <summary>
		/// Highest valid column position when visible fields are numbered densely. It is -1 when no
		/// field is visible, which makes setFieldColumnPositionIndex reject every index.
		/// </summary>
		public int LastColumnPositionIndex => getVisibleFields().Count - 1;

		public string ReplaceColumnNumbers(string toReplace, bool description)
		{
			// Leading equals signs are dropped before matching, and the result carries none of
			// them.
			var replaced = toReplace.TrimStart("=".ToCharArray());
			var toDecompile = replaced;

			var match = Regex.Match(toDecompile, @"[[0-9]*]").Value;

			// Example with keys A at position 0 and B at 1, captions Alpha and Beta. [0]+[1]
			// becomes A+[1] and [A]+[1], then A+B and [A]+[B]. The loop stops when no bracketed
			// number remains in A+B. With description true the result is [Alpha]+[Beta].
			while (match != "")
			{
				var ordinalPos = Convert.ToInt32(match.Trim("[]".ToCharArray()));

				toDecompile = toDecompile.Replace(match, getFieldByColumnPositionIndex(ordinalPos).Key);
				if (!description)
				{
					replaced = replaced.Replace(match, "[" + getFieldByColumnPositionIndex(ordinalPos).Key + "]");
				}
				else
				{
					replaced = replaced.Replace(match, "[" + getFieldByColumnPositionIndex(ordinalPos).Caption + "]");
				}

				match = Regex.Match(toDecompile, @"[[0-9]*]").Value;
			}

			return replaced;
		}

		public static Dictionary<Guid, string> listItemsCount(DateTime pDateFrom, DateTime pDateTo,
			bool pHideDeactivated, Guid pOrgUnitID)
		{
			return SearchConfigDO.Instance.listItemsCount(pDateFrom, pDateTo, pHideDeactivated, pOrgUnitID);
		}

		public static List<SearchConfigVO> listWithoutData(DateTime pDateFrom, DateTime pDateTo,
			bool pHideDeactivated, Guid pOrgUnitID)
		{
			return SearchConfigDO.Instance.listWithoutData(pDateFrom, pDateTo, pHideDeactivated, pOrgUnitID);
		}

		/// <summary>
		/// Loads from storage only while Values.IsLoaded is false. LoadXmlConfig calls this, and
		/// loadConfig sets IsLoaded beforehand, so inside Load and List it does not start a second
		/// Load.
		/// </summary>
		public void ensureLoaded(List<string> bannedFields)
		{
			if (!Values.IsLoaded)
			{
				Load(bannedFields);
			}
		}

		/// <summary>
		/// Returns the configs the data layer lists for the user that have no period, limited to
		/// configKey when one is given and otherwise excluding Planner. Each config gets the
		/// runtime lists its key needs and is fully built. A system default is then appended for
		/// each key the stored list lacks. A key handled by neither switch throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static List<SearchConfigVO> List(UserVO user, List<DynFldGroupVO> personProfiles,
			List<DynFldGroupVO> institutionProfiles, string language,
			List<TOtemplateInstanceStateTypeVO> pTOStates, List<CoFieldVO> pCoFields, List<CoStateTypeVO> pCoStates,
			System.Collections.ArrayList pCostCenters, System.Collections.ArrayList pHistoricalCostCenters,
			TransferOrdersModuleSetting TOMS, List<DistributorVO> distributors, Dictionary<TypeVO, int> pG2NTypes,
			List<string> bannedFields, List<UserProfileItemVO> pProductProfiles,
			SalesDataModuleSetting salesDataModuleSetting, List<RoleVO> roleList,
			List<UserProfileItemVO> pGrossToNetProfiles,
			List<ProductGroupTypeVO> productGroupTypes,
			bool showCoFieldsInSearchConfigInGroupboxes = false, SearchConfigVO.ConfigKey? configKey = null)
		{
			// && binds tighter than ||. A config passes when it has no period and either its key
			// equals configKey, or configKey is null and its key is not Planner.
			var list = SearchConfigDO.Instance.List(user)
				.Where(cfg =>
					(cfg.Period == null && (cfg.CfgKey == configKey || configKey == null &&
					                        cfg.CfgKey != SearchConfigVO.ConfigKey.Planner))).ToList();
			foreach (var VARIABLE in list)
			{
				VARIABLE.Language = language;
				if (VARIABLE.Period != null)
				{
					new PeriodBO(VARIABLE.Period).ensureLoaded();
				}


				// The static type list supplies the full type object; when the id is not found
				// there, the existing Type is kept.
				var cfgType = StaticLists.DramerexTypeSL<SearchConfigTypeVO>.Instance.GetItemById(VARIABLE.Type.Id);
				if (cfgType != null)
				{
					VARIABLE.Type = cfgType;
				}

				// Attaches the runtime lists each key needs. loadSystemConfig later builds one
				// generated field group for each list that is non-null, so leaving a list null is
				// how a key does without that group.
				switch (VARIABLE.CfgKey)
				{
					case SearchConfigVO.ConfigKey.cfgKeyUser:
						VARIABLE.DynFldGroups = personProfiles;
						break;
					case SearchConfigVO.ConfigKey.Institution:
						VARIABLE.DynFldGroups = institutionProfiles;
						VARIABLE.Distributors = distributors;
						break;
					case SearchConfigVO.ConfigKey.Contract:
					case SearchConfigVO.ConfigKey.cfgKeyReport:
						// Contract and report configs get contract fields for both their own and
						// parent-contract columns, contract states, both cost center lists, and
						// person plus institution profiles merged by Union, which drops duplicates
						// by equality.
						VARIABLE.CoFields = pCoFields == null ? null : pCoFields;
						VARIABLE.CoFieldsParent = pCoFields == null ? null : pCoFields;
						VARIABLE.CoStates = pCoStates == null ? null : new System.Collections.ArrayList(pCoStates);
						VARIABLE.CostCenters = pCostCenters;
						VARIABLE.HistoricalCostCenters = pHistoricalCostCenters;
						VARIABLE.DynFldGroups = personProfiles.Union(institutionProfiles).ToList();
						break;
					case SearchConfigVO.ConfigKey.cfgKeyInstutitionsAndPersonsTogether:
						VARIABLE.DynFldGroups = personProfiles.Union(institutionProfiles).ToList();
						break;
					case SearchConfigVO.ConfigKey.TransferOrder:
						VARIABLE.DynFldGroups = institutionProfiles;
						VARIABLE.TOStates = pTOStates == null ? null : new System.Collections.ArrayList(pTOStates);
						VARIABLE.ProductProfiles =
							pProductProfiles == null ? null : new System.Collections.ArrayList(pProductProfiles);
						break;
					// For SalesData, person profiles are added only when the module setting shows
					// person detail, and transfer states are attached only when it shows them.
					case SearchConfigVO.ConfigKey.SalesData:
						VARIABLE.DynFldGroups = salesDataModuleSetting.ShowPersonDetail
							? personProfiles.Union(institutionProfiles).ToList()
							: institutionProfiles;
						VARIABLE.G2NTypes = pG2NTypes;
						VARIABLE.ProductProfiles =
							pProductProfiles == null ? null : new System.Collections.ArrayList(pProductProfiles);
						VARIABLE.ProductGroupTypesHistorical = productGroupTypes;
						if (salesDataModuleSetting.ShowTOStates)
						{
							// pTOStates must be non-null whenever ShowTOStates is on, because the
							// ArrayList constructor throws on a null collection.
							VARIABLE.TOStates = new System.Collections.ArrayList(pTOStates);
						}

						break;
					case SearchConfigVO.ConfigKey.cfgKeyCyclePlan:
						VARIABLE.DynFldGroups = personProfiles.Union(institutionProfiles).ToList();
						break;
					// GrossToNet states come from the static type list rather than from a
					// parameter.
					case SearchConfigVO.ConfigKey.GrossToNet:
						VARIABLE.DynFldGroups = institutionProfiles;
						VARIABLE.G2NStates = new System.Collections.ArrayList(
							StaticLists.DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List);
						VARIABLE.G2NProfiles = pGrossToNetProfiles == null
							? null
							: new System.Collections.ArrayList(pGrossToNetProfiles);
						break;
					case SearchConfigVO.ConfigKey.cfgKeySSDataAnalitic:
						VARIABLE.DynFldGroups = institutionProfiles;
						break;
					case SearchConfigVO.ConfigKey.cfgKeyProducts:
						VARIABLE.ProductProfiles =
							pProductProfiles == null ? null : new System.Collections.ArrayList(pProductProfiles);
						break;
					case SearchConfigVO.ConfigKey.Unknown:
						break;
					default:
						throw new ArgumentOutOfRangeException();
				}

				// loadConfig builds the system fields and sets IsLoaded before LoadXmlConfig
				// applies the stored XML. In the other order, ensureLoaded inside LoadXmlConfig
				// would call Load, which rebuilds the fields without this method's TOMS and group
				// box flag. The results stay on the list item, and the wrapper is dropped.
				SearchConfigBO dt = new SearchConfigBO(VARIABLE);
				dt.loadConfig(TOMS, bannedFields, roleList, showCoFieldsInSearchConfigInGroupboxes);
				dt.LoadXmlConfig(bannedFields);
			}

			// Adds a system default for every key other than Planner, limited to configKey when
			// given, that no stored config already uses. A stored config for a key always takes
			// the place of its default.
			foreach (SearchConfigVO.ConfigKey key in Enum.GetValues(typeof(SearchConfigVO.ConfigKey)))
			{
				if (key != SearchConfigVO.ConfigKey.Planner)
				{
					if (configKey == null || configKey == key)
					{
						if (list.All(cfg => cfg.CfgKey != key))
						{
							SearchConfigVO svo;
							// Defaults receive the same runtime lists as stored configs, with
							// these differences: only the merged-profile keys pass bannedFields,
							// and no TOMS or role list reaches CreateNewConfig.
							switch (key)
							{
								case SearchConfigVO.ConfigKey.cfgKeyUser:
									svo = CreateDefaultConfig(key, personProfiles, language);
									break;
								case SearchConfigVO.ConfigKey.Institution:
									svo = CreateDefaultConfig(key, institutionProfiles, language, null, null, null, null,
										null, null, distributors);
									break;
								case SearchConfigVO.ConfigKey.Contract:
								case SearchConfigVO.ConfigKey.cfgKeyReport:
									svo = CreateDefaultConfig(key, null, language, pCoFields, pCoStates, pCostCenters,
										pHistoricalCostCenters);
									break;
								case SearchConfigVO.ConfigKey.cfgKeyInstutitionsAndPersonsTogether:
								case SearchConfigVO.ConfigKey.cfgKeyCyclePlan:
									svo = CreateDefaultConfig(key,
										personProfiles.Union(institutionProfiles).ToList(), language,
										null, null, null, null, null, null, null, null, bannedFields);
									break;
								case SearchConfigVO.ConfigKey.TransferOrder:
									svo = CreateDefaultConfig(key, institutionProfiles, language, null, null, null, null,
										pTOStates, null, null, null, null, pProductProfiles);
									break;
								case SearchConfigVO.ConfigKey.SalesData:
									svo = CreateDefaultConfig(key,
										salesDataModuleSetting.ShowPersonDetail
											? personProfiles.Union(institutionProfiles).ToList()
											: institutionProfiles,
										language,
										null, null, null, null,
										salesDataModuleSetting.ShowTOStates ? pTOStates : null, null, null, pG2NTypes,
										null, pProductProfiles);
									break;
								case SearchConfigVO.ConfigKey.GrossToNet:
									svo = CreateDefaultConfig(key, institutionProfiles, language, null, null, null, null,
										null, null, null, null, null, null,
										StaticLists.DramerexTypeSL<G2NDiscountStateTypeVO>.Instance.List);
									break;
								case SearchConfigVO.ConfigKey.cfgKeySSDataAnalitic:
									svo = CreateDefaultConfig(key, institutionProfiles, language);
									break;
								case SearchConfigVO.ConfigKey.cfgKeyProducts:
									svo = CreateDefaultConfig(key, null, language, null, null, null, null, null, null,
										null, null, null, pProductProfiles);
									break;
								case SearchConfigVO.ConfigKey.Unknown:
									svo = CreateDefaultConfig(key, null, language);
									break;
								default:
									throw new ArgumentOutOfRangeException();
							}

							list.Add(svo);
						}
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Snapshot list of fields whose Hidden is false, in the current order of Values.Fields
		/// rather than by column position.
		/// </summary>
		public List<SearchConfigFieldVO> getVisibleFields()
		{
			return getFieldsFiltered(false);
		}

		/// <summary>
		/// Case-insensitive key lookup that upper-cases both sides. Returns the first match or
		/// null, so with duplicate keys the earlier field in Values.Fields wins.
		/// </summary>
		public SearchConfigFieldVO getFieldByKey(string pKey)
		{
			pKey = pKey.ToUpper();
			return Values.Fields.FirstOrDefault(f => f.Key.ToUpper().Equals(pKey));
		}

		public SearchConfigFieldVO getFieldById(Guid pId)
		{
			return Values.Fields.FirstOrDefault(f => f.Id == pId);
		}

		/// <summary>
		/// Returns the first field whose stored position equals pIndex, or null. Hidden fields
		/// renumbered to -1 match when pIndex is -1.
		/// </summary>
		public SearchConfigFieldVO getFieldByColumnPositionIndex(int pIndex)
		{
			return Values.Fields.FirstOrDefault(f => f.ColumnPositionIndex == pIndex);
		}

		/// <summary>
		/// Moves a visible field to position pIndex and shifts the fields in between by one.
		/// Example with visible A0 B1 C2 D3: moving B to 3 gives C1 D2 B3, and moving D to 1 gives
		/// D1 B2 C3. An out-of-range index, or an index held by no field, leaves everything
		/// unchanged.
		/// </summary>
		public void setFieldColumnPositionIndex(SearchConfigFieldVO pField, int pIndex)
		{
			if (pIndex < 0 || pIndex > LastColumnPositionIndex)
			{
				return;
			}

			if (getFieldByColumnPositionIndex(pIndex) == null)
			{
				return;
			}

			// New positions are collected first and applied afterwards because lookups go by
			// current position. Assigning inside the loop could let a later lookup find a field
			// that has just been moved onto that position.
			Dictionary<SearchConfigFieldVO, int> dfnis = new Dictionary<SearchConfigFieldVO, int>();

			if (pField.ColumnPositionIndex < pIndex)
			{
				for (int i = pField.ColumnPositionIndex + 1; i <= pIndex; i++)
				{
					SearchConfigFieldVO fld = getFieldByColumnPositionIndex(i);
					if (fld != null)
					{
						dfnis[fld] = i - 1;
					}
				}
			}
			else
			{
				for (int i = pIndex; i <= pField.ColumnPositionIndex - 1; i++)
				{
					SearchConfigFieldVO fld = getFieldByColumnPositionIndex(i);
					if (fld != null)
					{
						dfnis[fld] = i + 1;
					}
				}
			}

			foreach (var kvp in dfnis)
			{
				kvp.Key.ColumnPositionIndex = kvp.Value;
			}

			pField.ColumnPositionIndex = pIndex;

			// Renumbers visible fields 0..n-1 in position order, closing any gaps. OrderBy buffers
			// the whole sequence before yielding, so changing positions inside the loop does not
			// disturb the enumeration.
			int fixNum = 0;
			foreach (SearchConfigFieldVO tempFld in VisibleFields.OrderBy(f => f.ColumnPositionIndex))
			{
				tempFld.ColumnPositionIndex = fixNum++;
			}
		}

		/// <summary>
		/// Index of pField among the visible fields in list order. Sorting first makes list order
		/// follow the stored positions. Returns -1 for a hidden or unknown field.
		/// </summary>
		public int getFieldColumnPositionIndexCalculated(SearchConfigFieldVO pField, bool pSortArrayFirst)
		{
			if (pSortArrayFirst)
			{
				sortFieldsByColumnPositionIndex();
			}

			return getFieldsFiltered(false).IndexOf(pField);
		}

		public void sortFieldsByColumnPositionIndex()
		{
			Values.Fields.Sort(new SearchConfigFieldVO.FieldSortColumnPositionIndexComparer());
		}

		public void sortFieldsBySortOrder()
		{
			Values.Fields.Sort(new SearchConfigFieldVO.FieldSortOrderComparer());
		}

		public void sortGroupsBySortOrder()
		{
			Values.Groups.Sort(new GroupSortOrderComparer());
		}

		/// <summary>
		/// Sorts by position and then sets each visible field to its rank, so positions 0, 3 and 7
		/// become 0, 1 and 2. Every hidden field is set to -1.
		/// </summary>
		public void updateFieldsColumnPositionIndex()
		{
			sortFieldsByColumnPositionIndex();
			foreach (SearchConfigFieldVO fld in getFieldsFiltered(false))
			{
				fld.ColumnPositionIndex = getFieldColumnPositionIndexCalculated(fld, false);
			}

			foreach (SearchConfigFieldVO fld in getFieldsFiltered(true))
			{
				fld.ColumnPositionIndex = -1;
			}
		}

		public bool Save(UserVO pChangeUser)
		{
			return Save(pChangeUser, true);
		}

		/// <summary>
		/// With pSaveConfig true, Values.Data is rebuilt from the current fields first, so the
		/// stored XML matches the current layout. With false, the existing Data is stored as it is.
		/// </summary>
		public bool Save(UserVO pChangeUser, bool pSaveConfig)
		{
			if (pSaveConfig)
			{
				saveXmlConfig();
			}

			return SearchConfigDO.Instance.save(Values, pChangeUser);
		}


		/// <summary>
		/// Fetches the stored row into Values and returns Find's result. When the row is found, the
		/// type is resolved from the static list, CfgKey is derived from the type key, and groups
		/// and fields are cleared so a reload does not duplicate them. The system definition and
		/// the stored XML are then applied. On false no fields are rebuilt.
		/// </summary>
		public bool Load(List<string> bannedFields = null, bool includeDeactivated = false,
			List<RoleVO> roleList = null)
		{
			bool retValue = SearchConfigDO.Instance.Find(Values, includeDeactivated);

			if (retValue)
			{
				if (Values.Period != null)
				{
					new PeriodBO(Values.Period).ensureLoaded();
				}

				var cfgType = StaticLists.DramerexTypeSL<SearchConfigTypeVO>.Instance.GetItemById(Values.Type.Id);
				if (cfgType != null)
				{
					Values.Type = cfgType;
				}

				// CfgKey is re-derived from the stored type on every load, so the field set
				// follows the type rather than any key set on Values beforehand.
				Values.CfgKey = SearchConfigVO.mapStrToConfigKey(Values.Type.TypeKey);

				Values.Groups.Clear();
				Values.Fields.Clear();
				TransferOrdersModuleSetting TOMS = null;

				// Only TransferOrder configs read the transfer order module setting, which
				// supplies caption translations and the day-column option. It is read through the
				// setting cache.
				if (Values.CfgKey == SearchConfigVO.ConfigKey.TransferOrder)
				{
					TOMS = new TransferOrdersModuleSetting();
					FindSettingOnce(TOMS, TOMS.SettingsKey);
				}

				loadConfig(TOMS, bannedFields, roleList);
				LoadXmlConfig(bannedFields);
			}

			return retValue;
		}

		public static bool SyncSave(SearchConfigVO pVO)
		{
			return SearchConfigDO.Instance.SyncSave(pVO);
		}

		public static bool SyncSave(DataRow pData)
		{
			return SearchConfigDO.Instance.SyncSave(pData);
		}

		/// <summary>
		/// Writes the root flags as attributes, the old version id as a sub-node, each non-hidden
		/// field through its field BO, and the pivot configuration. LoadXmlConfig reads the same
		/// names back. Hidden fields are not written, so on load they keep the state the system
		/// definition gave them.
		/// </summary>
		private void saveXmlConfig()
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml("<config></config>");
			XmlNode root = xmlDoc.SelectSingleNode("/config");
			XmlHelper.setNodeAttribute(root, "default", Values.IsDefault);
			XmlHelper.setNodeAttribute(root, "showAllExpenses", Values.ShowAllExpenses);
			XmlHelper.setNodeAttribute(root, "showAllContracts", Values.ShowAllContracts);
			XmlHelper.setNodeAttribute(root, "targetGroupOnly", Values.TargetGroupOnly);
			XmlHelper.setNodeAttribute(root, "versionForPrint", Values.VersionForPrint);
			XmlHelper.setNodeAttribute(root, "hideEmptyRows", Values.NoEmptyRows);
			XmlHelper.setNodeAttribute(root, "columnDefiningRowColor", Values.ColumnDefiningRowColor);
			XmlHelper.setNodeAttribute(root, "onlyForTGSearch", Values.IsForTGSearchOnly);

			// Guid.Empty means there is no old version, and then the sub-node is omitted.
			if (Values.OldVersionId != Guid.Empty)
			{
				XmlHelper.setNodeSubNodeValue(root, "oldVersionId", Values.OldVersionId.ToString());
			}

			XmlNode fieldsNode = xmlDoc.CreateNode(XmlNodeType.Element, "fields", "");
			root.AppendChild(fieldsNode);
			foreach (SearchConfigFieldVO fld in Values.Fields)
			{
				if (!fld.Hidden)
				{
					XmlNode fieldNode = xmlDoc.CreateNode(XmlNodeType.Element, "field", "");
					SearchConfigFieldBO.GetProperBO(fld).saveUserConfigXml(fieldNode);
					fieldsNode.AppendChild(fieldNode);
				}
			}

			if (!string.IsNullOrWhiteSpace(Values.PivotTableConfiguration))
			{
				var pivotTableNode = xmlDoc.CreateNode(XmlNodeType.Element, PivotTableConfigKey, "");
				// CDATA keeps the pivot text verbatim whatever markup characters it contains, and
				// LoadXmlConfig reads it back through InnerText.
				var cDataNode = xmlDoc.CreateCDataSection(Values.PivotTableConfiguration);
				pivotTableNode.AppendChild(cDataNode);
				root.AppendChild(pivotTableNode);
			}

			Values.Data = xmlDoc;
		}


		/// <summary>
		/// Deletes the user, user group and org unit assignments before the config row itself.
		/// </summary>
		public bool Delete(UserVO pChangeUser)
		{
			foreach (SearchConfigUserVO scuvo in Values.Users)
			{
				new SearchConfigUserBO(scuvo).Delete(pChangeUser);
			}

			foreach (SearchConfigUserGroupVO scugvo in Values.UserGroups)
			{
				new SearchConfigUserGroupBO(scugvo).Delete(pChangeUser);
			}

			foreach (SearchConfigOrgUnitVO scousvo in Values.OrgUnits)
			{
				new SearchConfigOrgUnitBO(scousvo).Delete(pChangeUser);
			}

			return SearchConfigDO.Instance.delete(Values, pChangeUser);
		}

		public DataSet TMSearch(IEnumerable<UserVO> searchUsers, IValueObject singleVO = null,
			bool isDistrictSearch = false, bool showProposedCyclePlans = false)
		{
			return SearchConfigDO.Instance.TMSearch(Values, searchUsers, singleVO, isDistrictSearch, showProposedCyclePlans);
		}

		/// <summary>
		/// Only the search area's Id is passed on, so pSearchArea must be non-null.
		/// </summary>
		public DataSet TMReportSearch(OrgUnitVO pSearchArea)
		{
			return SearchConfigDO.Instance.TMReportSearch(Values, pSearchArea.Id);
		}

		/// <summary>
		/// Applies the user XML stored in Values.Data on top of the fields built from the system
		/// definition. Root attributes set the config flags. Each existing field with a matching
		/// fields/field entry loads its user settings. A fixed set of keys and the CALC_, TM_ and
		/// CPI_ entries are built from their XML, and the pivot configuration is restored. Any
		/// exception, including a null Data, is rethrown as BaseException with the original as
		/// inner exception.
		/// </summary>
		private void LoadXmlConfig(List<string> bannedFields)
		{
			XmlDocument xmlDoc = Values.Data;

			try
			{
				XmlNode root = xmlDoc.SelectSingleNode("/config");
				Values.IsDefault = XmlHelper.getNodeYesNoAttributeValue(root, "default");
				Values.ShowAllExpenses = XmlHelper.getNodeYesNoAttributeValue(root, "showAllExpenses");
				Values.ShowAllContracts = XmlHelper.getNodeYesNoAttributeValue(root, "showAllContracts");
				Values.TargetGroupOnly = XmlHelper.getNodeYesNoAttributeValue(root, "targetGroupOnly");
				Values.VersionForPrint = XmlHelper.getNodeYesNoAttributeValue(root, "versionForPrint");
				Values.NoEmptyRows = XmlHelper.getNodeYesNoAttributeValue(root, "hideEmptyRows");
				Values.OldVersionId = XmlHelper.getNodeSubNodeValueGuid(root, "oldVersionId");
				Values.ColumnDefiningRowColor =
					XmlHelper.getNodeStringAttributeValue(root, "columnDefiningRowColor");
				Values.IsForTGSearchOnly = XmlHelper.getNodeYesNoAttributeValue(root, "onlyForTGSearch");
				// Normally does nothing because loadConfig has already set IsLoaded. It only loads
				// when this runs on a config that was never built.
				ensureLoaded(bannedFields);
				foreach (SearchConfigFieldVO fld in Values.Fields)
				{
					// Matches on the exact key attribute. Fields without a saved entry keep their
					// state from the system definition, which is hidden when built with the hide
					// flag.
					XmlNode config =
						root.SelectSingleNode("fields/field[@key='" + fld.Key + "']");
					if (config != null)
					{
						SearchConfigFieldBO bo = new SearchConfigFieldBO(fld);
						bo.loadFromUserConfigXml(config);
					}
				}

				// When the saved XML has an entry for one of these five keys, a new field is built
				// from that entry, its key is set explicitly, and it is appended to Values.Fields.
				XmlNode fullConfig =
					root.SelectSingleNode("fields/field[@key='FREQUENCY']");
				if (fullConfig != null)
				{
					SearchConfigFieldBO fBo = new SearchConfigFieldBO(Values);
					fBo.Values.Key = "FREQUENCY";
					fBo.loadFromUserConfigXml(fullConfig);
					Values.Fields.Add(fBo.Values);
				}

				fullConfig =
					root.SelectSingleNode("fields/field[@key='LASTVISIT']");
				if (fullConfig != null)
				{
					SearchConfigFieldBO fBo = new SearchConfigFieldBO(Values);
					fBo.Values.Key = "LASTVISIT";
					fBo.loadFromUserConfigXml(fullConfig);
					Values.Fields.Add(fBo.Values);
				}

				fullConfig =
					root.SelectSingleNode("fields/field[@key='SINCE_LAST_VISIT']");
				if (fullConfig != null)
				{
					SearchConfigFieldBO fBo = new SearchConfigFieldBO(Values);
					fBo.Values.Key = "SINCE_LAST_VISIT";
					fBo.loadFromUserConfigXml(fullConfig);
					Values.Fields.Add(fBo.Values);
				}

				fullConfig =
					root.SelectSingleNode("fields/field[@key='ESTIMATE']");
				if (fullConfig != null)
				{
					SearchConfigFieldBO fBo = new SearchConfigFieldBO(Values);
					fBo.Values.Key = "ESTIMATE";
					fBo.loadFromUserConfigXml(fullConfig);
					Values.Fields.Add(fBo.Values);
				}

				fullConfig =
					root.SelectSingleNode("fields/field[@key='DELTA']");
				if (fullConfig != null)
				{
					SearchConfigFieldBO fBo = new SearchConfigFieldBO(Values);
					fBo.Values.Key = "DELTA";
					fBo.loadFromUserConfigXml(fullConfig);
					Values.Fields.Add(fBo.Values);
				}

				// Saved entries are sorted by key prefix. CALC_ keys, and TM_ keys whose
				// field-type is calculated, become calculated fields. Other TM_ keys and CPI_ keys
				// become TM fields, and all remaining keys are ignored here.
				var xmlNodeList = root.SelectNodes("fields/field");
				foreach (XmlNode fieldConf in xmlNodeList)
				{
					var key = XmlHelper.getNodeStringAttributeValue(fieldConf, "key");
					var fieldType = XmlHelper.getNodeStringAttributeValue(fieldConf, "field-type");
					// && binds tighter than ||. Example: TM_X marked calculated is loaded as a
					// calculated field and renamed CALC_X, TM_X without that type stays a TM
					// field, and CPI_NOTE becomes a TM field.
					if (key.StartsWith("CALC_")
					    || key.StartsWith("TM_") && fieldType.Equals("calculated"))
					{
						var calcField = new SearchConfigCalcFieldBO(Values);
						calcField.loadFromUserConfigXml(fieldConf);

						// TM workaround, because of search config with calc field
						if (key.StartsWith("TM_"))
						{
							var newKey = key.Replace("TM_", "CALC_");
							calcField.Values.Key = newKey;
						}
					}
					else if (key.StartsWith("TM_") || key.StartsWith("CPI_"))
					{
						var tmField = new SearchConfigTMFieldBO(Values);
						tmField.loadFromUserConfigXml(fieldConf);
					}
				}

				// Restores position order after the additions above, so list order matches the
				// column order.
				sortFieldsByColumnPositionIndex();

				// The pivot configuration is optional. When the element is absent,
				// PivotTableConfiguration is left as it was.
				fullConfig =
					root.SelectSingleNode(PivotTableConfigKey);
				if (fullConfig != null)
				{
					this.Values.PivotTableConfiguration = fullConfig.InnerText;
				}
			}
			catch (Exception e)
			{
				throw new BaseException("Invalid config definition!", e);
			}
		}

		/// <summary>
		/// Creates a new config for cfgKey with every built field hidden, then turns it into the
		/// default user config by showing the key's default fields in order. No TOMS or role list
		/// is passed on. As a result the transfer order day columns, caption translations and
		/// change-user columns are not produced, and no role filtering applies to system fields.
		/// </summary>
		public static SearchConfigVO CreateDefaultConfig(SearchConfigVO.ConfigKey cfgKey,
			List<DynFldGroupVO> dynFldGroups = null, string language = "en",
			List<CoFieldVO> coFields = null, List<CoStateTypeVO> coStates = null, System.Collections.ArrayList costCenters = null,
			System.Collections.ArrayList historialCostCenter = null,
			List<TOtemplateInstanceStateTypeVO> toStates =
				null, List<ActivityStateTypeVO> activityStates = null,
			List<DistributorVO> distributors = null, Dictionary<TypeVO, int> pG2NTypes = null,
			List<string> bannedFields = null, List<UserProfileItemVO> pProductProfiles = null,
			List<G2NDiscountStateTypeVO> pG2NStates = null)
		{
			var svo =
				CreateNewConfig(cfgKey, dynFldGroups, language, coFields, coStates, costCenters, historialCostCenter,
					toStates, activityStates, null, distributors, pG2NTypes, bannedFields, pProductProfiles, pG2NStates);
			new SearchConfigBO(svo).loadDefaultUserConfig();

			return svo;
		}

		/// <summary>
		/// Builds an unsaved config in memory. Each supplied list is copied into Values, and a null
		/// list stays null, which skips that generated group. The config then gets a fresh Id and
		/// the default field keys for its key. All fields are built hidden through
		/// loadSystemConfig, and the config is marked loaded so later ensureLoaded calls do not
		/// reach storage.
		/// </summary>
		public static SearchConfigVO CreateNewConfig(SearchConfigVO.ConfigKey cfgKey,
			List<DynFldGroupVO> dynFldGroups = null, string language = "en",
			List<CoFieldVO> coFields = null, List<CoStateTypeVO> coStates = null, System.Collections.ArrayList costCenters = null,
			System.Collections.ArrayList historicalCostCenters = null,
			List<TOtemplateInstanceStateTypeVO> toStates =
				null, List<ActivityStateTypeVO> activityStates = null,
			TransferOrdersModuleSetting TOMS = null, List<DistributorVO> distributors = null,
			Dictionary<TypeVO, int> pG2NTypes = null,
			List<string> bannedFields = null, List<UserProfileItemVO> pProductProfiles = null,
			List<G2NDiscountStateTypeVO> pG2NStates = null, List<RoleVO> roleList = null,
			List<UserProfileItemVO> pGrossToNetProfiles = null,
			bool showCoFieldsInSearchConfigInGroupboxes = false)
		{
			SearchConfigVO vo = new SearchConfigVO(cfgKey, dynFldGroups);
			vo.Language = language;
			vo.CoFields = coFields == null ? null : coFields;
			vo.CoFieldsParent = coFields == null ? null : coFields;
			vo.CoStates = coStates == null ? null : new System.Collections.ArrayList(coStates);
			vo.CostCenters = costCenters;
			vo.HistoricalCostCenters = historicalCostCenters;
			vo.TOStates = toStates == null ? null : new System.Collections.ArrayList(toStates);
			vo.ActivityStates = activityStates == null ? null : new System.Collections.ArrayList(activityStates);
			vo.Distributors = distributors;
			vo.G2NTypes = pG2NTypes;
			vo.G2NStates = pG2NStates == null ? null : new System.Collections.ArrayList(pG2NStates);
			vo.ProductProfiles = pProductProfiles == null ? null : new System.Collections.ArrayList(pProductProfiles);
			vo.G2NProfiles = pGrossToNetProfiles == null ? null : new System.Collections.ArrayList(pGrossToNetProfiles);
			SearchConfigBO dt = new SearchConfigBO(vo);
			vo.Id = Guid.NewGuid();
			// DefaultFieldKeys only lists keys; they take effect when loadDefaultUserConfig shows
			// them.
			dt.LoadDefaultFieldKeys();
			dt.loadSystemConfig(true, TOMS, bannedFields, roleList, showCoFieldsInSearchConfigInGroupboxes);
			vo.IsLoaded = true;
			return vo;
		}

		/// <summary>
		/// Returns a config for cfgKey with the enabled system fields visible, built once and
		/// cached in MSConfigs. Unlike loadSystemConfig, it adds no generated groups, applies no
		/// banned fields or roles, and does not map cfgKeyReport to Contract. Returns null when the
		/// definition has no /config/fields node. That null root stays cached in SystemConfigs, so
		/// later calls return null without reading the setting again.
		/// </summary>
		public static SearchConfigBO GetMSConfig(SearchConfigVO.ConfigKey cfgKey, string language = "en")
		{
			SearchConfigBO retVal = null;
			if (!MSConfigs.TryGetValue(cfgKey, out retVal))
			{
				SearchConfigVO vo = new SearchConfigVO(cfgKey);
				vo.Language = language;

				retVal = new SearchConfigBO(vo);
				vo.Id = Guid.NewGuid();

				
				XmlNode msRoot = null;
				if (!SystemConfigs.TryGetValue(cfgKey,out msRoot)) {
					msRoot = loadXmlRoot(cfgKey);
					SystemConfigs.Add(cfgKey, msRoot);
				}

				if (msRoot == null)
				{
					return null;
				}

				retVal.loadGroups(msRoot, false);

				vo.IsLoaded = true;

				MSConfigs.Add(cfgKey, retVal);
			}

			return retVal;
		}

		/// <summary>
		/// Find instance of ModuleSettingVO only once from data base
		/// and then only use cached data
		/// 
		/// The SystemSettings are constant for the whole duration of the client application 
		/// session so there is no need to fetch them from DB all the time. 
		/// </summary>
		/// <param name="vo">Type of module setting (derived from ModuleSettingVO)</param>
		/// <param name="key">key of the module setting</param>
		/// <returns>True if data for the key exist otherwise False</returns>
		private static bool FindSettingOnce(ModuleSettingVO vo, string key)
		{
			// try the data cache
			if (SettingsData.TryGetValue(key, out string xmlData))
			{
				// null value in cache means that given setting doesn't exist in DB
				if (xmlData == null)
				{
					return false;
				}

				vo.Data = XDocument.Parse(xmlData);
				return true;
			}

			// cache search failed: search in DB and cache the result
			var retVal = new ModuleSettingBO(vo).FindByKey(key);
			// The XML is cached as a string and reparsed on each hit, so every caller's setting
			// object gets its own XDocument. If two lookups race, TryAdd keeps the value that was
			// added first.
			SettingsData.TryAdd(key, retVal ? vo.Data.ToString(SaveOptions.DisableFormatting) : null);

			return retVal;
		}

		/// <summary>
		/// Reads the module setting named for cfgKey and loads its XDocument into an XmlDocument.
		/// It then applies customer overrides and returns the /config/fields node, or null when
		/// there is none.
		/// </summary>
		private static XmlNode loadXmlRoot(SearchConfigVO.ConfigKey cfgKey)
		{
			ModuleSettingBO msBo = new ModuleSettingBO();
			var key = SearchConfigVO.mapConfigKeyToStr(cfgKey);
			msBo.FindByKey(key);
			XmlDocument root = new XmlDocument();
			using (var reader = msBo.Values.Data.CreateReader())
			{
				root.Load(reader);
			}

			var retVal = root as XmlNode;
			TryCustomerOverride(key, retVal);
			retVal = retVal.SelectSingleNode("/config/fields");
			return retVal;
		}

		/// <summary>
		/// Builds the system and generated fields hidden, then marks Values loaded. The flag is
		/// what stops ensureLoaded inside LoadXmlConfig from calling Load again.
		/// </summary>
		private void loadConfig(TransferOrdersModuleSetting TOMS, List<string> bannedFields,
			List<RoleVO> roleList, bool showCoFieldsInSearchConfigGroupboxes = false)
		{
			loadSystemConfig(true, TOMS, bannedFields, roleList, showCoFieldsInSearchConfigGroupboxes);
			Values.IsLoaded = true;
		}

		/// <summary>
		/// Returns the cached /config/fields node for cfgKey, reading it and applying overrides on
		/// first use. Contract and cfgKeyReport share the Contract definition, so both keys build
		/// from the same setting and cache entry.
		/// </summary>
		public static XmlNode LoadSystemConfig(SearchConfigVO.ConfigKey cfgKey)
		{
			var cfgKey2 =
				(cfgKey == SearchConfigVO.ConfigKey.Contract || cfgKey == SearchConfigVO.ConfigKey.cfgKeyReport)
					? SearchConfigVO.ConfigKey.Contract
					: cfgKey;
			XmlNode retVal = null;
			if (!SystemConfigs.TryGetValue(cfgKey2, out retVal))
			{
				ModuleSettingBO msBo = new ModuleSettingBO();
				var key = SearchConfigVO.mapConfigKeyToStr(cfgKey2);
				msBo.FindByKey(key);
				XmlDocument root = new XmlDocument();
				using (var reader = msBo.Values.Data.CreateReader())
				{
					root.Load(reader);
				}

				retVal = root;
				TryCustomerOverride(key, retVal);
				retVal = retVal.SelectSingleNode("/config/fields");
				SystemConfigs.Add(cfgKey2, retVal);
			}

			return retVal;
		}

		/// <summary>
		/// Builds all fields for Values.CfgKey in a fixed order. Static groups from the system
		/// definition come first, then one generated group per runtime list present on Values, then
		/// the transfer order caption translations, and finally the position renumbering. Returns
		/// without adding anything when the definition has no fields node. With pHideAllFields
		/// true, every field built here is hidden and ends at position -1.
		/// </summary>
		public void loadSystemConfig(bool pHideAllFields, TransferOrdersModuleSetting TOMS,
			List<string> bannedFields, List<RoleVO> roleList,
			bool showCoFieldsInSearchConfigGroupboxes = false)
		{
			XmlNode msRoot = LoadSystemConfig(Values.CfgKey);
			if (msRoot == null)
			{
				return;
			}

			loadGroups(msRoot, pHideAllFields, bannedFields, roleList);

			if (Values.DynFldGroups != null)
			{
				loadDynFldGroups(pHideAllFields);
			}

			// Contract fields need the contract override setting, whose HideDynFields list
			// suppresses fields. It is read through the setting cache, and when it is not found
			// the object is passed on as created.
			if (Values.CoFields != null)
			{
				var cfg = "CFG_CONTRACT_OVERRIDE";
				var vo = new SearchConfigOverrideModuleSetting();
				FindSettingOnce(vo, cfg);
				loadCoFields(pHideAllFields, vo, showCoFieldsInSearchConfigGroupboxes);
			}

			if (Values.CoStates != null)
			{
				loadCoStates(pHideAllFields);
			}

			if (Values.ActivityStates != null)
			{
				loadActivityStates(pHideAllFields);
			}

			if (Values.TOStates != null)
			{
				loadTOStates(pHideAllFields, TOMS, roleList);
			}

			if (Values.CostCenters != null)
			{
				loadCostCenters(pHideAllFields);
			}

			if (Values.HistoricalCostCenters != null)
			{
				loadHistoricalCostCenters(pHideAllFields);
			}

			if (Values.Distributors != null)
			{
				LoadDistributors(pHideAllFields);
			}

			if (Values.G2NTypes != null)
			{
				LoadG2NTypes(pHideAllFields);
			}

			if (Values.IncludeCyclePlan)
			{
				loadCyclePlan(pHideAllFields);
			}

			if (Values.ProductProfiles != null)
			{
				loadUniversalProfiles(pHideAllFields, false);
			}

			// Period type columns are added only for SalesData and TransferOrder, regardless of
			// which runtime lists are present.
			if (Values.CfgKey == SearchConfigVO.ConfigKey.SalesData ||
			    Values.CfgKey == SearchConfigVO.ConfigKey.TransferOrder)
			{
				LoadPeriodTypes(pHideAllFields);
			}

			if (Values.G2NStates != null)
			{
				loadG2NStates(pHideAllFields);
			}

			if (Values.G2NProfiles != null)
			{
				loadUniversalProfiles(pHideAllFields, true);
			}

			if (Values.ProductGroupTypesHistorical != null)
			{
				LoadProductGroupTypesHistorical(pHideAllFields);
			}

			// Transfer order captions are replaced by the module setting's translations, and keys
			// that match no field are ignored. This runs after all groups are built, so generated
			// fields can be renamed too.
			if (TOMS != null && TOMS.SearchColumnTranslations != null && TOMS.SearchColumnTranslations.Count > 0 &&
			    Values.CfgKey == SearchConfigVO.ConfigKey.TransferOrder)
			{
				foreach (SearchColumnTranslation sel in TOMS.SearchColumnTranslations)
				{
					var fld = getFieldByKey(sel.Key);
					if (fld != null)
					{
						fld.Caption = sel.Value;
					}
				}
			}

			// Renumbering runs last so that positions cover every field added above.
			updateFieldsColumnPositionIndex();
		}

		/// <summary>
		/// Adds the cycle plan item columns under a group sorted at 101. Captions come from shared
		/// strings keyed by each item key, with the text in CyclePlanItems as fallback.
		/// </summary>
		private void loadCyclePlan(bool hideAllFields)
		{
			var group = new SearchConfigGroupVO(Values);
			group.Key = "CyclePlanItemsGroup";
			group.SortOrder = 101;
			group.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("groupCyclePlanItemsGroup", "Cycle Plan Items");
			group.Description = group.Caption;
			foreach (var cpi in CyclePlanItems.Select(cpi => new KeyValuePair<string, string>(cpi.Key, Seltevan.Common.Utils.SharedStringsHelper.Text(cpi.Key, cpi.Value))))
			{
				var fld = new SearchConfigTMFieldVO(Values);
				fld.Key = cpi.Key;
				fld.Caption = cpi.Value;
				fld.Description = cpi.Value;
				fld.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.CyclePlanDetail;
				if (hideAllFields)
				{
					fld.Hidden = true;
				}
			}
		} 
		
		/// <summary>
		/// Adds one PERIOD_ column per period type, ordered by type name. Known type keys get a
		/// translated caption, and any other key shows its type name. Example: type key MONTH gives
		/// field PERIOD_MONTH, captioned by the optMonth string.
		/// </summary>
		private void LoadPeriodTypes(bool hideAllFields)
		{
			SearchConfigGroupVO group = new SearchConfigGroupVO(Values);
			group.Key = "PeriodTypesGroup";
			group.SortOrder = 101;
			group.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("txtPeriods", "Period types");
			group.Description = group.Caption;
			foreach (PeriodTypeVO newType in StaticLists.DramerexTypeSL<PeriodTypeVO>.Instance.List.OrderBy(p => p.TypeName))
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values, group);
				fld.Key = "PERIOD_" + newType.TypeKey;
				var type = "";
				switch (newType.TypeKey)
				{
					case "WEEK":
						type = Seltevan.Common.Utils.SharedStringsHelper.Text("optWeek", "Week");
						break;
					case "MONTH":
						type = Seltevan.Common.Utils.SharedStringsHelper.Text("optMonth", "Month");
						break;
					case "QUARTER":
						type = Seltevan.Common.Utils.SharedStringsHelper.Text("optQuarter", "Quarter");
						break;
					case "CYCLE":
						type = Seltevan.Common.Utils.SharedStringsHelper.Text("optCycle", "Cycle");
						break;
					case "YEAR":
						type = Seltevan.Common.Utils.SharedStringsHelper.Text("optYear", "Year");
						break;
					case "HALFMONTH":
						type = Seltevan.Common.Utils.SharedStringsHelper.Text("optHalfMonth", "HalfMonth");
						break;
					default:
						type = newType.TypeName;
						break;
				}

				fld.Caption = type;
				fld.Description = type;
				fld.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.SecondaryModuleField;
				if (hideAllFields)
				{
					fld.Hidden = true;
				}
			}
		}

		/// <summary>
		/// One column per distributor, keyed DC_ plus the upper-case distributor id.
		/// </summary>
		private void LoadDistributors(bool hideAllFields)
		{
			SearchConfigGroupVO group = new SearchConfigGroupVO(Values);
			group.Key = "DistributorCodesGroup";
			group.SortOrder = 90;
			group.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("tabSdpMapping", "Distributor's codes");
			group.Description = group.Caption;
			foreach (DistributorVO dvo in Values.Distributors)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values, group);
				fld.Key = "DC_" + dvo.Id.ToString().ToUpperInvariant();
				fld.Caption = dvo.Name;
				fld.Description = dvo.Name;
				fld.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.InstitutionSdpMapping;
				if (hideAllFields)
				{
					fld.Hidden = true;
				}
			}
		}

		/// <summary>
		/// One column per G2N type, keyed DISCOUNT_ plus the type's int value plus _0690, so a
		/// value of 3 gives DISCOUNT_3_0690. Four fixed columns follow, with total, net sales, name
		/// and average price captions. They share the group and the hide flag.
		/// </summary>
		private void LoadG2NTypes(bool hideAllFields)
		{
			SearchConfigGroupVO group = new SearchConfigGroupVO(Values);
			group.Key = "G2NTypesGroup";
			group.SortOrder = 100;
			group.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("tabG2NTypes", "G2N Types");
			group.Description = group.Caption;
			foreach (KeyValuePair<TypeVO, int> kvp in Values.G2NTypes)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values, group);
				fld.Key = "DISCOUNT_" + kvp.Value.ToString() + "_0690";
				fld.Caption = kvp.Key.TypeName;
				fld.Description = kvp.Key.TypeName;
				fld.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.G2NDetail;
				if (hideAllFields)
				{
					fld.Hidden = true;
				}
			}
			
			SearchConfigFieldVO fld2 = new SearchConfigFieldVO(Values, group);
			fld2.Key = "DISCOUNT_TOTAL_0690";
			fld2.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("srchG2NTotal", "G2N Total");
			fld2.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("srchG2NTotal", "G2N Total");
			fld2.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.G2NDetail;

			if (hideAllFields)
			{
				fld2.Hidden = true;
			}
			
			SearchConfigFieldVO fld3 = new SearchConfigFieldVO(Values, group);
			fld3.Key = "NET_SALES_TOTAL_0690";
			fld3.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("srchG2NTotalNet", "Net Sales");
			fld3.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("srchG2NTotalNet", "Net Sales");
			fld3.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.G2NDetail;

			if (hideAllFields)
			{
				fld3.Hidden = true;
			}
			
			SearchConfigFieldVO fld4 = new SearchConfigFieldVO(Values, group);
			fld4.Key = "NAME_0680";
			fld4.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("srchG2NDiscountName", "G2N Name");
			fld4.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("srchG2NDiscountNameDescr", "G2N Name");
			fld4.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.G2NDetail;

			if (hideAllFields)
			{
				fld4.Hidden = true;
			}
			
			SearchConfigFieldVO fld5 = new SearchConfigFieldVO(Values, group);
			fld5.Key = "AvgSalesPrice";
			fld5.Caption = global::dalnetix.Client.Win.SharedStrings.Resources.Strings.srchG2NAvgSalesPrice;
			fld5.Description = global::dalnetix.Client.Win.SharedStrings.Resources.Strings.srchG2NAvgSalesPriceDescr;
			fld5.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.G2NDetail;

			if (hideAllFields)
			{
				fld5.Hidden = true;
			}
		}

		/// <summary>
		/// Patches the definition in place from the setting named key plus _OVERRIDE, whose entries
		/// map an XPath to a value. Matched elements get the value as inner text, and matched
		/// attributes get it as their value. When nothing matches and the last path step is an
		/// attribute, that attribute is set on every element matched by the rest of the path.
		/// Errors are logged and swallowed, leaving entries already applied in place.
		/// </summary>
		private static void TryCustomerOverride(string key, XmlNode root)
		{
			try
			{
				key += "_OVERRIDE";
				var vo = new SearchConfigOverrideModuleSetting();
				ModuleSettingBO bo = new ModuleSettingBO(vo);
				var foundOverrideData = bo.FindByKey(key);
				if (!foundOverrideData)
				{
					return;
				}

				foreach (var kvp in vo.List)
				{
					var elements = root.SelectNodes(kvp.Key);
					if (elements != null)
					{
						int cnt = 0;
						foreach (var elm in elements.OfType<XmlElement>())
						{
							elm.InnerText = kvp.Value;
							cnt++;
						}

						foreach (var elm in elements.OfType<XmlAttribute>())
						{
							elm.Value = kvp.Value;
							cnt++;
						}

						if (cnt == 0)
						{
							// Example: for config/fields/group[@key='X']/@caption with no existing
							// caption, the last step is @caption, so every element matched by
							// config/fields/group[@key='X'] gets a caption attribute with the
							// value.
							string att = kvp.Key.Split('/').Last();
							if (att.StartsWith("@"))
							{
								var part = kvp.Key.Replace("/" + att, "");
								att = att.Substring(1);
								var node = root.SelectNodes(part);
								foreach (var elm in node.OfType<XmlElement>())
								{
									elm.SetAttribute(att, kvp.Value);
									cnt++;
								}
							}
							else
							{
								break;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Log.Error(e, e.Message);
			}
		}

		/// <summary>
		/// Builds contract field columns and their parent-contract copies. Without group boxes, all
		/// fields go into one group at sort order 5 and one parent group at 6. With group boxes,
		/// each box gets its own pair. Own groups start at 10 in box order and parent groups come
		/// after all own groups, so boxes A and B give own groups 10 and 11 and parent groups 12
		/// and 13.
		/// </summary>
		private void loadCoFields(bool pHideAllFields, SearchConfigOverrideModuleSetting ms, bool showCoFieldsInSearchConfigGroupboxes = false)
		{
			SearchConfigGroupVO grp = null;
			SearchConfigGroupVO grpParent = null;

			if (!showCoFieldsInSearchConfigGroupboxes)
			{
				grp = new SearchConfigGroupVO(Values);
				grp.Key = "CoFieldGroup";
				grp.SortOrder = 5;
				grp.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFields", "Contract Fields");
				grp.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFieldsDesc",
					"Group of all available dynamic contract fields");

				grpParent = new SearchConfigGroupVO(Values);
				grpParent.Key = "CoFieldParentGroup";
				grpParent.SortOrder = 6;
				grpParent.Caption =
					Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFieldsParent",
						"Contract Fields From Parent Contract");
				grpParent.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFieldsDesc",
					"Group of all available dynamic contract fields");

				foreach (CoFieldVO cof in Values.CoFields)
				{
					loadCoField(cof, grp, grpParent, ms, pHideAllFields);
				}
			}
			else
			{
				int sortOrderOffset = 0;

				int sortOrderOffsetParent = Values.CoFields.GroupBy(c => c.GroupBox).Count();

				foreach (var groupBox in Values.CoFields.GroupBy(c => c.GroupBox).OrderBy(c => c.Key))
				{
					grp = new SearchConfigGroupVO(Values);
					grp.Key = "CoFieldGroup" + groupBox.Key;
					grp.SortOrder = 10 + sortOrderOffset;
					grp.Caption = string.Format(Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFields_Groupbox", "Contract Fields - {0}"), groupBox.Key);
					grp.Description = string.Format(Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFieldsDesc_Groupbox", "Group of all available dynamic contract fields in {0}"),
						groupBox.Key);

					grpParent = new SearchConfigGroupVO(Values);
					grpParent.Key = "CoFieldParentGroup" + groupBox.Key;
					grpParent.SortOrder = 10 + sortOrderOffsetParent + sortOrderOffset;
					grpParent.Caption = string.Format(Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFieldsParent_Groupbox", "Contract Fields From Parent Contract - {0}"), groupBox.Key);
					grpParent.Description = string.Format(Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractFieldsDesc_Groupbox", "Group of all available dynamic contract fields in {0}"),
						groupBox.Key);

					sortOrderOffset++;

					foreach (CoFieldVO cof in groupBox.OrderBy(c => c.DisplayName))
					{
						loadCoField(cof, grp, grpParent, ms, pHideAllFields);
					}
				}
			}
		}

		/// <summary>
		/// Skips fields listed in the override's HideDynFields and fields of type getmore-att. Each
		/// kept field yields a CO_ column keyed by its upper-case id, plus a parent copy. List and
		/// database-backed types also get a _LABEL column with its own parent copy.
		/// person_from_database also gets a PDB_ org unit column, which has no parent copy.
		/// </summary>
		private void loadCoField(CoFieldVO cof, SearchConfigGroupVO grp, SearchConfigGroupVO grpParent, SearchConfigOverrideModuleSetting ms, bool pHideAllFields)
		{
			if (ms.HideDynFields.Contains(cof.Key) || cof.Type == "getmore-att")
			{
				return;
			}

			SearchConfigFieldVO fld = new SearchConfigFieldVO(Values, grp);
			SearchConfigFieldBO bo = new SearchConfigFieldBO(fld);
			bo.Values.Key = "CO_" + cof.Id.ToString().ToUpper();
			bo.Values.Caption = cof.DisplayName;
			bo.Values.Description = cof.DisplayName;
			bo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.CoField;
			if (pHideAllFields)
			{
				fld.Hidden = true;
			}

			CloneCoFieldToParent(fld, grpParent);

			if (cof.Type == "valuelist" || cof.Type == "multivalue" || cof.Type == "person_from_database" ||
			    cof.Type == "institution_from_database" || cof.Type == "targets_from_database")
			{
				fld = new SearchConfigFieldVO(Values, grp);
				bo = new SearchConfigFieldBO(fld);
				bo.Values.Key = "CO_" + cof.Id.ToString().ToUpper() + "_LABEL";
				bo.Values.Caption =
					cof.DisplayName + Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_label", " (label)");
				bo.Values.Description =
					cof.DisplayName + Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_label", " (label)");
				bo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.CoField;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}

				CloneCoFieldToParent(fld, grpParent);
			}

			if (cof.Type == "person_from_database")
			{
				fld = new SearchConfigFieldVO(Values, grp);
				bo = new SearchConfigFieldBO(fld);
				bo.Values.Key = "PDB_CO_" + cof.Id.ToString().ToUpper() + "_XX_ORGUNITS";
				bo.Values.Caption = cof.GroupBox + " - " + cof.DisplayName + Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_label_PDB_ORGUNITS", "- org unit");
				bo.Values.Description =
					string.Format(
						Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_label_PDB_ORGUNITS_description",
							"Org unit for '{0}' from the parent contract or this contract"), cof.DisplayName);
				bo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.CoFieldPdbOrgUnits;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}
			}
		}

		/// <summary>
		/// Copies the field and renames CO_ to CO_PARENT_ in its key, so CO_ID_LABEL becomes
		/// CO_PARENT_ID_LABEL. The copy is removed from the group it points to, moved to the parent
		/// group and added to Values.Fields directly.
		/// </summary>
		private void CloneCoFieldToParent(SearchConfigFieldVO fld, SearchConfigGroupVO grpParent)
		{
			SearchConfigFieldVO cloned = (SearchConfigFieldVO)fld.Clone();
			cloned.Key = cloned.Key.Replace("CO_", "CO_PARENT_");
			cloned.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.CoFieldParent;
			cloned.Group.Fields.Remove(cloned);
			cloned.Group = grpParent;
			grpParent.Fields.Add(cloned);
			Values.Fields.Add(cloned);
		}

		/// <summary>
		/// Builds the product profile group, or the G2N profile group when pIsG2NProfile is true.
		/// Both use group key UPGroup, UPP_ field keys and the ProductProfile field type, so
		/// getProductProfileColumnList returns columns from either.
		/// </summary>
		private void loadUniversalProfiles(bool pHideAllFields, bool pIsG2NProfile)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			grp.Key = "UPGroup";
			grp.SortOrder = 10;
			grp.Caption = pIsG2NProfile
				? Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_G2NProfiles", "G2N profiles")
				: Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ProductProfiles", "Product profiles");
			grp.Description = pIsG2NProfile
				? Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_G2NProfiles_desc",
					"Group of all available profiles on G2N")
				: Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ProductProfiles_desc",
					"Group of all available profiles on products");

			foreach (UserProfileItemVO profile in pIsG2NProfile ? Values.G2NProfiles : Values.ProductProfiles)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values, grp);
				SearchConfigFieldBO bo = new SearchConfigFieldBO(fld);
				bo.Values.Key = "UPP_" + profile.Id.ToString().ToUpper();
				bo.Values.Caption = profile.Name;
				bo.Values.Description = profile.Description;
				bo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.ProductProfile;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}
			}
		}

		/// <summary>
		/// One date column per contract state, keyed COSTATE_ plus the upper-case id. Each field is
		/// placed into the group and linked back to it after construction.
		/// </summary>
		private void loadCoStates(bool pHideAllFields)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			SearchConfigGroupBO bo = new SearchConfigGroupBO(grp);
			bo.Values.Key = "CoStateGroup";
			bo.Values.SortOrder = 6;
			bo.Values.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractStates", "Contract States");
			bo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractStatesDesc",
				"Group of all available dates of contract changing states");

			foreach (CoStateTypeVO cost in Values.CoStates)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);
				SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
				fBo.Values.Key = "COSTATE_" + cost.Id.ToString().ToUpper();
				fBo.Values.Caption = cost.TypeName;
				fBo.Values.Description =
					Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ContractDesc",
						"Date of changing contract state to: ") + cost.TypeName;
				fBo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.CoState;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}

				grp.Fields.Add(fld);
				fld.Group = grp;
			}
		}

		/// <summary>
		/// Follows the same pattern for activity states, keyed ACTSTATE_, in a group sorted at 7.
		/// </summary>
		private void loadActivityStates(bool pHideAllFields)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			SearchConfigGroupBO bo = new SearchConfigGroupBO(grp);
			bo.Values.Key = "ActivityStateGroup";
			bo.Values.SortOrder = 7;
			bo.Values.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ActivitytStates",
				"Activity States");
			bo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ActivityStatesDesc",
				"Group of all available dates of activity changing states");


			foreach (ActivityStateTypeVO actst in Values.ActivityStates)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);
				SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
				fBo.Values.Key = "ACTSTATE_" + actst.Id.ToString().ToUpper();
				fBo.Values.Caption = actst.TypeName;
				fBo.Values.Description =
					Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_ActivityDesc",
						"Date of changing activity state to: ") + actst.TypeName;
				fBo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.ActivityState;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}

				grp.Fields.Add(fld);
				fld.Group = grp;
			}
		}

		/// <summary>
		/// For each transfer state, adds a TOSTATE_ date column. A TOSTATE_DAY_ column is added
		/// when the module setting asks for day duplicates, and a TOSTATE_CHANGEUSER_ column when
		/// the caller holds the matching role. With both options on, two states give six fields.
		/// </summary>
		private void loadTOStates(bool pHideAllFields, TransferOrdersModuleSetting TOMS, List<RoleVO> roleList)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			SearchConfigGroupBO bo = new SearchConfigGroupBO(grp);
			bo.Values.Key = "TOStateGroup";
			bo.Values.SortOrder = 6;
			bo.Values.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_TOStates", "Transfer States");
			bo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_TOStatesDesc",
				"Group of all available dates of transfers changing states");

			// A null roleList means no change-user columns. The role must be a WinClient
			// administration role with action type 209.
			bool addChangeUser = roleList != null && roleList.Any(x =>
				                     x.Definition.ApplicationType == ApplicationType.WinClient &&
				                     x.Definition.SectionType == SectionType.Administration &&
				                     (int)x.Definition.ActionType == 209);

			foreach (TypeVO to in Values.TOStates)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);
				SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
				fBo.Values.Key = "TOSTATE_" + to.Id.ToString().ToUpper();
				fBo.Values.Caption = to.TypeName;
				fBo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_TODesc",
					"Date of changing TO state to: ") + to.TypeName;
				fBo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.TOState;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}

				grp.Fields.Add(fld);
				fld.Group = grp;

				if (TOMS != null && TOMS.Config_DuplicateToStatesForDaysOnly)
				{
					SearchConfigFieldVO fldDay = new SearchConfigFieldVO(Values);
					SearchConfigFieldBO boDay = new SearchConfigFieldBO(fldDay);
					boDay.Values.Key = "TOSTATE_DAY_" + to.Id.ToString().ToUpper();
					boDay.Values.Caption = to.TypeName + " " + Seltevan.Common.Utils.SharedStringsHelper.Text("day_in_brackets", "(Day)");
					boDay.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_TODesc_day",
												   "Day of changing TO state to: ") + to.TypeName;
					boDay.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.TOStateDay;
					if (pHideAllFields)
					{
						fldDay.Hidden = true;
					}

					grp.Fields.Add(fldDay);
					fldDay.Group = grp;
				}

				if (addChangeUser)
				{
					SearchConfigFieldVO fldChangeUser = new SearchConfigFieldVO(Values);
					SearchConfigFieldBO boChangeUser = new SearchConfigFieldBO(fldChangeUser);
					boChangeUser.Values.Key = "TOSTATE_CHANGEUSER_" + to.Id.ToString().ToUpper();
					boChangeUser.Values.Caption = to.TypeName + " " + Seltevan.Common.Utils.SharedStringsHelper.Text("modified_by", "modified by");
					boChangeUser.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text(
														  "SearchConfig_TODesc_changeuser",
														  "Change user of changing TO state to:") + " " + to.TypeName;
					boChangeUser.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.StateChangeUser;
					if (pHideAllFields)
					{
						fldChangeUser.Hidden = true;
					}

					grp.Fields.Add(fldChangeUser);
					fldChangeUser.Group = grp;
				}
			}
		}

		/// <summary>
		/// One G2NSTATE_ date column per G2N state type.
		/// </summary>
		private void loadG2NStates(bool pHideAllFields)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			SearchConfigGroupBO bo = new SearchConfigGroupBO(grp);
			bo.Values.Key = "G2NStateGroup";
			bo.Values.SortOrder = 6;
			bo.Values.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_G2NStates", "G2N States");
			bo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_G2NStatesDesc",
				"Group of all available dates of G2N changing states");

			foreach (TypeVO g2ns in Values.G2NStates)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);
				SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
				fBo.Values.Key = "G2NSTATE_" + g2ns.Id.ToString().ToUpper();
				fBo.Values.Caption = g2ns.TypeName;
				fBo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_G2NDesc",
					"Date of changing G2N state to: ") + g2ns.TypeName;
				fBo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.G2NState;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}

				grp.Fields.Add(fld);
				fld.Group = grp;
			}
		}

		/// <summary>
		/// One PRGRPTYPEHIST_ column per historical product group type. The group captions and the
		/// description format come from the resource strings class.
		/// </summary>
		private void LoadProductGroupTypesHistorical(bool hideAllFields)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			grp.Key = "ProdGrpTypeHistGroup";
			grp.SortOrder = 6;
			grp.Caption = global::dalnetix.Client.Win.SharedStrings.Resources.Strings.SearchConfig_ProdGrpTypeHistGroup;
			grp.Description = global::dalnetix.Client.Win.SharedStrings.Resources.Strings.SearchConfig_ProdGrpTypeHistGroupDesc;
			
			foreach (TypeVO productGroupType in Values.ProductGroupTypesHistorical)
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);
				fld.Key = "PRGRPTYPEHIST_" + productGroupType.Id.ToString().ToUpper();
				fld.Caption = productGroupType.TypeName;
				fld.Description = string.Format(global::dalnetix.Client.Win.SharedStrings.Resources.Strings.SearchConfig_ProductGroupTypeHistDesc, productGroupType.TypeName);
				fld.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.ProductGroupTypeHistorical;
				if (hideAllFields)
				{
					fld.Hidden = true;
				}

				grp.Fields.Add(fld);
				fld.Group = grp;
			}			
		}
		
		/// <summary>
		/// Accepts CostCenterVO items and BERelationCCALLOCVO items, using the latter's CostCenter.
		/// Any other item type throws InvalidArgumentException before any field is created. Columns
		/// are keyed CC_ plus the upper-case id and ordered by display name.
		/// </summary>
		private void loadCostCenters(bool pHideAllFields)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			SearchConfigGroupBO bo = new SearchConfigGroupBO(grp);
			bo.Values.Key = "CostCenters";
			bo.Values.SortOrder = 6;
			bo.Values.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_CostCenters", "Cost Centers");
			bo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_CostCentersDesc",
				"Group of all currently available Cost Centers with amounts on Contracts");

			List<CostCenterVO> lccvo = new List<CostCenterVO>();

			foreach (object obj in Values.CostCenters)
			{
				if (obj is CostCenterVO)
				{
					lccvo.Add(obj as CostCenterVO);
				}
				else if (obj is BERelationCCALLOCVO)
				{
					lccvo.Add((obj as BERelationCCALLOCVO).CostCenter);
				}
				else
				{
					throw new InvalidArgumentException("This can take only CostCenterVO and BERelationCCALLOCVO",
						"Cost Center");
				}
			}

			foreach (CostCenterVO cost in lccvo.OrderBy(p => p.DisplayName))
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);
				SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
				fBo.Values.Key = "CC_" + cost.Id.ToString().ToUpper();
				fBo.Values.Caption = cost.DisplayName;
				fBo.Values.Description =
					Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_CCDesc",
						"Amount bound to Cost Center: ") + cost.DisplayName;
				fBo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.CostCenter;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}

				grp.Fields.Add(fld);
				fld.Group = grp;
			}
		}

		/// <summary>
		/// Same as loadCostCenters, for the historical list in a group sorted at 7. Keys also start
		/// with CC_, so a cost center present in both lists gives two fields with the same key.
		/// They differ by field type and the Hist. caption suffix, and getFieldByKey returns the
		/// first.
		/// </summary>
		private void loadHistoricalCostCenters(bool pHideAllFields)
		{
			SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
			SearchConfigGroupBO bo = new SearchConfigGroupBO(grp);
			bo.Values.Key = "OldCostCenters";
			bo.Values.SortOrder = 7;
			bo.Values.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_CostCentersHistorical",
				"Historical Cost Centers");
			bo.Values.Description = Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_CostCentersDescHistorical",
				"Group of all available Historical Cost Centers with amounts on Contracts");

			List<CostCenterVO> lccvo = new List<CostCenterVO>();

			foreach (object obj in Values.HistoricalCostCenters)
			{
				if (obj is CostCenterVO)
				{
					lccvo.Add(obj as CostCenterVO);
				}
				else if (obj is BERelationCCALLOCVO)
				{
					lccvo.Add((obj as BERelationCCALLOCVO).CostCenter);
				}
				else
				{
					throw new InvalidArgumentException("This can take only CostCenterVO and BERelationCCALLOCVO",
						"Cost Center");
				}
			}

			foreach (CostCenterVO cost in lccvo.OrderBy(p => p.DisplayName))
			{
				SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);

				SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
				fBo.Values.Key = "CC_" + cost.Id.ToString().ToUpper();
				fBo.Values.Caption = cost.DisplayName + Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_CCHistSuffix", " (Hist.)");
				fBo.Values.Description =
					Seltevan.Common.Utils.SharedStringsHelper.Text("SearchConfig_CCHistDesc",
						"Amount bound to Historical Cost Center: ") + cost.DisplayName;
				fBo.Values.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.HistoricalCostCenter;
				if (pHideAllFields)
				{
					fld.Hidden = true;
				}

				grp.Fields.Add(fld);
				fld.Group = grp;
			}
		}

		/// <summary>
		/// Marks the config as the system default with a new Id. Each default key that exists and
		/// is hidden is shown and appended at the next free position. Example: with no field
		/// visible, PERSON_LNAME gets position 0 and PERSON_FNAME gets 1. Keys that were banned or
		/// never built are skipped.
		/// </summary>
		private void loadDefaultUserConfig()
		{
			Values.Id = Guid.NewGuid();
			Values.Caption = Seltevan.Common.Utils.SharedStringsHelper.Text("DefaultSystemConfig",
				"(default system config)");
			Values.Description = "Default config created by system.";
			Values.IsDefault = true;

			if (Values.DefaultFieldKeys != null)
			{
				foreach (string fk in Values.DefaultFieldKeys)
				{
					SearchConfigFieldVO sfVO = getFieldByKey(fk);
					if (sfVO != null)
					{
						if (sfVO.Hidden)
						{
							sfVO.ColumnPositionIndex = getVisibleFields().Count;
							sfVO.Hidden = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks the group elements under the fields node. Each group is loaded from its XML in the
		/// config's language, and its fields element is handed to loadFields.
		/// </summary>
		private void loadGroups(XmlNode pNode, bool pHideAllFields, List<string> bannedFields = null,
			List<RoleVO> roleList = null)
		{
			for (int i = 0; i < pNode.ChildNodes.Count; i++)
			{
				XmlNode grouping = pNode.ChildNodes[i];
				if (grouping.Name.Equals("group"))
				{
					if (grouping.Attributes["key"].Value == "COSTCENTERS" && Values.CostCenters != null)
					{
						continue; // cost centers are loaded as a dynamic list, not as a static group
					}

					SearchConfigGroupVO group = new SearchConfigGroupVO(Values);
					SearchConfigGroupBO bo = new SearchConfigGroupBO(group);
					bo.loadFromXml(grouping, Values.Language);
					loadFields(grouping.SelectSingleNode("fields"), group, pHideAllFields, bannedFields, roleList);
				}
			}
		}

		/// <summary>
		/// Adds each enabled field from the definition unless a role or a ban excludes it. Role
		/// checks apply only when roleList is non-null: RequiredRole is compared with each role's
		/// Definition.ToString(), and RequiredRoleName with its Name. Banned keys are matched
		/// case-sensitively. Every added field is typed SecondaryModuleField.
		/// </summary>
		private void loadFields(XmlNode pNode, SearchConfigGroupVO pGroup, bool pHideAllFields,
			List<string> bannedFields = null, List<RoleVO> roleList = null)
		{
			if (pNode == null)
			{
				return;
			}

			for (int i = 0; i < pNode.ChildNodes.Count; i++)
			{
				XmlNode fieldSetting = pNode.ChildNodes[i];
				if (fieldSetting.Name.Equals("field"))
				{
					SearchConfigFieldVO fld = new SearchConfigFieldVO();
					SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
					fBo.loadFromXml(fieldSetting, Values.Language);

					if (!fld.Enabled)
					{
						continue;
					}

					if (!string.IsNullOrEmpty(fld.RequiredRole) && roleList != null &&
					    roleList.Any(r => r.Definition.ToString() == fld.RequiredRole) == false)
					{
						continue;
					}

					if (!string.IsNullOrEmpty(fld.RequiredRoleName) && roleList != null &&
					    roleList.Any(r => r.Name == fld.RequiredRoleName) == false)
					{
						continue;
					}

					if (bannedFields != null && bannedFields.Contains(fld.Key))
					{
						continue;
					}

					Values.Fields.Add(fld);
					if (pGroup != null)
					{
						pGroup.Fields.Add(fld);
						fld.Group = pGroup;
					}

					if (pHideAllFields)
					{
						fld.Hidden = true;
					}

					fld.MainFieldType = SearchConfigFieldVO.AsociatedFieldType.SecondaryModuleField;
				}
			}
		}

		/// <summary>
		/// Visible keys, excluding the contract field, state, cost center, product profile and org
		/// unit types that the dedicated list methods return. Dynamic field, G2N, distributor and
		/// cycle plan columns stay in.
		/// </summary>
		public List<string> getColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					!(fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoField) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoFieldParent) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoState) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CostCenter) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.HistoricalCostCenter) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ActivityState) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.TOState) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.TOStateDay) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.StateChangeUser) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ProductProfile) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoFieldPdbOrgUnits)))
				.Select(fld => fld.Key).ToList();
		}

		/// <summary>
		/// Like getColumnList, but dynamic profile fields are also excluded. CONTRACT_ID, CURRENCY
		/// and CONTRACT_KEY are appended when missing, so the contract query always gets them.
		/// </summary>
		public List<string> getContractColumnList()
		{
			List<string> columns = Values.Fields.Where(fld =>
					!fld.Hidden &&
					!(fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoField) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoFieldParent) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoState) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CostCenter) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.HistoricalCostCenter) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ActivityState) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.TOState) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.TOStateDay) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.StateChangeUser) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ProductProfile) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.DynField) ||
					  fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoFieldPdbOrgUnits)))
				.Select(fld => fld.Key).ToList();

			if (!columns.Contains("CONTRACT_ID"))
			{
				columns.Add("CONTRACT_ID");
			}

			if (!columns.Contains("CURRENCY"))
			{
				columns.Add("CURRENCY");
			}

			if (!columns.Contains("CONTRACT_KEY"))
			{
				columns.Add("CONTRACT_KEY");
			}

			return columns;
		}

		public List<string> getCoFieldsColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoField))
				.Select(fld => fld.Key).ToList();
		}

		public List<string> getCoFieldsParentColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoFieldParent))
				.Select(fld => fld.Key).ToList();
		}

		/// <summary>
		/// Returns the PDB_ org unit keys built for person_from_database contract fields.
		/// </summary>
		public List<string> getPersonfromDatabaseColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoFieldPdbOrgUnits))
				.Select(fld => fld.Key).ToList();
		}

		public List<string> getCoStatesColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CoState))
				.Select(fld => fld.Key).ToList();
		}

		public List<string> getActivityStatesColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ActivityState))
				.Select(fld => fld.Key).ToList();
		}

		public List<string> getProductProfileColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.ProductProfile))
				.Select(fld => fld.Key).ToList();
		}

		/// <summary>
		/// Strips DF_ from the keys, so DF_ABC is returned as ABC. Replace removes every
		/// occurrence, not only the prefix.
		/// </summary>
		public List<string> getDynFldColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.DynField))
				.Select(fld => fld.Key.Replace("DF_", "")).ToList();
		}

		public List<string> getSystemColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.SecondaryModuleField))
				.Select(fld => fld.Key).ToList();
		}

		/// <summary>
		/// Only TOState columns; the day and change-user columns are not included.
		/// </summary>
		public List<string> getTOStatesColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.TOState))
				.Select(fld => fld.Key).ToList();
		}

		/// <summary>
		/// Current and historical cost center keys together; both start with CC_.
		/// </summary>
		public List<string> getCoCostCentersColumnList()
		{
			return Values.Fields.Where(fld =>
					!fld.Hidden &&
					(fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CostCenter) ||
					 fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.HistoricalCostCenter)))
				.Select(fld => fld.Key).ToList();
		}
		
		/// <summary>
		/// Returns field objects rather than keys for the visible cycle plan item columns.
		/// </summary>
		public List<SearchConfigFieldVO> getCyclePlanColumnList()
		{
			return Values.Fields.Where(fld =>
				!fld.Hidden &&
				fld.MainFieldType.Equals(SearchConfigFieldVO.AsociatedFieldType.CyclePlanDetail)).ToList();
		}

		/// <summary>
		/// Builds a new list on each call, so callers may change Values.Fields while iterating it.
		/// </summary>
		private List<SearchConfigFieldVO> getFieldsFiltered(bool pHidden)
		{
			return Values.Fields.Where(fld => fld.Hidden == pHidden).ToList();
		}

		/// <summary>
		/// Lazy view over Values.Fields. Enumerate or buffer it before adding or removing fields.
		/// </summary>
		public IEnumerable<SearchConfigFieldVO> VisibleFields => Values.Fields.Where(fld => !fld.Hidden);

		private List<SearchConfigGroupVO> getGroupsFiltered(bool pDynFldGroup)
		{
			return Values.Groups.Where(grp => grp.IsDynFldGroup == pDynFldGroup).ToList();
		}

		/// <summary>
		/// Removes earlier profile groups and their fields first, so a reload does not duplicate
		/// them. It then builds one group per profile and one field per item. Items with any key
		/// starting ANALYTICAL also get a HIST_ copy with the history caption, so a field keyed
		/// DF_X gains HIST_X.
		/// </summary>
		private void loadDynFldGroups(bool pHideAllFields)
		{
			removeDynFldGroups();
			foreach (DynFldGroupVO dfVO in Values.DynFldGroups)
			{
				SearchConfigGroupVO grp = new SearchConfigGroupVO(Values);
				SearchConfigGroupBO bo = new SearchConfigGroupBO(grp);
				bo.loadFromDynFldGroup(dfVO);
				foreach (DynFldItemVO dfiVO in dfVO.Items)
				{
					SearchConfigFieldVO fld = new SearchConfigFieldVO(Values);
					SearchConfigFieldBO fBo = new SearchConfigFieldBO(fld);
					fBo.loadFromDynFldItem(dfiVO);
					if (pHideAllFields)
					{
						fld.Hidden = true;
					}

					grp.Fields.Add(fld);
					fld.Group = grp;


					if (dfiVO.Keys.Any(k => k.StartsWith("ANALYTICAL")))
					{
						SearchConfigFieldVO fldHist = new SearchConfigFieldVO(Values);
						SearchConfigFieldBO fBoHist = new SearchConfigFieldBO(fldHist);
						fBoHist.loadFromDynFldItem(dfiVO);
						fBoHist.Values.Key = fBoHist.Values.Key.Replace("DF_", "HIST_");
						fBoHist.Values.Caption = string.Format(Seltevan.Common.Utils.SharedStringsHelper.Text("captionHistoricalProfile", "{0} - history"), fBoHist.Values.Caption);
						if (pHideAllFields)
						{
							fldHist.Hidden = true;
						}

						grp.Fields.Add(fldHist);
						fldHist.Group = grp;
					}
				}
			}
		}

		/// <summary>
		/// Reloads the profile groups with all their fields visible.
		/// </summary>
		public void loadDynFldGroups()
		{
			loadDynFldGroups(false);
		}

		/// <summary>
		/// getGroupsFiltered returns a copy, so groups can be removed from Values.Groups during the
		/// loop.
		/// </summary>
		private void removeDynFldGroups()
		{
			foreach (SearchConfigGroupVO grp in getGroupsFiltered(true))
			{
				Values.Groups.Remove(grp);
				foreach (SearchConfigFieldVO fld in grp.Fields)
				{
					Values.Fields.Remove(fld);
				}
			}
		}

		/// <summary>
		/// Replaces DefaultFieldKeys with the fixed column keys for CfgKey. Keys without a case,
		/// such as Unknown or Planner, leave the list empty. getFieldByKey compares
		/// case-insensitively, so cs_ keys match upper-case field keys.
		/// </summary>
		public void LoadDefaultFieldKeys()
		{
			Values.DefaultFieldKeys.Clear();
			switch (Values.CfgKey)
			{
				case SearchConfigVO.ConfigKey.cfgKeyUser:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"PERSON_LNAME", "PERSON_FNAME", "PERSON_TITLE1", "POSITION_NAME", "ADDRESS_CITY",
						"ADDRESS_ADDLINE1", "ADDRESS_ZIP", "GEOUNIT_NAME", "SPECIALIZATION1_NAME", "ADDRESS_PHONEWORK1",
						"INSTITUTION_SORTNAME", "INSTUNIT_NAME"
					});
					break;
				case SearchConfigVO.ConfigKey.Institution:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"INSTITUTION_SORTNAME", "CONTACTINFO_CITY", "CONTACTINFO_LINE1", "CONTACTINFO_ZIP",
						"GEOUNIT_NAME", "CONTACTINFO_PHONEWORK1", "CONTACTINFO_EMAILWORK", "CONTACTINFO_EMAILHOME"
					});
					break;
				case SearchConfigVO.ConfigKey.Contract:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"SUPPLIER_SORTNAME", "CONTRACT_STATE", "CONTRACT_DESC0", "SUPPLIER_STREET", "SUPPLIER_CITY",
						"SUPPLIER_ZIP", "CONTRACT_PRINT_NUM", "CONTRACT_NAME", "CONTRACT_TOTAL", "cs_CONCEPT", "cs_SENT",
						"cs_RECEIVED", "cs_TOBEAPPROVED", "cs_ACCOUNT", "cs_PAID", "FROM_SIGNED", "cs_DISCARDED",
						"OWNER_PRINTNAME", "ACCOUNT_NUM_WITH_BANK"
					});
					break;
				case SearchConfigVO.ConfigKey.cfgKeyInstutitionsAndPersonsTogether:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"PERSON_LNAME", "PERSON_FNAME"
					});
					break;
				case SearchConfigVO.ConfigKey.cfgKeyReport:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"CONTRACT_STATE", "CONTRACT_NAME", "CONTRACT_PRINT_NUM", "CONTRACT_TOTAL", "COSTCENTER1",
						"AMOUNTPRI1"
					});
					break;
				case SearchConfigVO.ConfigKey.TransferOrder:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"DATE_0651", "INSTITUTION_NAME", "SORTNAME_0011", "NAME_0650", "NOTE_0651", "SUM_PRODUCT", "TOTAL_NETTO", "TOTAL_REAL_NETTO", "TOTAL_DISCOUNT", "SUM_PRESENT",
						"SUM_DISCOUNT", "NAME_0023", "NAME_5010", "NAME_0090"
					});
					break;
				case SearchConfigVO.ConfigKey.SalesData:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"NAME_3800", "NAME_0601", "INSTITUTION_NAME", "CONTACTINFO_LINE1", "CONTACTINFO_CITY",
						"GEOUNIT_NAME", "VOLUME_5000", "COUNT_5000"
					});
					break;
				case SearchConfigVO.ConfigKey.cfgKeyCyclePlan:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"DATEFROM_0200", "NAME_0023", "TIMESTART_0200", "TIMEEND_0200", "DETAIL", "REP_NAME",
						"PLANNOTE_0200"
					});
					break;
				case SearchConfigVO.ConfigKey.GrossToNet:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"TYPE_NAME_0023", "NAME_0090", "STATE_NAME_0023", "KEY_5010", "INSTITUTION_PRINTNAME",
						"G2N_DISCOUNT"
					});
					break;
				case SearchConfigVO.ConfigKey.cfgKeySSDataAnalitic:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"TYPE_NAME_0023", "NAME_0090", "STATE_NAME_0023", "CHANNEL_NAME_0023", "PRIORITY_NAME_0023",
						"INSTITUTION_PRINTNAME", "CREATED_0850", "RESOLVED_0850", "DUEDATE_0850"
					});
					break;
				case SearchConfigVO.ConfigKey.cfgKeyProducts:
					Values.DefaultFieldKeys.AddRange(new[]
					{
						"SUKL_0600", "NAME_0600", "PRICE_0606", "CURRENCY_0606"
					});
					break;
				case SearchConfigVO.ConfigKey.Unknown:
					break;
			}
		}
	}
}
