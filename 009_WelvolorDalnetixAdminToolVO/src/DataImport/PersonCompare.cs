/*
 * Bit flags: FullName is 3, the union of FirstName and LastName.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport;

[Flags]
public enum PersonCompare
{
	None = 0,
	FirstName = 1,
	LastName = 2,
	FullName = 3,
	Login = 4,
	Email = 8,
	PersonalCode = 0x10,
	Phone = 0x20
}
