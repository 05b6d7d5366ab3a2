/*
 * Actions an update request can carry, numbered in declaration order from 0, with Unknown first
 * and Other last. Inserting a member shifts every later value.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest;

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
	NewActivity,
	/// <summary>
	/// Members from here down to DEACTIVATE_PERSON use upper-case underscore names, unlike the
	/// Pascal-case members around them.
	/// </summary>
	ADD_DUPLICIT_INSTITUTION,
	UPDATE_DUPLICIT_INSTITUTION,
	MERGE_DUPLICIT_INSTITUTION,
	UPDATE_INSTITUTION_TO_INDIVIDUAL,
	UPDATE_INSTITUTION_TO_INSTITUTION,
	UPDATE_INSTITUTION_TO_MIXED,
	UPDATE_INSTITUTION_TO_DOCTORAL,
	DEACTIVATE_INSTITUTION,
	ADD_DUPLICIT_PERSON,
	UPDATE_DUPLICIT_PERSON,
	MERGE_DUPLICIT_PERSON,
	DEACTIVATE_PERSON,
	AccountAcceptanceRequest,
	AccountLinkData,
	ChangeInstitutionInactivity,
	Other
}
