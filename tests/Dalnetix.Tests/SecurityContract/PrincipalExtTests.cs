/*
 * Checks how the GetName extension picks a user name from a principal's claims: the issuer claim
 * decides which claim is used, with the identity name and an empty string as fallbacks.
 */
using System.Security.Claims;
using System.Security.Principal;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Tests.SecurityContract;

public class PrincipalExtTests
{
    private static ClaimsPrincipal Principal(params Claim[] claims) => new(new ClaimsIdentity(claims, "test", ClaimTypes.Name, ClaimTypes.Role));

    [Fact]
    public void User_name_comes_from_the_claim_the_issuer_uses()
    {
        // The issuer matches PrincipalExt.JwtIssuer, so the "name" claim wins; with any other
        // issuer the NameIdentifier value "42" is returned, and with no issuer claim the
        // identity's own Name is used. A null principal gives "" rather than an exception.
        Assert.Equal("jdoe", Principal(new Claim("iss", PrincipalExt.JwtIssuer), new Claim("name", "jdoe"), new Claim(ClaimTypes.NameIdentifier, "42")).GetName());
        Assert.Equal("42", Principal(new Claim("iss", "other"), new Claim("name", "jdoe"), new Claim(ClaimTypes.NameIdentifier, "42")).GetName());
        Assert.Equal("identity", Principal(new Claim(ClaimTypes.Name, "identity")).GetName());
        Assert.Equal("", ((IPrincipal)null).GetName());
    }
}
