/*
 * Three gender values, with Unknown as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequestService;

public enum PersonGender
{
	Unknown,
	Male,
	Female
}
