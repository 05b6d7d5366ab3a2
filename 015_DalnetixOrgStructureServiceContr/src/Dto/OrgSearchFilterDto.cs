/*
 * Holds the optional criteria FindEmployees takes: user id, login, type ids and a reference date.
 */
using System;
using System.Collections.Generic;
	namespace Dalnetix.OrgStructure.Service.Contract.Dto;

public class OrgSearchFilterDto
{
    public Guid? UserId { get; set; }
    public string Login { get; set; }
    public IList<Guid> Types { get; set; }

    public DateTime? Date { get; set; }
}
