/*
 * Converts core value objects for org units, roles, role definitions, periods, users, institutions
 * and persons into the admin tool's own VOs through independent static methods that share no state
 * and can be called in any order. Most methods return null for a null argument; the institution
 * and person mappers read their argument directly. The PeriodVO alias picks the welvolor period
 * type over the TelsaVio one that the other imported namespaces could also supply.
 */
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Welvolor.Dalnetix.AdminTool.VO.RoleManagement;
using PeriodVO = welvolor.dalnetix.Core.Values.PeriodVO;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories;

public class ATCommonFactory
{
    public static ATOrgUnitVO CreateATOrgUnitVO(OrgUnitVO orgUnit)
    {
        if (orgUnit == null) return null;
        var atOrgUnitVO = new ATOrgUnitVO();
        atOrgUnitVO.Id = orgUnit.Id;
        atOrgUnitVO.Name = orgUnit.OrgUnitName;

        // Only the four listed types are mapped; any other value skips every case and leaves Type
        // as ATOrgUnitVO initializes it.
        switch (orgUnit.Type)
        {
            case OrgUnitVO.OrgUnitType.Company:
                atOrgUnitVO.Type = ATOrgUnitVO.OUType.Company;
                break;
            case OrgUnitVO.OrgUnitType.State:
                atOrgUnitVO.Type = ATOrgUnitVO.OUType.State;
                break;
            case OrgUnitVO.OrgUnitType.Region:
                atOrgUnitVO.Type = ATOrgUnitVO.OUType.Region;
                break;
            case OrgUnitVO.OrgUnitType.Team:
                atOrgUnitVO.Type = ATOrgUnitVO.OUType.Team;
                break;
        }

        return atOrgUnitVO;
    }

    public static ATRoleVO CreateATRoleVO(RoleVO role)
    {
        if (role == null) return null;
        var atRoleVO = new ATRoleVO(role.Id);
        atRoleVO.Name = role.Name;
        atRoleVO.Description = role.Description;
        // A missing description becomes an empty string, so callers of the result never receive a
        // null Description.
        if (atRoleVO.Description == null) atRoleVO.Description = string.Empty;
        // Only the definition's Id is carried over; use CreateATRoleDefinitionVO when its name,
        // description or type strings are needed.
        if (role.Definition != null) atRoleVO.Definition = new ATRoleDefinitionVO(role.Definition.Id);
        return atRoleVO;
    }

    public static ATRoleDefinitionVO CreateATRoleDefinitionVO(RoleDefinitionVO roleDef)
    {
        if (roleDef == null) return null;
        var atDefinitionVO = new ATRoleDefinitionVO(roleDef.Id);
        atDefinitionVO.Name = roleDef.Name;
        atDefinitionVO.Description = roleDef.Description;
        if (atDefinitionVO.Description == null) atDefinitionVO.Description = string.Empty;
        // Action, application and section are copied in their string forms rather than as typed
        // values.
        atDefinitionVO.Action = roleDef.ActionTypeString;
        atDefinitionVO.Application = roleDef.ApplicationTypeString;
        atDefinitionVO.Section = roleDef.SectionTypeString;
        return atDefinitionVO;
    }

    public static ATPeriodVO CreateATPeriodVO(PeriodVO period)
    {
        if (period == null) return null;
        // PeriodType is dereferenced while the object is built, so a period without a type cannot
        // be mapped; only its Id is kept.
        var result = new ATPeriodVO(period.Id)
        {
            Name =  period.Name,
            DateValidFrom = period.DateFrom,
            DateValidTo = period.DateTo,
            PeriodTypeId = period.PeriodType.Id
        };

        return result;
    }

    public static ATUserVO CreateATUserVO(BEOrgUnitUserVO beOrgUnitUser)
    {
        // Both the wrapper and its User must be present, because every copied field comes from
        // User.
        if (beOrgUnitUser == null || beOrgUnitUser.User == null) return null;
        var atUserVO = new ATUserVO();
        atUserVO.Id = beOrgUnitUser.User.Id;
        // UserName is only a fallback: with a Person attached, the name becomes SortName, so a
        // user "jdoe" whose person sorts as "Doe, J." is shown as "Doe, J.".
        atUserVO.Name = beOrgUnitUser.User.UserName;
        if (beOrgUnitUser.User.Person != null)
        {
            atUserVO.Name = beOrgUnitUser.User.Person.SortName;
            atUserVO.PersonId = beOrgUnitUser.User.Person.Id;
            // TypeName stays unset when the person has no type.
            if (beOrgUnitUser.User.Person.Type != null)
            {
                atUserVO.TypeName = beOrgUnitUser.User.Person.Type.TypeName;
            }
        }
        atUserVO.LoginName = beOrgUnitUser.User.LoginName;

        return atUserVO;
    }

    public static ATInstitutionVO CreateATInstitutionVO(InstitutionVO institution)
    {
        var atInstitution = new ATInstitutionVO();
        atInstitution.Id = institution.Id;
        // The display name comes from PrintName.
        atInstitution.Name = institution.PrintName;
        atInstitution.VDL = institution.VDL;
        // Without an address, Active, AddressId, City, Street and Parish all keep their defaults,
        // so Active does not reflect the institution in that case.
        if (institution.Address != null)
        {
            atInstitution.Active = institution.Address.Active;
            atInstitution.AddressId = institution.Address.Id;
            atInstitution.City = institution.Address.City;
            atInstitution.Street = institution.Address.AddressLine1;
            atInstitution.Parish = institution.Address.Parish;
        }

        return atInstitution;
    }

    /// <summary>
    /// Only Id, FirstName and LastName are copied from the TelsaVio person into the user-manager
    /// PersonVO.
    /// </summary>
    public static VO.UsrManager.PersonVO CreateATPersonVO(TelsaVio.Core.Values.PersonVO person)
    {
        // Create our new object.
        var proxy = new VO.UsrManager.PersonVO()
        {
            Id = person.Id,
            FirstName = person.FirstName,
            LastName = person.LastName
        };

        return proxy;
    }
}
