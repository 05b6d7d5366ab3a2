/*
 * Carries one person's name parts, titles, contact details, linked user id and person type, plus
 * an optional org unit and validity window; the service interface returns it from employee,
 * subordinate and superior lookups.
 */
using Dalnetix.Core.Dto;
using System;
using System.Runtime.Serialization;
	namespace Dalnetix.OrgStructure.Service.Contract.Dto;

public class EmployeeDto
    : ObjectWithIdDto
{
    [DataMember]public virtual string FirstName { get; set; }

    [DataMember]public virtual string Gender { get; set; }

    [DataMember]public virtual string LastName { get; set; }

    [DataMember]public virtual string MiddleName { get; set; }

    [DataMember]public virtual string PrintName { get; set; }

    [DataMember]public virtual string SortName { get; set; }

    [DataMember]public virtual string Title1 { get; set; }

    [DataMember]public virtual string Title2 { get; set; }

    [DataMember]public virtual string  Email { get; set; }

    public virtual OrderedKeyNameDto  PersonType{ get; set; }

    [DataMember]
    public virtual Guid UserId { get; set; }
    [DataMember]
    public string PersonalNo { get; set; }

    [DataMember]
    public string Phone { get; set; }

    /// <summary>
    /// Nullable, so an employee may come without an owning org unit.
    /// </summary>
    public Guid? OrgUnitId { get; set; }

    /// <summary>
    /// Nullable start of validity; ValidTo below may likewise be left open.
    /// </summary>
    public virtual DateTime? ValidFrom { get; set; }

    public virtual DateTime? ValidTo { get; set; }
}
