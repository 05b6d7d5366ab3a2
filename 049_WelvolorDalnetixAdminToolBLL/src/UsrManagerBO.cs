/*
 * Business-layer singleton that builds user-management view objects from the core data layer. It
 * then overlays pending request changes through RequestObjectContainer and the ApplyChanges
 * helpers. Listing methods load each source table once and join the rows in memory, so each user
 * gets workplaces, org units, geo units, cost-center allocations, manager and details. The detail
 * and geo-unit methods reuse ListUsers and GetUserForDetail, and changes are submitted through
 * RequestBO as save or update requests rather than written directly. Password methods check a
 * candidate password against the current PasswordPolicyBO, reloading it first. Most public methods
 * rewrap any failure as a BusinessException carrying the original message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using Welvolor.Dalnetix.AdminTool.BLL.CoreData;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.CCManager;
using Welvolor.Dalnetix.AdminTool.VO.GeoUnits;
using Welvolor.Dalnetix.AdminTool.VO.Institutions;
using Welvolor.Dalnetix.AdminTool.VO.OrgStructManager;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;
using Welvolor.Dalnetix.AdminTool.VO.UsrManager;
using dalnetix.Core;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Objects.StaticLists;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Data.Sql;
using Welvolor.Dalnetix.AdminTool.RPE;
using CalendarBO = TelsaVio.Core.Objects.CalendarBO;
using BEGeoUnitVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.BEGeoUnitVO;
using BERelationREPMANAGERVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.BERelationREPMANAGERVO;
using BERelationCCALLOCVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.BERelationCCALLOCVO;
using BEOrgUnitVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.BEOrgUnitVO;
using GeoUnitVO = Welvolor.Dalnetix.AdminTool.VO.GeoUnits.GeoUnitVO;
using PersonVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.PersonVO;
using UserSettingVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.UserSettingVO;
using DriverVO = Welvolor.Dalnetix.AdminTool.VO.Tracking.DriverVO;
using CarVO = Welvolor.Dalnetix.AdminTool.VO.Tracking.CarVO;
using LicenseVO = Welvolor.Dalnetix.AdminTool.VO.UsrManager.LicenseVO;
using UserVO = TelsaVio.Core.Values.UserVO;
using WorkplaceVO = TelsaVio.Core.Values.WorkplaceVO;
using Serilog;
using Welvolor.Dalnetix.AdminTool.RPE.Data;
using dalnetix.Core.Values.Tracking;

namespace Welvolor.Dalnetix.AdminTool.BLL
{
	/// <summary>
	/// Reached through Instance. The protected constructor means only that property or a subclass
	/// can create an object.
	/// </summary>
	public class UsrManagerBO : BaseBO
	{
		#region → Singleton

		/// <summary>
		/// Set on the first read of Instance and reused by every later call.
		/// </summary>
		private static UsrManagerBO instance;
		public static UsrManagerBO Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new UsrManagerBO();
				}
				return instance;
			}
		}

		/// <summary>
		/// Protected so callers go through Instance instead of constructing their own copy.
		/// </summary>
		protected UsrManagerBO()
		{
		}
		#endregion

		#region → Rep-manager relations


		/// <summary>
		/// Walks upward from PersonId through the rep-to-manager chain and yields each manager's
		/// user. The iterator is lazy, so nothing is queried until it is enumerated, and each new
		/// enumeration runs all the queries again. Both managers and users are overlaid with
		/// pending request changes before the walk starts.
		/// </summary>
		private IEnumerable<User2VO> GetFinanceManagers(Guid PersonId, bool ApplyRpe)
		{
			var queryResultMemhisManagers = TelsaVio.Core.Objects.PersonBO.ListManagers();
			var memphisManagers = queryResultMemhisManagers.Select(m => Factories.UsrManagerFactory.CreateATBERelationREPMANAGERVO(m, m.Rep.Id)).ToList();
			memphisManagers = RequestObjectContainer.ApplyChangesToList(memphisManagers);
			memphisManagers = RequestObjectContainer.ApplyChangesFromRequestItems(memphisManagers);
			var allMemphisUsers = TelsaVio.Core.Objects.UserBO.ListForAT(true).Select(u => Factories.UsrManagerFactory.CreateATUserVO(u)).ToList();
			allMemphisUsers = RequestObjectContainer.ApplyChangesToList(allMemphisUsers);
			allMemphisUsers = RequestObjectContainer.ApplyChangesFromRequestItems(allMemphisUsers);
			// ToDictionary throws if two users share a PersonId, or if two manager records share a
			// RepId on the next line.
			var usersHT = allMemphisUsers.ToDictionary(u => u.PersonId);
			var assignments = memphisManagers.ToDictionary(assignment => assignment.RepId);
			if (!assignments.ContainsKey(PersonId))
			{
				yield break;
			}
			var nextManagerId = assignments[PersonId].ManagerId;
			// The seen set stops the walk on cycles. For A→B, B→C, C→A, starting at A yields B,
			// then C, then stops when Add(A) returns false. A manager is yielded only if they also
			// have their own manager record: for A→B with no record for B, the loop exits before
			// yielding B.
			var seen = new HashSet<Guid> { PersonId };
			while (assignments.ContainsKey(nextManagerId) && seen.Add(nextManagerId))
			{
				var currentId = nextManagerId;
				nextManagerId = assignments[nextManagerId].ManagerId;
				if (usersHT.TryGetValue(currentId, out var managerUser))
				{
					yield return managerUser;
				}
			}
		}

		/// <summary>
		/// Maps every core rep-manager relation to a VO keyed by its rep and passes the ApplyRpe
		/// flag to RpeExtenstions.ApplyChanges.
		/// </summary>
		private List<BERelationREPMANAGERVO> ListBERepManagerRelations(bool ApplyRpe)
		{
			var queryResult = TelsaVio.Core.Objects.PersonBO.ListManagers();
			var mappedResult = queryResult.Select(m => Factories.UsrManagerFactory.CreateATBERelationREPMANAGERVO(m, m.Rep.Id));
			return RpeExtenstions.ApplyChanges(mappedResult, ApplyRpe).ToList();
		}

		#endregion

		#region User assignments

		/// <summary>
		/// ListUsers - helper method for list of all users
		/// </summary>
		/// <returns></returns>
		public List<User2VO> ListUsers(bool pApplyRPEData, bool active = true)
		{
			// Every source list is fetched once up front, and the relations are resolved with
			// nested loops. Cost therefore grows with the product of the list sizes, not with the
			// number of queries. Any exception is rewrapped as a BusinessException at the end.
			try
			{
				List<User2VO> regularUsers = new List<User2VO>();
				List<TelsaVio.Core.Values.UserVO> usersFromDB = TelsaVio.Core.Objects.UserBO.ListForAT(active);
				List<WorkplaceVO> workplacesFromDB = TelsaVio.Core.Objects.WorkplaceBO.ListForUsers();
				List<TelsaVio.Core.Values.AddressVO> adressFromDB = TelsaVio.Core.Objects.AddressBO.ListForUsers();
				List<Welvolor.Dalnetix.AdminTool.VO.OrgStructManager.OrgUnitVO> orgunitsFromDB = RpeExtenstions.ApplyChanges(TelsaVio.Core.Objects.OrgUnitBO.List().Select(Factories.OrgUnitFactory.CreateOrgUnitVO)
					, pApplyRPEData)
					.ToList();
				List<BEOrgUnitVO> orgUnitAssignments = RpeExtenstions.ApplyChanges(TelsaVio.Core.Objects.OrgUnitBO.ListAssignments().Select(Factories.UsrManagerFactory.CreateBeOrgUnit)
					, pApplyRPEData)
					.ToList();
				// This overlay runs whatever pApplyRPEData is, after the conditional overlay
				// above.
				orgUnitAssignments = ApplyChangesToList(orgUnitAssignments);

				List<TelsaVio.Core.Values.GeoUnitVO> geoUnitsFromDB = TelsaVio.Core.Objects.GeoUnitBO.GetDistrictsList().ToList();
				List<TelsaVio.Core.Values.BEGeoUnitVO> geoUnitsFromDBWithPerson = TelsaVio.Core.Objects.GeoUnitBO.ListGeoUnitsWithPerson();
				List<TelsaVio.Core.Values.Finance.CostCenterVO> costCenters = TelsaVio.Core.Objects.Finance.CostCenterBO.listAll();
				// Cast throws InvalidCastException if any returned element is not a core
				// BERelationCCALLOCVO.
				List<TelsaVio.Core.Values.BERelationCCALLOCVO> ccAllocationsFromDB = TelsaVio.Core.Objects.Finance.CostCenterBO.listAllocatedForRefObj(null).Cast<TelsaVio.Core.Values.BERelationCCALLOCVO>().ToList();
				List<TelsaVio.Core.Values.BERelationREPMANAGERVO> repManagerFromDB = TelsaVio.Core.Objects.PersonBO.ListManagers();
				List<TelsaVio.Core.Values.UserDetailsVO> userDetailsFromDB = TelsaVio.Core.Objects.UserDetailsBO.List();
				List<LicenseVO> licenses = RpeExtenstions.ApplyChanges(welvolor.dalnetix.Core.Objects.LicenseBO.List().Select(Factories.UsrManagerFactory.CreateATLicenseVO), pApplyRPEData).ToList();

				if (pApplyRPEData)
				{
					regularUsers = ApplyChangesToList(regularUsers);
				}
				
				foreach (TelsaVio.Core.Values.UserVO user in usersFromDB)
				{
					User2VO userToAdd = Factories.UsrManagerFactory.CreateATUserVO(user);
					regularUsers.Add(userToAdd);
					// Licenses are matched to the user by UserId. A user with none gets an empty
					// list.
					userToAdd.Licenses = licenses.Where(l => l.UserId == userToAdd.Id).ToList();
				}

				// Replaces each workplace's address reference with the full address row that has
				// the same Id. If no row matches, the original reference stays.
				foreach (WorkplaceVO workplace in workplacesFromDB)
				{
					foreach (TelsaVio.Core.Values.AddressVO address in adressFromDB)
					{
						if (workplace.Address != null && address.Id == workplace.Address.Id)
						{
							workplace.Address = address;
						}
					}
				}
				// Same Id-based replacement for org units, using the already overlaid org-unit
				// list.
				foreach (var orgUnitUser in orgUnitAssignments)
				{
					foreach (var orgUnit in orgunitsFromDB)
					{
						if (orgUnitUser.OrgUnit != null && orgUnitUser.OrgUnit.Id == orgUnit.Id)
						{
							orgUnitUser.OrgUnit = orgUnit;
						}
					}
				}
				// Same replacement for geo units, using the district list.
				foreach (var gawp in geoUnitsFromDBWithPerson)
				{
					foreach (var gu in geoUnitsFromDB)
					{
						if (gawp.GeoUnit != null && gawp.GeoUnit.Id == gu.Id)
						{
							gawp.GeoUnit = gu;
						}
					}
				}
				// Same replacement for allocated cost centers, using the full cost-center list.
				foreach (TelsaVio.Core.Values.BERelationCCALLOCVO ccAlloc in ccAllocationsFromDB)
				{
					foreach (var costCenter in costCenters)
					{
						if (ccAlloc.CostCenter != null && ccAlloc.CostCenter.Id == costCenter.Id)
						{
							ccAlloc.CostCenter = costCenter;
						}
					}
				}

				// Each user's Person must be non-null, because its Id is read for every match
				// below.
				foreach (User2VO user in regularUsers)
				{
					List<WorkplaceVO> workplaces = new List<WorkplaceVO>();
					List<BEOrgUnitVO> orgunits = new List<BEOrgUnitVO>();
					List<TelsaVio.Core.Values.BEGeoUnitVO> geounits = new List<TelsaVio.Core.Values.BEGeoUnitVO>();
					List<TelsaVio.Core.Values.BERelationCCALLOCVO> ccallocations = new List<TelsaVio.Core.Values.BERelationCCALLOCVO>();
					foreach (WorkplaceVO workplace in workplacesFromDB)
					{
						if (workplace.Person != null && workplace.Person.Id == user.Person.Id)
						{
							workplaces.Add(workplace);
						}
					}
					foreach (BEOrgUnitVO orgUnitAssignment in orgUnitAssignments)
					{
						// Assignments whose org unit is missing or has an empty name are left off
						// the user.
						if (orgUnitAssignment.PersonId == user.Person.Id && orgUnitAssignment.OrgUnit != null && !string.IsNullOrEmpty(orgUnitAssignment.OrgUnit.Name))
						{
							orgunits.Add(orgUnitAssignment);
						}
					}
					foreach (TelsaVio.Core.Values.BEGeoUnitVO geoUnit in geoUnitsFromDBWithPerson)
					{
						if (geoUnit.Person != null && geoUnit.Person.Id == user.Person.Id)
						{
							geounits.Add(geoUnit);
						}
					}
					foreach (var allocation in ccAllocationsFromDB)
					{
						if (allocation.User != null && allocation.User.Id == user.Id)
						{
							ccallocations.Add(allocation);
						}
					}
					user.Person.Workplaces = workplaces.Select(Factories.CoreDataFactory.CreateWorkplaceVO).ToList();
					user.OrgUnits = orgunits;
					// PersonId.Value throws if the user has no PersonId, and the error is
					// rewrapped by the catch.
					user.GeoUnits = geounits.Select(g => Factories.UsrManagerFactory.CreateATBEGeoUnitVO(g, user.PersonId.Value)).ToList();
					user.AllocatedCostCenters = ccallocations.Select(Factories.UsrManagerFactory.CreateATBERelationCCALLOCVO).ToList();


					// Find returns null for a person with no manager record, and that null is
					// passed to the factory together with the user's PersonId.
					TelsaVio.Core.Values.BERelationREPMANAGERVO beRepManager = repManagerFromDB.Find(a => a.Rep.Id == user.Person.Id);
					user.Manager = Factories.UsrManagerFactory.CreateATBERelationREPMANAGERVO(beRepManager, user.PersonId.Value);

					TelsaVio.Core.Values.UserDetailsVO userDetailFromDB = userDetailsFromDB.Find(d => d.User != null && d.User.Id == user.Id);
					user.Details = Factories.UsrManagerFactory.CreateATUserDetailsVO(userDetailFromDB, user.Id);
				}

				// The final overlay runs last, so pending request changes take precedence over the
				// values assembled above.
				return RpeExtenstions.ApplyChanges(regularUsers, pApplyRPEData).ToList();
			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}

		/// <summary>
		/// GetActive - helper for list of all users who have been set to active
		/// </summary>
		/// <returns></returns>
		public List<User2VO> GetActive()
		{
			// Returns bare user VOs without workplaces, org units or other children. Unlike the
			// neighbouring methods, exceptions are not rewrapped here.
			return TelsaVio.Core.Objects.UserBO.ListActive().Select(user => Factories.UsrManagerFactory.CreateATUserVO(user)).ToList();
		}

		
		/// <summary>
		/// Builds one fully populated user. The order is: groups, cars, licenses, an overlay, org
		/// units, cost-center details, then a second overlay. Org units are filled only when both
		/// flags are true.
		/// </summary>
		public User2VO GetUserForDetail(Guid pUserId, bool pApplyRPEData, bool applyBeoOrgUnitVO = true)
		{
			try
			{
				// Cost centers valid today, keyed by Id so allocations can be enriched. A
				// duplicate Id would make ToDictionary throw.
				var allCostCenters = CostCenterBO.Instance.CostCenterList(true, DateTime.Today)
					.ToDictionary(cc => cc.Id);

				UserVO memphisUserVO =  TelsaVio.Core.Objects.UserBO.getUserInfoForAT(pUserId);
				memphisUserVO.Id = pUserId; // toto sa nepriradzuje automaticky. je to hack, ale musi to tak byt, lebo sa naruso funkcionalita console
				User2VO user = Factories.UsrManagerFactory.CreateATUserVO(memphisUserVO);

				// set groups for the user
				List<welvolor.dalnetix.Core.Values.GroupVO> groups = welvolor.dalnetix.Core.Objects.GroupBO.ListForUser(new UserVO(pUserId));

				// When the group lookup returns null, Groups keeps whatever the factory set.
				if (groups != null)
				{
					user.Groups = groups.Select(group => Factories.RoleManagementFactory.CreateATGroupVO(group)).ToList();
				}

				//set driver-car assignment
				if (UsingTrackingSystem())
				{
					var driverCarAssignments = new List<DriverVO>();
					foreach (var dbDriverCarAssignment in dalnetix.Core.Objects.Tracking.CarBO.listForUser(new UserVO(pUserId)))
					{
						var driverCarAssignment = Factories.UsrManagerFactory.CreateATDriverVO(dbDriverCarAssignment);
						driverCarAssignments.Add(driverCarAssignment);
					}
					user.Cars = driverCarAssignments;
				}
				// set licenses for the user
				List<LicenseVO> licenses = new List<LicenseVO>();
				List<welvolor.dalnetix.Core.Values.LicenseVO> dbLicenses = welvolor.dalnetix.Core.Objects.LicenseBO.ListForUser(pUserId);
				foreach (welvolor.dalnetix.Core.Values.LicenseVO dbLicense in dbLicenses)
				{
					var atlicense = Factories.UsrManagerFactory.CreateATLicenseVO(dbLicense);
					licenses.Add(atlicense);
				}
				// With no licenses, Licenses keeps the factory value instead of being set to an
				// empty list.
				if (licenses.Count > 0)
				{
					user.Licenses = licenses;
				}
				// The overlay runs before org units are built, so the org-unit filter below
				// compares against the overlaid PersonId.
				if (pApplyRPEData)
				{					
					user = ApplyChangesToItem(user);
					applyDriverCarChanges(user);
				}

				// set orgunits for the user
				if (pApplyRPEData & applyBeoOrgUnitVO)
				{
                    
                        // ListOrgUnits must return at least one unit, because the next line
                        // indexes its first element. The list is also used below to resolve each
                        // assignment's org unit.
                        var orgUnits = Welvolor.Dalnetix.AdminTool.BLL.OrgStructManager.OrgUnitBO.Instance.ListOrgUnits(pApplyRPEData);
                    GetOrgUnitUsers(orgUnits[0].Id, true); // to je docasne riesenie hackom

                    List<BEOrgUnitVO> orgunits = Welvolor.Dalnetix.AdminTool.BLL.OrgStructManager.OrgUnitBO.Instance.GetOrgUnitAssignments(pApplyRPEData)
						.Where(bou => bou.PersonId == user.PersonId)
						.Select(bou =>
						{
							// Matches on OrgUnitId, replaces the assignment's OrgUnit in place,
							// and drops the assignment when no unit matches.
							bou.OrgUnit = orgUnits.FirstOrDefault(ou => ou.OrgUnitId == bou.OrgUnit.OrgUnitId);
							return bou.OrgUnit != null ? bou : null;
						})
						.Where(bou => bou != null)
						.ToList();

					orgunits = ApplyChangesToList(orgunits);
					user.OrgUnits = orgunits;
				}

				// Cars are ordered by Sorder ascending. List.Sort is not stable, so cars with
				// equal Sorder may come out in any order.
				user.Cars.Sort((cad1, cad2) => { return cad1.Sorder.CompareTo(cad2.Sorder); });
				

				// set allocated cost centers
				foreach (BERelationCCALLOCVO allocation in user.AllocatedCostCenters)
				{
					// An allocation whose cost center is not valid today keeps its existing number
					// and group fields.
					if (allCostCenters.ContainsKey(allocation.CostCenterId))
					{
						var cc = allCostCenters[allocation.CostCenterId];

						allocation.CcNumber = cc.Number;
						allocation.CcGroupName = cc.CcGroupName;
						allocation.CcGroupNumber = cc.CcGroupNumber;
					}

				}


				// A second overlay, so request changes also override the cost-center fields just
				// filled in.
				if (pApplyRPEData)
				{
					user = ApplyChangesToItem(user);
				}
				return user;
			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Merges the user's car assignments with those found in pending CarVO change requests.
		/// Entries are grouped by Id and the first of each group is kept. Because request entries
		/// are added first, a pending version wins: if request and database both hold assignment X,
		/// the request's X stays.
		/// </summary>
		private void applyDriverCarChanges(User2VO user)
		{
			
			if (user == null || user.Cars == null)
				return;

			List<DriverVO> driverCarsForUser = user.Cars;

			// With no pending car requests, the user's cars are left unchanged.
			List<RequestObjectInfo> carRequests = RequestObjectContainer.GetAllChangedObjects(typeof(CarVO));
			if (carRequests == null)
				return;

			List<DriverVO> newOrOriginalDriverCarsForUser = carRequests
				.Where(requestInfo => requestInfo.Request != null && requestInfo.Request.ModifiedObject != null && requestInfo.Request.ModifiedObject is CarVO)
				.SelectMany(requestInfo => ((CarVO)requestInfo.Request.ModifiedObject).DriverList)
				.Where(driverCarAssignment =>  driverCarAssignment != null && driverCarAssignment.UserId == user.Id)
				.ToList();

			newOrOriginalDriverCarsForUser.AddRange(driverCarsForUser);

			List<DriverVO> distinctDriverCarsForUser = newOrOriginalDriverCarsForUser
				.GroupBy(driverCarAssignment => driverCarAssignment.Id)
				.Select(group => group.First())
				.ToList();


			user.Cars = distinctDriverCarsForUser;
		}

		/// <summary>
		/// ListUserSettings - helper method for listing all users settings
		/// </summary>
		/// <returns></returns>
		public List<UserSettingVO> GetUserSettingVOCollection()
		{
			// Converts every core setting to its admin-tool VO in the order the core list returns
			// them, with no request overlay.
			try
			{
				List<UserSettingVO> userSettingsCollection = new List<UserSettingVO>();

				foreach (TelsaVio.Core.Values.UserSettingVO userSetting in TelsaVio.Core.Objects.UserSettingBO.listForAT())
				{
					UserSettingVO userSettingItem = Factories.UsrManagerFactory.CreateATUserSettingVO(userSetting);
					userSettingsCollection.Add(userSettingItem);
				}

				return userSettingsCollection;

			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Maps the reps returned for the given user to user VOs. A null result from the core call
		/// gives an empty list.
		/// </summary>
		public List<User2VO> GetManagersUser2VOCollection(Guid pUserId)
		{
			try
			{
				List<User2VO> usersCollection = new List<User2VO>();

				// ToArray(typeof(UserVO)) throws InvalidCastException if the ArrayList holds
				// anything other than UserVO.
				ArrayList representativesFromDB = TelsaVio.Core.Objects.UserBO.listRepsForAM(new UserVO(pUserId));
				List<UserVO> representatives = representativesFromDB == null
					? new List<UserVO>()
					: new List<UserVO>((UserVO[])representativesFromDB.ToArray(typeof(UserVO)));

				foreach (UserVO representative in representatives)
				{
					User2VO user = Factories.UsrManagerFactory.CreateATUserVO(representative);
					usersCollection.Add(user);
				}

				return usersCollection;

			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Returns the hash of the plain password after optional policy checks. Three policy
		/// results become exceptions, and any other result lets the hash go ahead.
		/// </summary>
		public string CreatePasswordHash(string pPlainTextPassword, bool pVerifyPassword)
		{
			try
			{
				// With no current policy, verification is skipped even when the caller asked for
				// it.
				if(PasswordPolicyBO.CurrentPasswordPolicy == null)
				{
					pVerifyPassword = false;
				}
				else
				{
					PasswordPolicyBO.CurrentPasswordPolicy.reload(); //zoznami sa nenacitavaju, tak sa pri kazdom overovani pasu nacitaju znova kvoli multiusami
				}
				PasswordPolicyBO pasPolicy = PasswordPolicyBO.CurrentPasswordPolicy;
				PasswordPolicyBO.NewPasswordVerificationResult verResult = PasswordPolicyBO.NewPasswordVerificationResult.OK;

				if(pVerifyPassword) //na overovanie musime mat id pouzivatela
				{
					List<PolicyCharGroupVO> charGroups1 = new List<PolicyCharGroupVO>();
					// charGroups1 receives the policy's character-group details. They are not used
					// here; VerifyPassword shows them instead.
					verResult = pasPolicy.VerifyNewPassword("", pPlainTextPassword, ref charGroups1);
				}

				switch(verResult)
				{
					case PasswordPolicyBO.NewPasswordVerificationResult.PasswordNotComplexEnough:
						{
							throw new ApplicationException("Password is not complex enough!");
						}
					case PasswordPolicyBO.NewPasswordVerificationResult.PasswordExistsInHistory:
						{
							throw new ApplicationException("Password already exists in user's password history!");
						}
					case PasswordPolicyBO.NewPasswordVerificationResult.ForbiddenPassword:
						{
							throw new ApplicationException("Password can't be used, please choose another one!");
						}
					default:
						{
							break;
						}
				}

				//spravime hash pasu
				return TelsaVio.Core.Objects.UserBO.HashPassword(pPlainTextPassword);
			}
			catch(Exception ex)
			{
				 // The ApplicationExceptions thrown above are also caught here, so callers see a
				 // BusinessException with the same message.
				 throw new BusinessException(ex.Message, ex);
			}
		}

		/// <summary>
		/// True only if the setting exists and its value is exactly "1". Values such as "true" or "
		/// 1" give false.
		/// </summary>
		public bool UsingTrackingSystem()
		{
			try
			{
				var usingTrackingSystem = SettingsBO.Instance.FindByKey("USING_TRACKING_SYSTEM");
				return usingTrackingSystem != null && usingTrackingSystem.Value == "1" ? true : false;
			}
			catch(Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}
		#endregion

		#region Occupancies

		/// <summary>
		/// Builds all occupancies, attaches each user assignment to its parent by OccupancyId, then
		/// overlays pending changes on the whole list.
		/// </summary>
		public List<OccupancyVO> ListOccupancies()
		{
			try
			{
				List<OccupancyVO> occupancies = new List<OccupancyVO>();
				List<welvolor.dalnetix.Core.Values.OccupancyVO> occupDOs = new List<welvolor.dalnetix.Core.Values.OccupancyVO>(welvolor.dalnetix.Core.Objects.OccupancyBO.List());
				List<welvolor.dalnetix.Core.Values.UserOccupancyVO> userOccupDOs = new List<welvolor.dalnetix.Core.Values.UserOccupancyVO>(welvolor.dalnetix.Core.Objects.UserOccupancyBO.List());

				foreach (welvolor.dalnetix.Core.Values.OccupancyVO vo in occupDOs)
				{
					OccupancyVO occupancy = Factories.UsrManagerFactory.CreateATOccupancyVO(vo);
					occupancies.Add(occupancy);
				}
				foreach (welvolor.dalnetix.Core.Values.UserOccupancyVO uoVO in userOccupDOs)
				{
					OccupancyAssignmentVO occupAssignment = Factories.UsrManagerFactory.CreateATOccupancyAssignmentVO(uoVO);
					// Find scans the list for every assignment. Assignments whose occupancy is not
					// in the list are dropped.
					OccupancyVO parentOccupancy = occupancies.Find(vo => vo.Id == occupAssignment.OccupancyId);
					if (parentOccupancy != null)
					{
						parentOccupancy.Assignments.Add(occupAssignment);
					}
				}

				occupancies = RequestObjectContainer.ApplyChangesToList(occupancies);

				return occupancies;
			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}

		public OccupancyVO GetOccupancy(Guid pId)
		{
			try
			{
				// find() loads the occupancy row into bo.Values, which must happen before the
				// factory reads it.
				welvolor.dalnetix.Core.Objects.OccupancyBO bo = new welvolor.dalnetix.Core.Objects.OccupancyBO(new welvolor.dalnetix.Core.Values.OccupancyVO(pId));
				bo.find();

				OccupancyVO occupancy = Factories.UsrManagerFactory.CreateATOccupancyVO(bo.Values);

				foreach (welvolor.dalnetix.Core.Values.UserOccupancyVO user in welvolor.dalnetix.Core.Objects.UserOccupancyBO.ListForOccupancy(pId))
				{
					OccupancyAssignmentVO occupancyUser = Factories.UsrManagerFactory.CreateATOccupancyAssignmentVO(user);
					occupancy.Assignments.Add(occupancyUser);
				}

				// The overlay runs after assignments are attached, so request changes can replace
				// them.
				occupancy = RequestObjectContainer.ApplyChangesToItem(occupancy);

				return occupancy;
			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}
		#endregion

		public DateTime GetPlannerMinDate()
		{
			try
			{
				// load() must run before Values is read. Otherwise PlannerMinDate would not come
				// from the stored system info.
				TelsaVio.Core.Objects.SystemInfoBO systInfo = new TelsaVio.Core.Objects.SystemInfoBO();
				systInfo.load();
				return systInfo.Values.PlannerMinDate;
			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}

		public DataSet GetUsersForExport()
		{
            
			try
			{
				// Passes through the core export DataSet unchanged, apart from rewrapping errors.
				return TelsaVio.Core.Objects.UserBO.ListForExport();
			}
			catch (Exception ex)
			{
				throw new BusinessException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Returns active users with request changes applied, their core org-unit assignments, a
		/// person-type name and a computed first open date.
		/// </summary>
		public List<User2VO> GetUsersForReopen()
		{
			try
			{
				var users = TelsaVio.Core.Objects.UserBO.ListForAT(true).Select(u => Factories.UsrManagerFactory.CreateATUserVO(u)).ToList();
				users = ApplyChangesToList(users);
				
				var orgUnits = TelsaVio.Core.Objects.OrgUnitBO.List();
				var orgUnitUsers = TelsaVio.Core.Objects.OrgUnitBO.ListAssignments();
				foreach (TelsaVio.Core.Values.BEOrgUnitVO orgUnitUser in orgUnitUsers)
				{
					foreach (TelsaVio.Core.Values.OrgUnitVO orgUnit in orgUnits)
					{
						if (orgUnitUser.OrgUnit != null && orgUnitUser.OrgUnit.Id == orgUnit.Id)
						{
							orgUnitUser.OrgUnit = orgUnit;
						}
					}
				}

				foreach (User2VO user in users)
				{
					if (user.Details != null)
					{
						// The first open date is moved forward to the next working day that is not
						// a vacation or holiday. For example, a Saturday becomes the following
						// Monday unless Monday is a holiday. The loop relies on the calendar
						// eventually giving such a day.
						user.Details.FirstOpenDate = UserBO.Instance.GetFODForUser(user.Id);
						if (user.Details.FirstOpenDate != DateTime.MinValue)
						{
							while (!TelsaVio.Core.Objects.CalendarBO.IsWorkingDay(user.Details.FirstOpenDate) || TelsaVio.Core.Objects.StaticLists.CalendarSL.Instance.IsVacationOrHoliday(user.Details.FirstOpenDate))
							{
								user.Details.FirstOpenDate = user.Details.FirstOpenDate.AddDays(1);
							}
						}
						// When no date was found, the details' StartDate is used if present,
						// otherwise the value stays DateTime.MinValue.
						if (user.Details.FirstOpenDate == DateTime.MinValue)
						{
							if (user.Details.StartDate.HasValue)
							{
								user.Details.FirstOpenDate = user.Details.StartDate.Value;
							}
							else
							{
								user.Details.FirstOpenDate = DateTime.MinValue;
							}
						}
					}

					// Uses the core assignments whose OrgUnit references were resolved by the loop
					// above. Unlike the users, these are not overlaid with request changes.
					List<TelsaVio.Core.Values.BEOrgUnitVO> orgunits = new List<TelsaVio.Core.Values.BEOrgUnitVO>();
					foreach (TelsaVio.Core.Values.BEOrgUnitVO orgUnitUser in orgUnitUsers)
					{
						if (orgUnitUser.Person != null && orgUnitUser.Person.Id == user.Person.Id)
						{
							orgunits.Add(orgUnitUser);
						}
					}
					user.OrgUnits = orgunits.Select(bou => Factories.UsrManagerFactory.CreateATBEOrgUnitVO(bou, user.PersonId.Value)).ToList();
					

					// The person-type list is fetched once per user. PersonTypeName is null when
					// no type matches PersonTypeId.
					user.PersonTypeName = TelsaVio.Core.Objects.TypeBO.List(TelsaVio.Core.Values.TypeVO.TypeGroup.Persons, true)
						.Where(p => p.Id == user.PersonTypeId)
						.FirstOrDefault()
						?.DisplayName;
				}
				return users;
			}
			catch (Exception ex)
			{
				// Logged here as well as rethrown, unlike the other methods, which only rewrap.
				Log.Error(ex, ex.Message);
				throw new BusinessException(ex.Message, ex);
			}
		}

		/// <summary>
		/// Returns users with an assignment to the given org unit, joined on PersonId. Both sides
		/// are overlaid only when applyRpe is true. A user with several assignments to the unit
		/// appears once per assignment.
		/// </summary>
		public List<User2VO> GetOrgUnitUsers(Guid orgUnitId, bool applyRpe)
		{
			List<BEOrgUnitVO> orgUnitsForRelation = new TelsaVio.Core.Objects.OrgUnitBO(new TelsaVio.Core.Values.OrgUnitVO(orgUnitId))
				.getRelatedItemsList(false).Select(bou => Factories.UsrManagerFactory.CreateBeOrgUnit(bou)).ToList();
			
			if (applyRpe)
			{
				orgUnitsForRelation = RequestObjectContainer.ApplyChangesToList(orgUnitsForRelation);
			}


			List<User2VO> users = TelsaVio.Core.Objects.UserBO.listAll().Cast<UserVO>().Select(u => Factories.UsrManagerFactory.CreateATUserVO(u)).ToList();
			if (applyRpe)
			{
				users = RequestObjectContainer.ApplyChangesToList(users);
			}

			return users.Join(orgUnitsForRelation, 
				u => u.PersonId, 
				bou => bou.PersonId, 
				(u, bou) => u).ToList();
		}

		/// <summary>
		/// Creates a district geo unit for the user and adds it to the user's manager and to that
		/// manager's upward chain through update requests. Every lock check happens before anything
		/// is saved, so a locked manager stops the whole operation.
		/// </summary>
		public void CreateFinanceGeoUnitToUser(User2VO user)
		{
			if (user == null || user.Person == null)
			{
				throw new ArgumentException();
			}
			// SingleOrDefault throws if the user has more than one GEOUNITOWNER geo unit. Having
			// none leads to ArgumentException below.
			BEGeoUnitVO geoUnit = user.GeoUnits.Where(gu => gu.RelationTypeKey == "GEOUNITOWNER").SingleOrDefault();
			if (geoUnit == null || geoUnit.GeoUnit == null)
			{
				throw new ArgumentException();
			}
			Guid geoUnitId = geoUnit.GeoUnit.Id; 
			var geoUnitTypes = CoreDataBO.Instance.ListGeoUnitTypes();
			var districtType = geoUnitTypes.Find(t => t.Key == "DISTRICT");
			if (districtType == null)
			{
				throw new InvalidOperationException("District type of Geo Unit is missing in DB");
			}
			// The new unit reuses the owner geo unit's Id. Its name takes the form "<PersonalNo> -
			// <LastName>", so Details must be non-null.
			var geoUnitToCreate = new GeoUnitVO
			{
				Id = geoUnitId,
				TypeId = districtType.Id,
				IdNo1 = user.Details.PersonalNo,
				Name = string.Format("{0} - {1}", user.Details.PersonalNo, user.Person.LastName)
			};
			User2VO manager = null;
			IEnumerable<User2VO> privateManagers = null;
			if (user.Manager != null && user.Manager.ManagerId != Guid.Empty)
			{
				// Finds the manager by PersonId among all users with changes applied.
				// SingleOrDefault throws if two users share that PersonId.
				manager = ListUsers(true).Where(u => u.PersonId == user.Manager.ManagerId).SingleOrDefault();
				if (manager != null)
				{
					manager = GetUserForDetail(manager.Id, true);
					if (manager != null)
					{
						if (!RequestBO.Instance.GetObjectEditInfo(manager.GetType(), manager.Id).EditAllowed)
						{
							throw new RequestLockedException();
						}
						// The chain starts from the manager's own person, so it holds the
						// manager's superiors, not the manager. It is lazy, so Any here and the
						// loop below each query it again.
						privateManagers = GetFinanceManagers(manager.Person.Id, true);
						if (privateManagers.Any(manager => !RequestBO.Instance.GetObjectEditInfo(manager.GetType(), manager.Id).EditAllowed))
						{
							throw new RequestLockedException();
						}
					}
				
				}	
			}
			// Saved even when there is no manager. The method then returns without touching any
			// other user.
			RequestBO.Instance.SaveObject(geoUnitToCreate);

			if (manager == null)
			{
				return;
			}
			// A deep copy is kept as the before-state so UpdateObject can compare it with the
			// changed manager.
			var originalManager = (User2VO)manager.Clone(true);
			geoUnit = new BEGeoUnitVO { GeoUnit = geoUnitToCreate, PersonId = manager.Person.Id };
			manager.GeoUnits.Add(geoUnit);
			RequestBO.Instance.UpdateObject(originalManager, manager);
			foreach (var privateManager in privateManagers)
			{
				// Each superior is reloaded in full so the update request starts from complete
				// data.
				var loadedPrivateManager = GetUserForDetail(privateManager.Id, true);
				var originalPrivateManager = (BEVO)loadedPrivateManager.Clone(true);
				geoUnit = new BEGeoUnitVO { GeoUnit = geoUnitToCreate, PersonId = loadedPrivateManager.Person.Id };
				loadedPrivateManager.GeoUnits.Add(geoUnit);
				RequestBO.Instance.UpdateObject(originalPrivateManager, loadedPrivateManager);
			}
		}

		/// <summary>
		/// Collects the IDs of GEOUNITOWNER geo units held by the user's subordinates. Subordinates
		/// are resolved from the overlaid rep-manager relations and user list.
		/// </summary>
		public List<GeoUnitVO> GetSubordinatesGeoUnits(User2VO user)
		{
			if (user == null || user.Person == null || user.Person.Id == Guid.Empty)
			{
				throw new ArgumentException();
			}

			var repManagerRelation = ListBERepManagerRelations(true);
			var allUsers = ListUsers(true);
			var repManagerRelDict = new RepManagerRelationDictionary(repManagerRelation, allUsers);
			List<PersonVO> subordinates = repManagerRelDict.GetSubOrdinates(user.PersonId.Value).Select(id => new PersonVO(id)).ToList(); 
			// Every geo-unit row must have a Person, because its Id is read for each row.
			var geoUnitsFromDB = TelsaVio.Data.Sql.GeoUnitDO.Instance.ListGeoUnitsWithPerson().Select(bgu => Factories.UsrManagerFactory.CreateATBEGeoUnitVO(bgu, bgu.Person.Id)).ToList();
			var relId = TelsaVio.Core.Objects.StaticLists.RelTypeSL.Instance.getItemByKey("GEOUNITOWNER").Id;
			var geoUnits = from bgu in geoUnitsFromDB
						   join so in subordinates on bgu.PersonId equals so.Id
						   select new { bgu, so };
			geoUnits = from a in geoUnits
					   where a.bgu.RelTypeId == relId
					   select a;
			// Only the Id is filled in on the returned VOs. A geo unit owned by two subordinates
			// is returned twice.
			return geoUnits.Select(a => new GeoUnitVO(a.bgu.GeoUnit.Id)).ToList();
		}

		#region → OrgUnits

		/// <summary>
		/// Replaces the caller's user.OrgUnits with the full assignment history, including
		/// ValidFrom and ValidTo. It then overlays request changes and returns the resulting list.
		/// </summary>
		public List<BEOrgUnitVO> GetOrgUnitsForUserWithHistory(User2VO user)
		{
			var assForUser = TelsaVio.Core.Objects.OrgUnitBO.listOrgUnitsForUserWithHistory(user.Id); // orgunits assigned to user

			List<BEOrgUnitVO> origOrgs = new List<BEOrgUnitVO>();
			// Deep copies are taken because the loop below needs the previous values after
			// OrgUnits has been replaced.
			foreach (BEOrgUnitVO orgUnit in user.OrgUnits)
			{
				origOrgs.Add((BEOrgUnitVO)orgUnit.Clone(true));
			}

			user.OrgUnits = assForUser.Select(x => new BEOrgUnitVO(x.Id)
			{
				OrgUnit = Factories.OrgUnitFactory.CreateOrgUnitVO(x.OrgUnit),
				PersonId = user.Person.Id,
				ValidFrom = x.ValidFrom,
				ValidTo = x.ValidTo
			}).ToList();


			foreach (var orig in origOrgs)
			{
				// HideWinClientStructure is carried over to history entries with the same Id.
				// Previous entries with no match are discarded.
				if (user.OrgUnits.Where(x => x.Id == orig.Id).Count() != 0)
				{
					user.OrgUnits.Find(x => x.Id == orig.Id).HideWinClientStructure = orig.HideWinClientStructure;
				}
			}

			user = RequestObjectContainer.ApplyChangesToItem(user);
			return user.OrgUnits;
		}
		#endregion

		#region → Password validation

		/// <summary>
		/// Returns an empty string when the password passes or no policy exists, and otherwise a
		/// message. With two unmet groups the message is the header followed by two lines of the
		/// form "&lt;Description&gt; required characters - &lt;count&gt;". Unlike
		/// CreatePasswordHash, exceptions are not rewrapped.
		/// </summary>
		public string VerifyPassword(string pPlainTextPassword)
		{
			bool verifyPassword = true;
        


                if (PasswordPolicyBO.CurrentPasswordPolicy == null)
			{
				verifyPassword = false;
			}
			else
			{
				PasswordPolicyBO.CurrentPasswordPolicy.reload(); // zoznamy sa nenacitavaju, tak sa pri kazdom overovani pasu nacitaju  znova kvoli multiusarom
			}

			PasswordPolicyBO pasPolicy = PasswordPolicyBO.CurrentPasswordPolicy;
			PasswordPolicyBO.NewPasswordVerificationResult verResult = PasswordPolicyBO.NewPasswordVerificationResult.OK;
			List<PolicyCharGroupVO> errGroups = new List<PolicyCharGroupVO>();

			if (verifyPassword) // na overovanie musime mat ID pouzivatela
			{
				List<PolicyCharGroupVO> charGroups1 = new List<PolicyCharGroupVO>();
				verResult = pasPolicy.VerifyNewPassword("", pPlainTextPassword, ref charGroups1);
				errGroups = charGroups1;
			}

			string errMsg = "";
			// Results other than these three cases leave errMsg empty.
			switch (verResult)
			{
				case PasswordPolicyBO.NewPasswordVerificationResult.PasswordNotComplexEnough:
					{
						errMsg = "Password is not complex enough! Unmet conditions:";
						foreach (var group in errGroups)
						{
							errMsg += Environment.NewLine + group.CharGroup.Description + 
								" required characters - " + group.RequiredCharacterCount.ToString();
						}
						break;
					}
				case PasswordPolicyBO.NewPasswordVerificationResult.PasswordExistsInHistory:
					{
						errMsg = "Password already exists in user's password history!";
						break;
					}
				case PasswordPolicyBO.NewPasswordVerificationResult.ForbiddenPassword:
					{
						errMsg = "Password can't be used, please choose another one!";
						break;
					}
			}
			return errMsg;
		
		}
		#endregion

		/// <summary>
		/// Fully qualified because this field hides Serilog's static Log class inside UsrManagerBO.
		/// Entries are tagged with this class as their source context.
		/// </summary>
		private static readonly ILogger Log = Serilog.Log.ForContext<UsrManagerBO>();
	}
}
