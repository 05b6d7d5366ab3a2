/*
 * Declares the org-structure operations: looking up employees and their org units, walking unit
 * parents and children, finding subordinates, superiors and managers, storing employee photos and
 * per-user extra data, and listing active users in a time range.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.OrgStructure.Service.Contract.Dto;

namespace Dalnetix.OrgStructure.Service.Contract;

	public interface IManageOrgStructureService
{
    IList<OrgUnitDto> GetOgrUnitForEmp(Guid pid, DateTime? date = null);

    /// <summary>
    /// Every key parameter is nullable or defaulted, so callers pass only the ones they have.
    /// </summary>
    EmployeeDto GetEmployee(Guid? userid, DateTime? date = null, Guid? personid = null, bool skipValidityTest = false); 
    
    IList<OrgUnitDto> GetParentsOrgUnit(Guid id, DateTime? date = null, bool active = true);
    IList<OrgUnitDto> GetChildsOrgUnit(Guid id, DateTime? date = null, bool active = true);

    IList<EmployeeDto> FindEmployees(OrgSearchFilterDto filter);

    IList<EmployeeDto> GetSubordinates(Guid managerid, bool reponly = true, bool activeonly = true, bool includecurrent = false,
        IList<string> personTypeKeys = null);

    IList<Guid> GetOrgUnitScopeUserIds(Guid userId);

    IList<EmployeeDto> GetSuperior(Guid userid, bool directonly = true, bool activeonly = true);

    FileDto GetEmployeePhoto(Guid empid);

    UserWithDetailDto SaveEmployeePhoto(Guid empid, byte[] data);
    string GetExtraData(Guid userId, string key);

    /// <summary>
    /// Overload without a user id; which user's data it reads is not fixed by this signature.
    /// </summary>
    string GetExtraData(string key);

    void SetExtraData(Guid userId, string key, string value);

    void AddUserToOrgUnit(Guid personId, Guid orgUnitId, bool hideinwin = false);

    /// <summary>
    /// Returns void, so any result must come back through the caller-supplied poulist.
    /// </summary>
    void GetAssociatedForOUAndSup(Guid guid, List<PersonOrgUnitDto> poulist, bool directonly = true,
        bool displayHidden = true);

    List<EmployeeDto> UsersWithCustomerInTg(Guid custid, Guid tgid);

    IEnumerable<Guid> FindManagers(Guid personId, bool directOnly = false);

    IList<UserDto> ListActiveUsers(DateTime from, DateTime to);

    bool IsRepresentative(Guid userId);
}
