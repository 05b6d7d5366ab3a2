/*
 * Pairs an update request action with a display name and maps the action to a fixed uppercase key
 * string. Key recomputes that string from Action on every read, so it is never stored and follows
 * Action as soon as Action is set.
 */
using System;

namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest
{
	public class UpdateRequestActionVO
	{
		public UpdateRequestActionVO()
		{ }

		public UpdateRequestActionVO(UpdateRequestAction pAction, string pName)
		{
			this.Action = pAction;
			this.DisplayName = pName;
		}

		public UpdateRequestAction Action { get; set; }

		public string DisplayName { get; set; }

		public string Key { get { return UpdateRequestActionVO.MapReqActionEnum(this.Action); } }

		/// <summary>
		/// Each listed enum member maps to its own distinct key; for example Modify gives MODIFY
		/// and NewPersonNewInstitution gives NEWPERSNEWINST.
		/// </summary>
		public static string MapReqActionEnum(UpdateRequestAction pAction)
		{
			switch (pAction)
			{
				case UpdateRequestAction.Modify:
					return "MODIFY";

				case UpdateRequestAction.NewPerson:
					return "NEWPERS";

				case UpdateRequestAction.NewInstitution:
					return "NEWINST";

				case UpdateRequestAction.NewWorkplace:
					return "NEWWPL";

				case UpdateRequestAction.NewUser:
					return "NEWUSER";

				case UpdateRequestAction.NewCostCenter:
					return "NEWCOSTCENTER";

				case UpdateRequestAction.NewPersonNewInstitution:
					return "NEWPERSNEWINST";

				case UpdateRequestAction.Delete:
					return "DELETE";

				case UpdateRequestAction.DeleteInstitution:
					return "DELETEINST";

				case UpdateRequestAction.DeletePerson:
					return "DELETEPERS";

				case UpdateRequestAction.ModifyInstitutionParametres:
					return "MODIFINSTPARAM";

				case UpdateRequestAction.ModifyInstitutionUnit:
					return "MODIFINSTUNIT";

				case UpdateRequestAction.ModifyPersonAddWorkplace:
					return "MODIFPERSADDWP";

				case UpdateRequestAction.ModifyPersonParametres:
					return "MODIFPERSPARAM";

				case UpdateRequestAction.NewInstitutionUnit:
					return "NEWINSTUNIT";

				case UpdateRequestAction.ReportDuplicityInstitution:
					return "DUPLICITYINST";

				case UpdateRequestAction.ReportDuplicityPerson:
					return "DUPLICITYPERS";

				case UpdateRequestAction.ReportMissingSales:
					return "MISSINGSALES";

				case UpdateRequestAction.ModifyPersonNewInstitution:
					return "MODIFPERSNEWINST";

				case UpdateRequestAction.DeleteWorkplace:
					return "DELETEWPL";


				// Any action without a case here, including an undefined cast value, yields an
				// empty string instead of throwing, so callers get no error for an unmapped
				// action.
				default:
					return string.Empty;
			}
		}


	}

}
