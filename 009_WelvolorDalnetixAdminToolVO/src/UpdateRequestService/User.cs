/*
 * Requesting user referenced by UpdateRequest.Applicant; it adds one name string to the base
 * object.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService
{
	public class User : BaseObject
	{
		public string NameWithOrgUnit { get; set; }
	}
}
