/*
 * Declares a settings type that has no members.
 */
namespace Dalnetix.BrandPromoter.Service.Contract.Dto;

public class BrandInfoSettingsDto
{
}
