/*
 * Builds the row and column data for the admin tool's reports through one shared instance.
 * GetReportItemsList picks a private loader by report type; each loader reads records from core
 * business objects and turns each one into a report item through ReportGeneratorFactory.
 * getColumns and getRows serve the two-axis map reports, which are built as a column list plus
 * rows that hold value lists. Three of the loaders prepare questionnaires the same way: they join
 * the org unit ids, load the questionnaires available today, and copy display names from static
 * lists before conversion. Every method rethrows any exception as a BusinessException that keeps
 * the original message.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using dalnetix.Core.Objects.Budget;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects.Finance;
using TelsaVio.Core.Objects;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Budget;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using Welvolor.Dalnetix.AdminTool.VO.ReportGenerator;
using BudgetAssignmentBO = dalnetix.Core.Objects.Budget.BudgetAssignmentBO;
using BudgetBO = dalnetix.Core.Objects.Budget.BudgetBO;
using Welvolor.Dalnetix.AdminTool.VO.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.VO.CoreData;
using welvolor.dalnetix.Core.Values.SearchConfig;
using welvolor.dalnetix.Core.Objects.SearchConfig;
using UserBO = TelsaVio.Core.Objects.UserBO;
using StdQuestionaireBO = TelsaVio.Core.Objects.StdQuestionaireBO;
using TypeVO = Welvolor.Dalnetix.AdminTool.VO.CoreData.TypeVO;
using CostCenterVO = TelsaVio.Core.Values.Finance.CostCenterVO;
using Welvolor.Dalnetix.AdminTool.BLL.ProfilesEditor;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using SpecializationVO = TelsaVio.Core.Values.SpecializationVO;
using UserVO = TelsaVio.Core.Values.UserVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.ReportGenerator
{
	/// <summary>
	/// Apart from the shared instance, the class holds no fields, so each call reads current data
	/// from the business objects and static lists.
	/// </summary>
	public class ReportGeneratorBO
	{
		/// <summary>
		/// Built on the first read of Instance and returned by every later read.
		/// </summary>
		private static ReportGeneratorBO instance;

		public static ReportGeneratorBO Instance
		{
			get
			{
				if ( instance == null )
				{
					instance = new ReportGeneratorBO();
				}
				return instance;
			}
		}

		/// <summary>
		/// Protected, so outside code reaches the class through Instance while subclasses can still
		/// construct it.
		/// </summary>
		protected ReportGeneratorBO()
		{
		}

		/// <summary>
		/// Each report type reads only the parameters its loader needs and ignores the rest. For
		/// example, BudgetReport uses pBUs, pBudgets and pPeriods, and CostCentersListAll uses only
		/// pOnlyActive. The untyped ArrayList holds a different item VO per report type, so callers
		/// cast its elements to match the type they asked for.
		/// </summary>
		public ArrayList GetReportItemsList(
			List<ATOrgUnitVO> pBUs,
			ATOrgUnitVO pBU,
			DateTime pDate,
			string pLinkBEKey,
			Guid pID,
			List<BudgetVO> pBudgets,
			List<BudgetPeriodVO> pPeriods,
			bool pOnlyActive,
			ReportVO.ReportType pReportType )
		{
			try
			{
				switch ( pReportType )
				{
					case ReportVO.ReportType.QuestionairesReport:
						return new ArrayList( GetQuestionaires( pBUs ) );
					case ReportVO.ReportType.UserGroupReport:
						return new ArrayList( GetUserGroups() );
					case ReportVO.ReportType.UserDetailReport:
						return new ArrayList( GetUserDetails( pBU ) );
					case ReportVO.ReportType.OrgUnitReport:
						return new ArrayList( GetUsersForDate( pDate ) );
					case ReportVO.ReportType.ProfilesReport:
						return new ArrayList( GetProfiles( pBU, pLinkBEKey ) );
					case ReportVO.ReportType.GroupsToBUReport:
						return new ArrayList( GetGroupsAssigned( pBU ) );
					case ReportVO.ReportType.QuestionAnswerReport:
						return new ArrayList( GetQuestionsAnswers( pBUs ) );
					case ReportVO.ReportType.ListItemReport:
						return new ArrayList( GetListItems( pBUs ) );
					case ReportVO.ReportType.TerritoryManagementReport:
						return new ArrayList( GetConfigItems( pBU ) );
					// pID is passed on as the id of the cost center group that filters the list.
					case ReportVO.ReportType.CostCentersReportList:
						return new ArrayList( GetCostCentersForList( pBU, pID ) );
					case ReportVO.ReportType.HPManagerReport:
						return new ArrayList( GetHPMessages() );
					case ReportVO.ReportType.BudgetReport:
						return new ArrayList( GetBudgets( pBUs, pBudgets, pPeriods ) );
					case ReportVO.ReportType.CostCentersListAll:
						return new ArrayList( getCostCentersListAll( pOnlyActive ) );
					// Unlisted types get an empty list. This includes the map types
					// CostCentersReportMap and GeoUnitsReport, which are served by getColumns and
					// getRows.
					default:
						return new ArrayList();
				}
			}
			catch ( Exception e )
			{
				// A loader that failed has already thrown a BusinessException, so the caller
				// receives it wrapped a second time, with the same message at both levels.
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Kolone za realizaciju grafa
		/// </summary>
		public List<MapReportColumnVO> getColumns(
			ATOrgUnitVO pBU,
			CostCenterGroupVO pCCGrp,
			List<TypeVO> pPersonTypeList,
			List<String> pKeys,
			ReportVO.ReportType pReportType )
		{
			try
			{
				switch ( pReportType )
				{
					// For the cost center map, the columns are the captions of the cost centers in
					// pCCGrp. The matching rows from getCostCenters list each user with their cost
					// center captions.
					case ReportVO.ReportType.CostCentersReportMap:
						return getCostCenterColumns( pBU, pCCGrp );
					// For the geo unit map, the columns are the distinct persons. The matching
					// rows from GetGeoUnitsWithPersons list each geo unit with the names of its
					// persons.
					case ReportVO.ReportType.GeoUnitsReport:
						return GetPersonsWithGeoUnits( pBU, pPersonTypeList );
					default:
						return new List<MapReportColumnVO>();
				}
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Row counterpart of getColumns. It handles the same two report types, reads from the same
		/// sources and returns an empty list for any other type.
		/// </summary>
		public List<MapReportItemVO> getRows(
			ATOrgUnitVO pBU,
			List<String> pKeys,
			List<TypeVO> pPersonTypeList,
			ReportVO.ReportType pReportType )
		{
			try
			{
				switch ( pReportType )
				{
					case ReportVO.ReportType.CostCentersReportMap:
						return getCostCenters( pBU );
					case ReportVO.ReportType.GeoUnitsReport:
						return GetGeoUnitsWithPersons( pBU, pPersonTypeList );
					default:
						return new List<MapReportItemVO>();
				}
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Converts every group returned by CostCenterGroupBO.listAll into the report-layer group
		/// VO and keeps the order of the source.
		/// </summary>
		public List<CostCenterGroupVO> getCostCenterGroups()
		{
			try
			{
				List<CostCenterGroupVO> costCenterGroups = new List<CostCenterGroupVO>();

				// Two types share the name CostCenterGroupVO. The core one is fully qualified
				// here, and the unqualified name refers to the report-layer VO that the method
				// returns.
				foreach ( TelsaVio.Core.Values.Finance.CostCenterGroupVO vo in CostCenterGroupBO.listAll() )
				{
					CostCenterGroupVO ccgRep = ReportGeneratorFactory.CreateCCGroupVO( vo );
					costCenterGroups.Add( ccgRep );
				}
				return costCenterGroups;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Produces one report item per questionnaire available today for the given org units.
		/// </summary>
		private List<QuestionaireReportItemVO> GetQuestionaires(
			IEnumerable<ATOrgUnitVO> pBUs )
		{
			try
			{
				List<QuestionaireReportItemVO> questionaireReportItems =
					new List<QuestionaireReportItemVO>();

				// Pripremne akcije
				List<string> buIDs = new List<string>();
				foreach ( var ou in pBUs )
				{
					// The ids are joined with commas for listAvailable. An empty pBUs gives an
					// empty string as the filter.
					buIDs.Add( ou.Id.ToString() );
				}
				List<ActivityTypeVO> typeList = ActivityTypeSL.Instance.List;
				List<SpecializationVO> specList = SpecializationSL.Instance.List;
				List<PersonTypeVO> ptList = PersonTypeSL.Instance.List;

				// Queries questionnaires valid on today's date for the joined org unit ids, with
				// Guid.Empty for the three remaining id arguments.
				List<StdQuestionaireVO> questionaires =
					new List<StdQuestionaireVO>(
						new StdQuestionaireBO().listAvailable(
							DateTime.Today, string.Join(",", buIDs.ToArray()),
							Guid.Empty, Guid.Empty, Guid.Empty ).Cast<StdQuestionaireVO>() );

				//replace static list items
				questionaires.ForEach( q => q.ActivityTypes.Cast<ActivityTypeVO>().ToList().ForEach( at =>
					typeList.FindAll( singleType => singleType.Id == at.Id ).ForEach( lt => at.TypeName = lt.TypeName ) ) );
				// Each pass looks up every nested entry by Id in a static list and copies that
				// list's name onto it. Cast and ToList only copy the references, so the
				// assignments change the questionnaire's own objects. An entry whose Id is missing
				// from the static list keeps the name it had. If the static list holds the same Id
				// twice, the later entry's name wins.
				questionaires.ForEach( q => q.Specializations.Cast<SpecializationVO>().ToList().ForEach( s =>
					specList.FindAll( singleSpec => singleSpec.Id == s.Id ).ForEach( sl => s.SpecializationName = sl.SpecializationName ) ) );
				questionaires.ForEach( q => q.GenericTypes.Cast<TelsaVio.Core.Values.TypeVO>().ToList().ForEach( gt =>
					ptList.FindAll( pt => pt.Id == gt.Id ).ForEach( spt => gt.TypeName = spt.TypeName ) ) );

				// Conversion runs only after all three name passes, so the factory sees the names
				// from the static lists.
				foreach ( StdQuestionaireVO q in questionaires )
				{
					QuestionaireReportItemVO qVO =
						ReportGeneratorFactory.CreateQuestionairesReportVO( q );
					questionaireReportItems.Add( qVO );
				}
				return questionaireReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Converts every user group returned by UserGroupBO.Instance.List into a report item, in
		/// source order.
		/// </summary>
		private List<UserGroupReportItemVO> GetUserGroups()
		{
			try
			{
				List<UserGroupReportItemVO> userGroupReportItems =
					new List<UserGroupReportItemVO>();

				foreach ( UserGroupVO vo in UserGroupBO.Instance.List() )
				{
					userGroupReportItems.Add( ReportGeneratorFactory.CreateUserGroupReportVO( vo ) );
				}
				return userGroupReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Lists users through the org-unit overload of listAllForAT_Report, using pBU.Id.
		/// </summary>
		private List<UserDetailReportItemVO> GetUserDetails( ATOrgUnitVO pBU )
		{
			try
			{
				List<UserDetailReportItemVO> userDetailReportItems =
					new List<UserDetailReportItemVO>();

				foreach ( UserVO vo in TelsaVio.Core.Objects.UserBO.listAllForAT_Report( pBU.Id ) )
				{
					UserDetailReportItemVO rIVO =
						ReportGeneratorFactory.CreateUserDetailReportVO( vo );
					userDetailReportItems.Add( rIVO );
				}
				return userDetailReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Uses the date overload of the same listing call. The org unit report depends only on
		/// pDate.
		/// </summary>
		private List<OrgUnitReportItemVO> GetUsersForDate( DateTime pDate )
		{
			try
			{
				List<OrgUnitReportItemVO> orgUnitReportItems = new List<OrgUnitReportItemVO>();

				foreach ( UserVO vo in TelsaVio.Core.Objects.UserBO.listAllForAT_Report( pDate ) )
				{
					OrgUnitReportItemVO ouRiVO = ReportGeneratorFactory.CreateOrgUnitReportVO( vo );
					orgUnitReportItems.Add( ouRiVO );
				}
				return orgUnitReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Flattens the profile groups into one row per child item. Rows follow the group order and
		/// then the item order within each group.
		/// </summary>
		private List<ProfilesReportItemVO> GetProfiles(
			ATOrgUnitVO pBU, string pLinkBeKey )
		{
			try
			{
				List<ProfilesReportItemVO> profilesReportItems =
					new List<ProfilesReportItemVO>();

				// Loads profiles as of the current time for pLinkBeKey and pBU.Id. The null and
				// the three boolean arguments are passed through unchanged.
				List<DFGroupVO> grps =
					ProfilesEditorBO.Instance.ListProfiles(
						DateTime.Now, null, pLinkBeKey, pBU.Id, true, false, false );
				foreach ( DFGroupVO gi in grps )
				{
					foreach ( DFItemVO item in gi.ChildItems )
					{
						ProfilesReportItemVO pIVO =
							ReportGeneratorFactory.CreateProfilesReportVO(
							item );

						// A group can carry both flags, and then the row gets "x" in both columns.
						// If it carries neither, both fields keep whatever the factory set.
						if ( gi.IsForInstitution )
						{
							pIVO.Institution = "x";
						}
						if ( gi.IsForPerson )
						{
							pIVO.Person = "x";
						}

						profilesReportItems.Add( pIVO );
					}
				}
				return profilesReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Builds one row per distinct combination of OrgUnit, Group and Subgroup from the dynamic
		/// field rights.
		/// </summary>
		private List<GroupsToBUReportItemVO> GetGroupsAssigned( ATOrgUnitVO pBU )
		{
			try
			{
				// A pBU with Guid.Empty as its id passes null instead of an org unit. The full
				// rights list is handed to the factory with each item, so the factory can look at
				// the other rights when building a row.
				List<DynFldRightVO> dfRightsList =
					DynFldRightBO.listWithGroupsAndOrgUnits(
					(pBU.Id == Guid.Empty) ? null : new OrgUnitVO( pBU.Id ) );

				List<GroupsToBUReportItemVO> groupsToBURIVOList =
					new List<GroupsToBUReportItemVO>();

				foreach ( DynFldRightVO vo in dfRightsList )
				{
					GroupsToBUReportItemVO grToBURiVO =
						ReportGeneratorFactory.CreateGroupsToBUReportVOs(
						vo, dfRightsList );

					groupsToBURIVOList.Add( grToBURiVO );
				}

				// Sorts by OrgUnit, then Group, then Subgroup. Each later key decides only when
				// the earlier ones are equal.
				groupsToBURIVOList.Sort(
					( a, b ) =>
					( a.OrgUnit != b.OrgUnit )
					? a.OrgUnit.CompareTo( b.OrgUnit )
					: ( a.Group != b.Group )
					? a.Group.CompareTo( b.Group )
					: a.Subgroup.CompareTo( b.Subgroup ) );

				List<GroupsToBUReportItemVO> retList =
					new List<GroupsToBUReportItemVO>();

				// Keeps the first row of each key triple in sorted order. For example, sorted rows
				// (A,G1,S1), (A,G1,S1), (A,G2,S1) give two rows. Exists and Find each scan a list
				// on every pass, so the cost grows with the square of the row count.
				foreach ( GroupsToBUReportItemVO grpRi in groupsToBURIVOList )
				{
					if ( ( retList.Exists(
						( vo ) =>
						vo.OrgUnit == grpRi.OrgUnit &&
						vo.Group == grpRi.Group &&
						vo.Subgroup == grpRi.Subgroup ) ) == false )
					{
						retList.Add(
							groupsToBURIVOList.Find(
							( vo ) =>
							vo.OrgUnit == grpRi.OrgUnit &&
							vo.Group == grpRi.Group &&
							vo.Subgroup == grpRi.Subgroup ) );
					}
				}
				return retList;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Uses the same questionnaire preparation as GetQuestionaires, but the factory returns a
		/// list for each questionnaire. A questionnaire can therefore add no rows or several, and
		/// AddRange keeps them in order.
		/// </summary>
		private List<QuestionAnswerReportItemVO> GetQuestionsAnswers(
			IEnumerable<ATOrgUnitVO> pBUs )
		{
			try
			{
				List<QuestionAnswerReportItemVO> qaReportItems =
					new List<QuestionAnswerReportItemVO>();

				// Pripremne akcije
				string[] buIDs = pBUs.Select( ou => ou.Id.ToString() ).ToArray();
				List<ActivityTypeVO> typeList = ActivityTypeSL.Instance.List;
				List<SpecializationVO> specList = SpecializationSL.Instance.List;
				List<PersonTypeVO> ptList = PersonTypeSL.Instance.List;

				List<StdQuestionaireVO> questionaires =
					new List<StdQuestionaireVO>(
						new StdQuestionaireBO().listAvailable(
							DateTime.Today, string.Join(",", buIDs),
							Guid.Empty, Guid.Empty, Guid.Empty ).Cast<StdQuestionaireVO>() );

				//replace static list items
				questionaires.ForEach( q => q.ActivityTypes.Cast<ActivityTypeVO>().ToList().ForEach( at =>
					typeList.FindAll( singleType => singleType.Id == at.Id ).ForEach( lt => at.TypeName = lt.TypeName ) ) );
				questionaires.ForEach( q => q.Specializations.Cast<SpecializationVO>().ToList().ForEach( s =>
					specList.FindAll( singleSpec => singleSpec.Id == s.Id ).ForEach( sl => s.SpecializationName = sl.SpecializationName ) ) );
				questionaires.ForEach( q => q.GenericTypes.Cast<TelsaVio.Core.Values.TypeVO>().ToList().ForEach( gt =>
					ptList.FindAll( pt => pt.Id == gt.Id ).ForEach( spt => gt.TypeName = spt.TypeName ) ) );

				foreach ( StdQuestionaireVO q in questionaires )
				{
					List<QuestionAnswerReportItemVO> qaRIList =
						ReportGeneratorFactory.CreateQuestionsAnswersReportVO( q );
					qaReportItems.AddRange( qaRIList );
				}
				return qaReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Same preparation again. Each questionnaire expands into its list-item rows through
		/// CreateListItemsReportVO.
		/// </summary>
		private List<ListItemReportItemVO> GetListItems(
			IEnumerable<ATOrgUnitVO> pBUs )
		{
			try
			{
				List<ListItemReportItemVO> liReportItems =
					new List<ListItemReportItemVO>();

				// Pripremne akcije
				string[] buIDs = pBUs.Select(ou => ou.Id.ToString()).ToArray();
				List<ActivityTypeVO> typeList = ActivityTypeSL.Instance.List;
				List<SpecializationVO> specList = SpecializationSL.Instance.List;
				List<PersonTypeVO> ptList = PersonTypeSL.Instance.List;

				List<StdQuestionaireVO> questionaires =
					new List<StdQuestionaireVO>(
						new StdQuestionaireBO().listAvailable(
							DateTime.Today, string.Join( ",", buIDs ),
							Guid.Empty, Guid.Empty, Guid.Empty ).Cast<StdQuestionaireVO>() );

				// Copies activity type, specialization and generic type names from the static
				// lists by Id, as in the other questionnaire loaders.
				questionaires.ForEach( q => q.ActivityTypes.Cast<ActivityTypeVO>().ToList().ForEach( at =>
					typeList.FindAll( singleType => singleType.Id == at.Id ).ForEach( lt => at.TypeName = lt.TypeName ) ) );
				questionaires.ForEach( q => q.Specializations.Cast<SpecializationVO>().ToList().ForEach( s =>
					specList.FindAll( singleSpec => singleSpec.Id == s.Id ).ForEach( sl => s.SpecializationName = sl.SpecializationName ) ) );
				questionaires.ForEach( q => q.GenericTypes.Cast<TelsaVio.Core.Values.TypeVO>().ToList().ForEach( gt =>
					ptList.FindAll( pt => pt.Id == gt.Id ).ForEach( spt => gt.TypeName = spt.TypeName ) ) );

				foreach ( StdQuestionaireVO q in questionaires )
				{
					List<ListItemReportItemVO> liRIList =
						ReportGeneratorFactory.CreateListItemsReportVO( q );
					liReportItems.AddRange( liRIList );
				}
				return liReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Builds territory management rows from the search configs attached to pBU's org unit. A
		/// single config can produce several rows.
		/// </summary>
		private List<TerritoryManagementReportItemVO> GetConfigItems( ATOrgUnitVO pBU )
		{
			try
			{
				List<TerritoryManagementReportItemVO> tmReportItems =
					new List<TerritoryManagementReportItemVO>();

				/* Nema potrebe za filtriranjem searchConfig-ova jer se na ATUI-u javljaju samo
				 * one koje ima filter na nivou trenutno selektovane org. jedinice.
				 * OvoVO je potreno jer je na ATRI-u polježe lista svih org. jed. */
				List<SearchConfigOrgUnitVO> configOrgUnits =
					new List<SearchConfigOrgUnitVO>( 
					SearchConfigOrgUnitBO.List( new OrgUnitVO( pBU.Id ) ) );

				// Učitavanje searchConfig-ova
				foreach ( SearchConfigOrgUnitVO vo in configOrgUnits )
				{
					// The type object is not kept after find(). Because the loops are separate,
					// every config type is looked up before any config is converted in the next
					// loop.
					var configType =
						new SearchConfigTypeBO( vo.Config.Type );
					configType.find();
				}
				
				// Rad sa učitanim config-ovima
				foreach ( SearchConfigOrgUnitVO vo in configOrgUnits )
				{
					List<TerritoryManagementReportItemVO> tmRIList =
						ReportGeneratorFactory.CreateTerritoryManagementReportVO( vo );
					tmReportItems.AddRange( tmRIList );
				}
				return tmReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Lists the cost centers of pBU's org unit in the group whose id is pCcGrpId, one report
		/// item each.
		/// </summary>
		private List<CostCentersReportItemVO> GetCostCentersForList(
			ATOrgUnitVO pBU, Guid pCcGrpId )
		{
			try
			{
				List<CostCentersReportItemVO> ccReportItems =
					new List<CostCentersReportItemVO>();

				foreach ( CostCenterVO vo in
					TelsaVio.Core.Objects.Finance.CostCenterBO.list(
						new OrgUnitVO( pBU.Id ), new TelsaVio.Core.Values.Finance.CostCenterGroupVO( pCcGrpId ) ) )
				{
					CostCentersReportItemVO ccRIVO =
						ReportGeneratorFactory.CreateCostCenterReportVO( vo );
					ccReportItems.Add( ccRIVO );
				}
				return ccReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Makes one column per distinct person PrintName among the persons in pBU's geo units. Two
		/// persons with the same PrintName share a single column. The incoming types are reduced to
		/// PersonTypeVO objects that carry only the Id.
		/// </summary>
		private List<MapReportColumnVO> GetPersonsWithGeoUnits(
			ATOrgUnitVO pBU, IEnumerable<TypeVO> pPersonTypeList )
		{
			try
			{
				List<PersonTypeVO> ptList = new List<PersonTypeVO>();
				foreach ( var vo in pPersonTypeList )
				{
					// Only the Id is copied from each TypeVO into the person type filter.
					ptList.Add( new PersonTypeVO( vo.Id ) );
				}

				List<MapReportColumnVO> columns = new List<MapReportColumnVO>();
				foreach ( var geoUnit in GeoUnitBO.listGeoUnitsWithPersons( new OrgUnitVO( pBU.Id ), ptList ) )
				{
					var temp = geoUnit;
					if ( !columns.Exists( col => col.Text == temp.Person.PrintName ) )
					{
						var col = new MapReportColumnVO( geoUnit.Person.PrintName );
						// Note1 is the name of the org unit in the person's first org unit entry.
						// It stays unset when the person has no entries or that entry has no
						// OrgUnit.
						if ( geoUnit.Person != null && geoUnit.Person.OrgUnits.Count > 0
							&& ( geoUnit.Person.OrgUnits[0] as TelsaVio.Core.Values.BEOrgUnitVO ).OrgUnit != null )
						{
							col.Note1 = ( geoUnit.Person.OrgUnits[0] as TelsaVio.Core.Values.BEOrgUnitVO ).OrgUnit.OrgUnitName;
						}
						// Note2 is the person's type name, set only when the person has a type.
						if ( geoUnit.Person != null && geoUnit.Person.Type != null )
						{
							col.Note2 = geoUnit.Person.Type.TypeName;
						}
						columns.Add( col );
					}
				}

				return columns;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Groups the geo unit and person pairs by geo unit Id into one row per geo unit, with the
		/// person names as values. For example, pairs (G1,Ann), (G2,Bob), (G1,Cid) give G1 [Ann,
		/// Cid] and G2 [Bob]. A person listed twice for the same unit appears twice.
		/// </summary>
		private List<MapReportItemVO> GetGeoUnitsWithPersons(
			ATOrgUnitVO pBU, IEnumerable<TypeVO> pPersonTypeList )
		{
			try
			{
				List<PersonTypeVO> ptList = new List<PersonTypeVO>();
				foreach ( var vo in pPersonTypeList )
				{
					ptList.Add( new PersonTypeVO( vo.Id ) );
				}

				Dictionary<Guid, MapReportItemVO> dict = new Dictionary<Guid, MapReportItemVO>();
				foreach ( BEGeoUnitVO geoUnit in GeoUnitBO.listGeoUnitsWithPersons( new OrgUnitVO( pBU.Id ), ptList ) )
				{
					if ( !dict.ContainsKey( geoUnit.GeoUnit.Id ) )
					{
						MapReportItemVO mri = new MapReportItemVO();
						mri.Name = geoUnit.GeoUnit.GeoUnitName;
						mri.Values.Add( geoUnit.Person.PrintName );
						dict.Add( geoUnit.GeoUnit.Id, mri );
					}
					else
					{
						dict[geoUnit.GeoUnit.Id].Values.Add( geoUnit.Person.PrintName );
					}
				}

				List<MapReportItemVO> mapReportItems = new List<MapReportItemVO>();
				// Rows come out in the dictionary's enumeration order.
				foreach ( var item in dict.Values )
				{
					mapReportItems.Add( item );
				}

				return mapReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// One column per cost center caption in pCCGrp for pBU's org unit, in the order the
		/// listing returns them.
		/// </summary>
		private List<MapReportColumnVO> getCostCenterColumns( ATOrgUnitVO pBU,
			CostCenterGroupVO pCCGrp )
		{
			try
			{
				List<MapReportColumnVO> reportColumns = new List<MapReportColumnVO>();
				foreach ( var cc in
					TelsaVio.Core.Objects.Finance.CostCenterBO.list(
						new OrgUnitVO( pBU.Id ), new TelsaVio.Core.Values.Finance.CostCenterGroupVO( pCCGrp.Id ) ) )
				{
					reportColumns.Add( new MapReportColumnVO( cc.Caption ) );
				}

				return reportColumns;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Groups the user and cost center records by user Id into one row per user, named by
		/// UserName. Each record adds its cost center caption. For example, U1 with CC-A and CC-B
		/// becomes the single row U1 [CC-A, CC-B].
		/// </summary>
		private List<MapReportItemVO> getCostCenters( ATOrgUnitVO pBU )
		{
			try
			{
				List<MapReportItemVO> reportRows = new List<MapReportItemVO>();
				Dictionary<Guid, MapReportItemVO> dict =
					new Dictionary<Guid, MapReportItemVO>();

				foreach ( UserVO user in TelsaVio.Core.Objects.UserBO.listUsersWithProductCostCenters(
					new OrgUnitVO( pBU.Id ) ) )
				{
					if ( dict.ContainsKey( user.Id ) )
					{
						MapReportItemVO rep = new MapReportItemVO();
						// TryGetValue replaces rep with the row already stored for this user, so
						// the caption is appended to that row.
						dict.TryGetValue( user.Id, out rep );
						rep.Values.Add( user.CostCenter.Caption );
					}
					else
					{
						MapReportItemVO report = new MapReportItemVO();
						report.Name = user.UserName;
						report.Values.Add( user.CostCenter.Caption );
						dict.Add( user.Id, report );
					}
				}

				foreach ( var r in dict.Values )
				{
					reportRows.Add( r );
				}

				return reportRows;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Converts every HP message from HPmessageBO.listAll into a report item.
		/// </summary>
		private List<HPManagerReportItemVO> GetHPMessages()
		{
			try
			{
				List<HPManagerReportItemVO> hpMessageReportItems =
					new List<HPManagerReportItemVO>();

				foreach ( HPmessageVO vo in new HPmessageBO().listAll() )
				{
					HPManagerReportItemVO hpRIVO =
						ReportGeneratorFactory.CreateHPManagerReportVO( vo );
					hpMessageReportItems.Add( hpRIVO );
				}
				return hpMessageReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// Converts the admin-tool budgets, periods and org units into core value objects. It then
		/// makes one call for the budget assignments that match all three lists and produces one
		/// report row per assignment returned.
		/// </summary>
		private List<BudgetReportItemVO> GetBudgets( IEnumerable<ATOrgUnitVO> pBUs,
			IEnumerable<BudgetVO> pBudgets, List<BudgetPeriodVO> pBudgetPeriods )
		{
			try
			{
				List<BudgetReportItemVO> budgetReportItems =
					new List<BudgetReportItemVO>();

				List<dalnetix.Core.Values.Budget.BudgetVO> budgets =
						new List<dalnetix.Core.Values.Budget.BudgetVO>();

				List<dalnetix.Core.Values.Budget.BudgetPeriodVO> periods =
						new List<dalnetix.Core.Values.Budget.BudgetPeriodVO>();

				List<OrgUnitVO> ous = new List<OrgUnitVO>();

				foreach ( BudgetVO budget in pBudgets )
				{
					budgets.Add( ReportGeneratorFactory.CreateBudgetVO( budget ) );
				}

				foreach ( BudgetPeriodVO budgetPeriod in pBudgetPeriods )
				{
					periods.Add( ReportGeneratorFactory.CreateBudgetPeriodVO( budgetPeriod ) );
				}

				foreach ( ATOrgUnitVO vo in pBUs )
				{
					ous.Add( ReportGeneratorFactory.CreateOrgUnitVO( vo ) );
				}
				foreach ( dalnetix.Core.Values.Budget.BudgetAssignmentVO vo in
						BudgetAssignmentBO.listForBudgetsAndPeriodsAndOrgUnits(
						budgets, periods, ous ) )
				{
					BudgetReportItemVO budgetRep =
						ReportGeneratorFactory.CreateBudgetReportVO( vo );
					budgetReportItems.Add( budgetRep );
				}

				return budgetReportItems;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}

		/// <summary>
		/// pribavlja listu svih cost centera, daj svima trazene podatke i vrati listu
		/// </summary>
		private List<CostCentersReportItemVO> getCostCentersListAll( bool pOnlyActive )
		{
			try
			{
				var reportCCS = new List<CostCentersReportItemVO>();

				// True calls listAll. False calls listAllWithNoActive, whose results are cast to
				// CostCenterVO, so an element of another type raises InvalidCastException, which
				// is rethrown as a BusinessException.
				IEnumerable<CostCenterVO> ccs =
					pOnlyActive ? 
					TelsaVio.Core.Objects.Finance.CostCenterBO.listAll() : 
					TelsaVio.Core.Objects.Finance.CostCenterBO.listAllWithNoActive().Cast<CostCenterVO>().ToList();

				// Both branches feed the same factory conversion, so the rows have the same shape
				// either way.
				foreach ( CostCenterVO vo in ccs )
				{
					CostCentersReportItemVO ccRIVO =
						ReportGeneratorFactory.CreateCostCenterReportVO( vo );
					reportCCS.Add( ccRIVO );
				}
				return reportCCS;
			}
			catch ( Exception e )
			{
				throw new BusinessException( e.Message, e );
			}
		}
	}
}
