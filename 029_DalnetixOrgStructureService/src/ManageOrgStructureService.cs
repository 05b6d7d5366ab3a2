/*
 * Serves org-structure queries about employees, org units, superiors, subordinates, photos and
 * per-user extra data, turning DAO entities into DTOs. Several reads go through CacheService under
 * string keys built from a user or person id and often the day, and a cache hit is returned
 * without touching the database. Superior and subordinate lookups collect person-to-org-unit links
 * by recursing through OrgUnitDao parent or child relations, then filter by person type and user
 * validity. GetOrgUnitScopeUserIds builds on GetSubordinates, and UsersWithCustomerInTg and
 * IsRepresentative build on GetEmployee. Every DAO and service is a settable property, so all must
 * be assigned before any method runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Core;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using Dalnetix.Core.Dto;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.OrgStructure.Service.Contract.Dto;
using Dalnetix.OrgStructure.Service.Dto.Helper;
using Serilog;
using Spring.Transaction.Interceptor;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Security.Service.Contract.DTO;
using UserExt = Dalnetix.Common.Dto.Helper.UserExt;

namespace Dalnetix.OrgStructure.Service
{
	public class ManageOrgStructureService : IManageOrgStructureService
	{
		private static readonly ILogger Log = Serilog.Log.ForContext(typeof(ManageOrgStructureService));

		/// <summary>
		/// The DAOs and services below are assigned from outside; none is created or checked for
		/// null in this class.
		/// </summary>
		public virtual IUserDao UserDao { get; set; }
		public virtual IUserDetailDao UserDetailDao { get; set; }
		public virtual IPersonDao PersonDao { get; set; }
		public virtual IOrgUnitDao OrgUnitDao { get; set; }
		public virtual IPersonOrgUnitDao PersonOrgUnitDao { get; set; }
		public virtual ICacheService CacheService { get; set; }
		public virtual IExtraDataDao ExtraDataDao { get; set; }
		public virtual IDao<LocalBinaryData> LocalBinaryDataDao { get; set; }

		/// <summary>
		/// DFService is read only by UsersWithCustomerInTg, and RepManagerRelationDao only by
		/// FindManagers.
		/// </summary>
		public virtual IMaintainDynamicValuesService DFService { get; set; }
		public IRepManagerRelationDao RepManagerRelationDao { get; set; }

		/// <summary>
		/// Org units a person belongs to on a day, cached per person and day. The key uses only the
		/// yyyyMMdd part of the date, so any time on the same day hits the same entry. unsetDate
		/// tells the DAO whether the caller gave a date. A null DAO result is neither cached nor
		/// replaced, so the method then returns null; an empty list is cached.
		/// </summary>
		public IList<OrgUnitDto> GetOgrUnitForEmp(Guid pid, DateTime? date = null)
		{
			bool unsetDate = false;
			if (!date.HasValue)
			{
				date = DateTime.Now.ToUtcDate();
				unsetDate = true;
			}
			var cachekey = $"ouForEmp_{pid}_{date.Value:yyyyMMdd}";
			var ou = CacheService.Get<List<OrgUnitDto>>(cachekey);
			if (ou == null)
			{
				// just retrive from db
				var poulist = PersonOrgUnitDao.GetPersonOUAssociations(pid, date, unsetDate);
				if (poulist != null)
				{
					ou = poulist.Select(x => x.OrgUnit.CreateDto()).ToList();
					CacheService.Add(ou, cachekey);
				}
			}
			return ou;
		}

		#region Employee



		/// <summary>
		/// Resolves one employee record for a user on a date. When only personid is given, the user
		/// is the person's first Active user; if there is none, a warning is logged and null
		/// returned. userid.Value is read unconditionally afterwards, so one of the two ids must be
		/// supplied.
		/// </summary>
		[Spring.Transaction.Interceptor.Transaction(ReadOnly = true)]
		public virtual EmployeeDto GetEmployee(Guid? userid, DateTime? date = null, Guid? personid = null, bool skipValidityTest = false)
		{
			IList<EmployeeDto> emps = null;
			if (!date.HasValue)
				date = DateTime.Now.Date.ToUtcDate();
			if (!userid.HasValue && personid.HasValue)
			{
				var person = PersonDao.Find(personid.Value);
				userid = person.Users.Where(x => x.Flag == ObjectState.Active).FirstOrDefault()?.Id;
				if (!userid.HasValue)
				{
					Log.Warning("No user found for personId {Personid}", personid.Value);
					return null;
				}
			}
			// The cache entry holds every employee record of the user regardless of date, so the
			// date filter below runs on each call, including cache hits.
			var cachekey = $"@@emp{userid.Value}";
			emps = CacheService.Get<IList<EmployeeDto>>(cachekey);
			if (emps == null)
			{
				emps = GetEmployeeList(userid.Value);
				CacheService.Add(emps, cachekey);
			}
			// make sure voor checking validity of the emp 
			EmployeeDto emp;
			// Validity is ValidFrom <= date < ValidTo, with null meaning open. With
			// skipValidityTest the earliest ValidFrom wins; nullable ordering puts null first, so
			// an open start sorts before any date.
			if(!skipValidityTest)
				emp = emps.FirstOrDefault(x => (x.ValidFrom == null || x.ValidFrom <= date) && (x.ValidTo == null || x.ValidTo > date));
			else
				emp = emps.OrderBy(x => x.ValidFrom).ThenBy(x => x.ValidTo).FirstOrDefault();
			return emp;
		}

		/// <summary>
		/// Returns null when the user is not found, has no Active detail, or that detail has no
		/// PhotoId; otherwise copies the stored binary into a FileDto.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public virtual FileDto GetEmployeePhoto(Guid empid)
		{
			FileDto file = null;
			var user = UserDao.Find(empid, false);
			if (user != null)
			{
				var detail = user.Details.FirstOrDefault(x => x.Flag == ObjectState.Active);
				if (detail != null && detail.PhotoId.HasValue)
				{
					var photo = LocalBinaryDataDao.Find(detail.PhotoId.Value, false);
					file = new FileDto
					{
						Id = photo.Id,
						Extension = photo.Extension,
						Filename = photo.Name,
						Data = photo.Data
					};
				}
			}
			return file;
		}

		/// <summary>
		/// Stores the photo on the user's first Active detail. An existing LocalBinaryData is
		/// overwritten in place when the detail already points to one, otherwise a new one is made.
		/// The binary is saved before its Id is copied to the detail, and the detail is saved
		/// after. Returns null when the user is not found.
		/// </summary>
		[Transaction]
		public UserWithDetailDto SaveEmployeePhoto(Guid empid, byte[] data)
		{
			LocalBinaryData photo = null;
			var user = UserDao.Find(empid, false);
			if (user != null)
			{
				var detail = user.Details.FirstOrDefault(x => x.Flag == ObjectState.Active);
				photo = new LocalBinaryData();
				if (detail.PhotoId.HasValue)
					photo = LocalBinaryDataDao.Find(detail.PhotoId.Value, false);
				photo.Data = data;
				photo.Name = "Photo";
				LocalBinaryDataDao.Save(photo);
				detail.PhotoId = photo.Id;
				UserDetailDao.Save(detail);
				return UserExt.CreateUserWithDetailDto(detail.User);
			}
			return null;
		}

		/// <summary>
		/// Builds one EmployeeDto per person that PersonDao.FindByUser returns, filling contact
		/// data from the matching user and the validity period from the person, which GetEmployee
		/// then filters on.
		/// </summary>
		private IList<EmployeeDto> GetEmployeeList(Guid userid)
		{
			// Until the database model is adjusted we just select the user first
			// In the near future the db model will make a 1-1 relation between person and user
			IList<EmployeeDto> empres = new List<EmployeeDto>();
			#region Until model is better
			var users = PersonDao.FindByUser(userid); // returns a list of persons
			foreach (var p in users)
			{
				var empdto = p.CreateEmpDto();
				var captureduser = p.Users.First(x => x.Id == userid);
				empdto.Email = captureduser.Email;
				empdto.Phone = captureduser.Phone;
				empdto.UserId = captureduser.Id;
				empdto.ValidFrom = p.ValidFrom;
				empdto.ValidTo = p.ValidTo;

				if (captureduser.Details != null) 
					empdto.PersonalNo = captureduser.Details.Select(d => d.PersonalNo).FirstOrDefault();
				empres.Add(empdto);
			}
			#endregion
			return empres;
		}

		/// <summary>
		/// A null filter becomes an empty one. The optional date keeps users whose own
		/// ValidFrom/ValidTo range contains it inclusively. Unlike GetEmployeeList, no validity
		/// period is copied to the DTOs.
		/// </summary>
		public IList<EmployeeDto> FindEmployees(OrgSearchFilterDto filter)
		{
			if(filter == null)
				filter = new OrgSearchFilterDto();
			IList<User> users = PersonDao.FindEmployeeBy(filter.UserId, filter.Types, filter.Login);
			List<EmployeeDto> emps = new();
			if (filter.Date != null)
			{
				users = users.IsDateValidInclusive(_ => filter.Date.Value, u => u.ValidFrom, u => u.ValidTo).ToList();
			}
			foreach (var u in users)
			{
				var empdto = u.Person.CreateEmpDto();
				empdto.Email = u.Email;
				empdto.Phone = u.Phone;
				empdto.UserId = u.Id;
				#region Get User details
				if (u.Details != null) { 
					empdto.PersonalNo = u.Details.Select(d => d.PersonalNo).FirstOrDefault();
				}
				#endregion
				emps.Add(empdto);
			}
			return emps;
		}

		/// <summary>
		/// Only the first person returned for the user is used. Reps go through GetSuperiorForRep;
		/// every other person type goes through GetSuperiorForManager.
		/// </summary>
		[Spring.Transaction.Interceptor.Transaction]
		public virtual IList<EmployeeDto> GetSuperior(Guid userid, bool directonly = true, bool activeonly = true)
		{
			// check if the person is of any type
			var empres = new List<EmployeeDto>();
			var users = PersonDao.FindByUser(userid); // for now we assume single user assigned to a single person
			var person = users[0]; // for now we assume single user assigned to a single person
			if(person.PersonType.Id == OrgStructPersonTypes.Rep.Id)
			{
				// for representative the org structure relation is different
				GetSuperiorForRep(empres, userid, person, directonly, activeonly);
				return empres;
			}
			else 
				GetSuperiorForManager(empres, userid, person, directonly, activeonly);
			return empres;
		}

		/// <summary>
		/// Reads the caller's org-unit links for today's UTC date and passes true as directonly, so
		/// only the people linked to each of the caller's own units are collected, whatever
		/// directonly was given. Reps are dropped, and each remaining person needs a user whose
		/// ValidTo is open or after today. UserId is not set on these DTOs, and a person found
		/// through several units is added once per unit.
		/// </summary>
		private void GetSuperiorForManager(List<EmployeeDto> empres, Guid userid, Person person, bool directonly, bool activeonly)
		{
			var _poulist = PersonDao.GetPersonOUAssociationsForUser(userid, DateTime.Now.ToUtcDate(), activeonly);
			if(_poulist == null)
				return;
			// now we have a list with PersonOrgUnits
			// get all PersonOrgUnits for the ou on any higher level
			foreach (var ouperson in _poulist)
			{
				var list = new List<PersonOrgUnit>();
				GetAssociatedForOUAndSupDomain(ouperson.OrgUnit.Id, list, true);
				// filter out the reps
				list = list.Where(x => x.Person.PersonType.Id != OrgStructPersonTypes.Rep.Id).ToList();
				// loop throught the list to get the users associated
				foreach (var pou in list)
				{
					var peremp = pou.Person.CreateEmpDto();
					var empuser = pou.Person.Users.FirstOrDefault(u => (u.ValidTo == null || u.ValidTo > DateTime.Today));
					// only users that are active
					if (empuser != null)
					{
						peremp.Email = empuser.Email;
						empres.Add(peremp);
					}
				}
			}
		}


		/// <summary>
		/// Like the manager path, but uses the local date, honours directonly so parent units are
		/// also searched when it is false, and sets UserId on each result. Duplicates across units
		/// are kept here too.
		/// </summary>
		private void GetSuperiorForRep(List<EmployeeDto> empres, Guid userid, Person person, bool directonly, bool activeonly)
		{
			var _poulist = PersonDao.GetPersonOUAssociationsForUser(userid, DateTime.Today, activeonly);
			if(_poulist == null)
				return;
			// now we have a list with PersonOrgUnits
			// get all PersonOrgUnits for the ou on any higher level
			foreach (var ouperson in _poulist)
			{
				var list = new List<PersonOrgUnit>();
				GetAssociatedForOUAndSupDomain(ouperson.OrgUnit.Id, list, directonly);
				// filter out the reps
				list = list.Where(x => x.Person.PersonType.Id != OrgStructPersonTypes.Rep.Id).ToList();
				// loop throught the list to get the users associated
				foreach (var pou in list)
				{
					var empuser = pou.Person.Users.FirstOrDefault(x => (x.ValidTo == null || x.ValidTo > DateTime.Today));
					// only users that are active
					if (empuser != null)
					{
						var peremp = pou.Person.CreateEmpDto();
						peremp.Email = empuser.Email;
						peremp.UserId = empuser.Id;
						empres.Add(peremp);
					}
				}
			}
			return;
		}
		/// <summary>
		/// Collects people in the manager's units and all descendant units. reponly keeps reps;
		/// otherwise non-empty personTypeKeys keep those types; with neither, every type stays.
		/// includecurrent keeps the manager's own entry past either filter. activeonly drops
		/// associations whose ValidTo is today or earlier. Example: manager in unit A with child B,
		/// rep R linked to both; A's links are gathered before B's, so R appears once, with
		/// OrgUnitId A.
		/// </summary>
		[Transaction(ReadOnly = true)]
		public virtual IList<EmployeeDto> GetSubordinates(Guid manageruserid, bool reponly = true, bool activeonly = true, bool includecurrent = false, IList<string> personTypeKeys = null)
		{
			var empres = new List<EmployeeDto>();
			var _poulist = PersonDao.GetPersonOUAssociationsForUser(manageruserid, DateTime.Today, activeonly);
			if(_poulist == null)
				return empres;
			// now we have a list with PersonOrgUnits
			// get all PersonOrgUnits for the ou on any lower level
			foreach (var ouperson in _poulist)
			{
				var list = new List<PersonOrgUnit>();
				GetAssociatedForOUAndSubDomain(ouperson.OrgUnit.Id, list, activeonly);
				if (reponly)
				{
					// filter for just reps
					list = list.Where(x => x.Person.PersonType.Id == OrgStructPersonTypes.Rep.Id || (includecurrent && x.Person.Users.Select(y => y.Id).Contains(manageruserid))).ToList();
				}
				else if(personTypeKeys != null && personTypeKeys.Any())
				{
					//filter for provide person types 
					list = list.Where(x => personTypeKeys.Contains(x.Person.PersonType.Key) || (includecurrent && x.Person.Users.Select(y => y.Id).Contains(manageruserid))).ToList();
				}
				if (activeonly)
				{
					list = list.Where(x => x.ValidTo == null || x.ValidTo > DateTime.Today).ToList();
				}
				// loop throught the list to get the users associated
				foreach (var pou in list)
				{
					var empuser = pou.Person.Users.FirstOrDefault(x => (x.ValidTo == null || x.ValidTo > DateTime.Today));
					// only users that are active
					if (empuser != null)
					{
						var emp = pou.Person.CreateEmpDto();
						emp.Email = empuser.Email;
						emp.UserId = empuser.Id;
						emp.OrgUnitId = pou.OrgUnit.Id;
						empres.Add(emp);
					}
				}
			}
			// Duplicates are removed by employee Id, keeping the first occurrence, which fixes
			// which OrgUnitId a person linked to several units reports.
			var rslist = new List<EmployeeDto>();
			foreach (var emp in empres)
			{
				// ignore an emp if it is already in the result list
				if (!rslist.Any(x => x.Id == emp.Id))
				{
					rslist.Add(emp);
				}
			}
			return rslist;
		}
		/// <summary>
		/// Gets the user ids that are in the representative's subordinate org scope (reps + managers/supervisors),
		/// including the rep's own userId.
		/// </summary>
		/// <param name="userId">The user's id.</param>
		/// <returns>List&lt;System.Guid&gt;.</returns>
		[Transaction(ReadOnly = true)]
		public virtual IList<Guid> GetOrgUnitScopeUserIds(Guid userId)
		{
			// Cached per user and local day. GetSubordinates is called with reponly false,
			// activeonly true and includecurrent true and no type keys, so every person type below
			// the user counts.
			var cachekey = $"ouScope_{userId}_{DateTime.Today:yyyyMMdd}";
			var ids = CacheService.Get<List<Guid>>(cachekey);
			if (ids != null)
				return ids;
			var subs = GetSubordinates(userId, false, true, true);
			// Empty user ids are dropped and the rest made distinct; the user's own id is appended
			// when absent, so the list is never empty.
			ids = subs == null
				? new List<Guid>()
				: subs.Select(x => x.UserId).Where(x => x != Guid.Empty).Distinct().ToList();
			if (!ids.Contains(userId))
				ids.Add(userId);
			CacheService.Add(ids, cachekey);
			return ids;
		}

		/// <summary>
		/// Depth-first walk downwards: the unit's own associations for the current UTC date are
		/// appended first, then each child unit's, recursively. Results accumulate in the caller's
		/// list as person and org-unit id pairs.
		/// </summary>
		private void GetAssociatedForOUAndSub(Guid guid, List<PersonOrgUnitDto> poulist, bool activeonly)
		{
			DateTime date = DateTime.Now.ToUtcDate();
			var _poulist = PersonDao.GetPersonOUAssociationsByOrgUnit(guid, date, activeonly, true);

			if (_poulist != null)
				poulist.AddRange(_poulist.Select(x => new PersonOrgUnitDto(x.Person.Id, x.OrgUnit.Id)).ToList());

			var _oulist = OrgUnitDao.GetChild(guid,null, false);

			if (_oulist != null)
			{
				foreach (var o in _oulist)
				{
					GetAssociatedForOUAndSub(o.Child.Id, poulist, activeonly);
				}
			}

			return;
		}
		/// <summary>
		/// Same downward walk as GetAssociatedForOUAndSub but appends the PersonOrgUnit entities
		/// themselves, which GetSubordinates needs for person type, users and validity.
		/// </summary>
		private void GetAssociatedForOUAndSubDomain(Guid guid, List<PersonOrgUnit> poulist, bool activeonly)
		{
			var date = DateTime.Now.ToUtcDate();
			var _poulist = PersonDao.GetPersonOUAssociationsByOrgUnit(guid, date, activeonly, true);

			if (_poulist != null)
				poulist.AddRange(_poulist);

			var _oulist = OrgUnitDao.GetChild(guid, null, false);

			if (_oulist != null)
			{
				foreach (var o in _oulist)
				{
					GetAssociatedForOUAndSubDomain(o.Child.Id, poulist, activeonly);
				}
			}
			return;
		}

		/// <summary>
		/// Appends the unit's associations, always asking the DAO for active ones only;
		/// displayHidden is passed on unchanged. With directonly true it stops there, otherwise it
		/// climbs through every parent found by FindParents.
		/// </summary>
		public void GetAssociatedForOUAndSup(Guid guid, List<PersonOrgUnitDto> poulist, bool directonly = true, bool displayHidden = true)
		{
			var _poulist = PersonDao.GetPersonOUAssociationsByOrgUnit(guid, DateTime.Now.ToUtcDate(), true, displayHidden);
			if(_poulist != null)
				poulist.AddRange(_poulist.Select(x => new PersonOrgUnitDto(x.Person.Id, x.OrgUnit.Id)).ToList());

			if(directonly)
				return;

			var _oulist = OrgUnitDao.FindParents(guid, DateTime.Now.ToUtcDate(), true);
			if(_oulist != null)
			{
				foreach (var ou in _oulist)
				{
					// The recursive call passes the caller's flags on, so every parent level walks
					// further up with the same choice for hidden associations.
					GetAssociatedForOUAndSup(ou.Parent.Id, poulist, directonly, displayHidden);
				}
			}
			return;
		}
		/// <summary>
		/// Entity form of GetAssociatedForOUAndSup, always requesting active associations and
		/// including hidden ones.
		/// </summary>
		public void GetAssociatedForOUAndSupDomain(Guid guid, List<PersonOrgUnit> poulist, bool directonly = true)
		{
			var _poulist = PersonDao.GetPersonOUAssociationsByOrgUnit(guid, DateTime.Now.ToUtcDate(), true, true);
			if(_poulist != null)
				poulist.AddRange(_poulist);

			if(directonly)
				return;

			var _oulist = OrgUnitDao.FindParents(guid, DateTime.Now.ToUtcDate(), true);
			if(_oulist != null)
			{
				foreach (var ou in _oulist)
				{
					// Recursion passes directonly on, so every parent level above the starting
					// unit is reached.
					GetAssociatedForOUAndSupDomain(ou.Parent.Id, poulist, directonly);
				}
			}
			return;
		}

		#endregion

		#region User extra data
		/// <summary>
		/// Cached for 15 minutes from the first read. A missing record returns null and is not
		/// cached, so the next call queries again.
		/// </summary>
		public string GetExtraData(Guid userId, string key)
		{
			var cachekey = $"ExtraData_{userId}_{key}";
			string data = CacheService.Get<string>(cachekey);
			if (data == null)
			{
				var ed = ExtraDataDao.GetData(userId, key);
				if (ed != null)
				{
					data = ed.Data;
					CacheService.Add(data, cachekey, DateTimeOffset.Now.AddMinutes(15));
				}
			}
			return data;
		}
		/// <summary>
		/// Looks up by key alone, without a user and without the cache.
		/// </summary>
		public string GetExtraData(string key)
		{
			return ExtraDataDao.GetData(key)?.Data;
		}

		/// <summary>
		/// The cache key must match GetExtraData's format so readers see the new value at once. The
		/// cache is updated before the DAO write, with a fresh 15-minute expiry.
		/// </summary>
		[Spring.Transaction.Interceptor.Transaction]
		public void SetExtraData(Guid userId, string key, string value)
		{
			var cachekey = $"ExtraData_{userId}_{key}";
			CacheService.Remove(cachekey);
			CacheService.Add(value, cachekey, DateTimeOffset.Now.AddMinutes(15));
			ExtraDataDao.SetData(userId, key, value);
		}
		#endregion User extra data

		#region Hidden


		/// <summary>
		/// Adds the link only when no association to this unit exists whose ValidTo is open or
		/// today or later; ValidTo equal to today counts as existing here. A duplicate only logs a
		/// warning; a failure while adding is logged and rethrown to the caller.
		/// </summary>
		[Spring.Transaction.Interceptor.Transaction]
		public void AddUserToOrgUnit(Guid personId, Guid orgUnitId, bool hideinwin = false)
		{
			var check = PersonOrgUnitDao.GetPersonOUAssociations(personId).FirstOrDefault(a => a.OrgUnit.Id == orgUnitId && (a.ValidTo == null || a.ValidTo >= DateTime.Today));
			if (check == null)
			{
				try
				{
					PersonOrgUnitDao.AddPersonToOrgStructure(personId, orgUnitId, false);
				}
				catch (Exception ex)
				{
					Log.Error(ex, ex.Message);
					throw;
				}
			}

			else
			{
				Log.Warning("Trying to add person id '{0}' to orgunit id '{1}' but already exists relation id '{2}'", personId, orgUnitId, check.Id);

			}
		}

		#endregion Hidden

		/// <summary>
		/// Employees that is associated with a custid.
		/// </summary>
		/// <param name="custid">the customer id</param>
		/// <returns>List&lt;EmployeeDto&gt;.</returns>
		[Transaction(ReadOnly = true)]
		public List<EmployeeDto> UsersWithCustomerInTg(Guid custid, Guid tgid)
		{
			List<EmployeeDto> ret = new List<EmployeeDto>();
			// Takes dynamic values for the tg id and customer and keeps those equal to "1". Each
			// author becomes an employee valid today; authors without a valid record are skipped,
			// and an author with several matching values is added once per value.
			var custuserdata = DFService.GetValue(tgid, custid, null, null, null, true, true, false, false, false); 
			foreach (var c in custuserdata.Where(x => x.Value == "1"))
			{
				if (c.Author.HasValue)
				{
					var user = GetEmployee(c.Author.Value,  null, skipValidityTest:false);
					if(user!= default(EmployeeDto))
						ret.Add(user);
				}
			}
			return ret;
		}

		/// <summary>
		/// A missing date defaults to the local date, not the UTC conversion used elsewhere in this
		/// class; each relation's Parent is mapped to a DTO.
		/// </summary>
		public IList<OrgUnitDto> GetParentsOrgUnit(Guid id, DateTime? date = null, bool active = true)
		{
			if (date == null)
				date = DateTime.Now.Date;
			return OrgUnitDao.FindParents(id, date, active).Select(x => x.Parent.CreateDto()).ToList();
		}

		/// <summary>
		/// Same defaulting as GetParentsOrgUnit, mapping each relation's Child instead.
		/// </summary>
		public IList<OrgUnitDto> GetChildsOrgUnit(Guid id, DateTime? date = null, bool active = true)
		{
			if (date == null)
				date = DateTime.Now.Date;
			return OrgUnitDao.GetChild(id, date, active).Select(x => x.Child.CreateDto()).ToList();
		}

		/// <summary>
		/// Follows the manager chain until FindManager returns null, nearest manager first.
		/// Example: person P with manager M1, whose manager is M2, who has none, gives [M1, M2];
		/// with directOnly only [M1]. A person with no manager gives an empty list.
		/// </summary>
		public IEnumerable<Guid> FindManagers(Guid personId, bool directOnly = false)
		{
			var br = new List<Guid>();
			Guid? bp = personId;
			do
			{
				var res = RepManagerRelationDao.FindManager(bp.Value);
				bp = res;
				if(res != null)
					br.Add(res.Value);
				if (directOnly)
					break;
			} while (bp != null);
			return br;
		}


		[Transaction(ReadOnly = true)]
		public IList<UserDto> ListActiveUsers(DateTime from, DateTime to)
		{
			// The query is materialized with ToList before mapping, so the DTO conversion runs in
			// memory on the loaded users.
			return UserDao.Query(true).AreDateRangesIntersecting(from, to).ToList().Select(x => UserExt.CreateDto(x)).ToList();
		}

		/// <summary>
		/// Uses the employee record valid today. When OrgStructPersonTypes.Rep is null the check
		/// returns false before the employee is examined.
		/// </summary>
		public bool IsRepresentative(Guid userId)
		{
			var emp = GetEmployee(userId);
			return OrgStructPersonTypes.Rep != null && emp.PersonType.Id == OrgStructPersonTypes.Rep.Id;
		}
	}
}
