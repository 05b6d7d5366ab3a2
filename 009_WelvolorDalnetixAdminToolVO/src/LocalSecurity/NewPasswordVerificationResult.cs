/*
 * Four password check outcomes, with OK as 0.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.LocalSecurity;

public enum NewPasswordVerificationResult
{
	OK,
	PasswordExistsInHistory,
	PasswordNotComplexEnough,
	ForbiddenPassword
}
