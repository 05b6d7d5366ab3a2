/*
 * Carries the resolved token server address, with any trailing "api/" removed.
 */
namespace Dalnetix.Templates.Pdf;

public class TokenServerSettingsDto
{
    public string TokenServer { get; set; }
}
