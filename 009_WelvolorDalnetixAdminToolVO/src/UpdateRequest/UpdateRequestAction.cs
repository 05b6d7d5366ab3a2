namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;

/// <summary>
/// Change request actions; Unknown is the zero value, so an unset action reads as Unknown.
/// </summary>
public enum UpdateRequestAction
{
	Unknown,
	Modify,
	Delete,
	NewPerson,
	NewInstitution,
	NewWorkplace,
	NewPersonNewInstitution,
	NewUser,
	NewCostCenter,
	NewInstitutionUnit,
	ModifyPerson,
	ModifyPersonParametres,
	ModifyPersonNewInstitution,
	ModifyPersonAddWorkplace,
	ModifyInstitutionParametres,
	DeletePerson,
	DeleteInstitution,
	DeleteWorkplace,
	ReportDuplicityPerson,
	ReportDuplicityInstitution,
	ReportMissingSales,
	ModifyInstitutionUnit,
	NewActivity
}
