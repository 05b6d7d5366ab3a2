using System;
using System.Buffers;
using System.Security.Claims;
using System.Security.Principal;

namespace Dalnetix.Core;

/// <summary>
/// Claim-Konventionen für die Impersonation (act-Claim, RFC 8693 Stil) sowie der zentrale Zugriff auf den Impersonations-Status.
/// </summary>
public static class ImpersonationClaims
{
	/// <summary>
	/// Claim type für den aktuellen Akteur, wenn jemand als ein anderer Benutzer agiert.
	/// </summary>
	public const string Act = "act";

	/// <summary>
	/// Claim-Type in den Identity-Claims, wenn von einem Benutzer impersonated wird.
	/// </summary>
	public const string UserId = "impersonator_id";

	/// <summary>
	/// Impersonator login claim type.
	/// </summary>
	public const string Login = "impersonator_login";

	/// <summary>
	/// Impersonator name claim type.
	/// </summary>
	public const string Name = "impersonator_name";

	/// <summary>
	/// True wenn der mitgegebene Prinzipal gerade impersoniert wird.
	/// </summary>
	public static bool IsImpersonated(IPrincipal principal)
	{
		// Only the presence of the name claim counts as impersonation. The act claim is not
		// checked.
		return (principal as ClaimsPrincipal)?.FindFirst(Name) != null;
	}

	/// <summary>
	/// Liefert ein lesbares Label des aktuell impersonierten Benutzers (oder null, wenn nicht impersoniert).
	/// </summary>
	public static string Describe(IPrincipal principal)
	{
		// Without a name claim the result is null, even if a login claim is present.
		if ((principal as ClaimsPrincipal)?.FindFirst(Name)?.Value is not { } name)
			return null;
		if ((principal as ClaimsPrincipal)?.FindFirst(Login)?.Value is not { } login)
			return name;
		return login + " (" + name + ")";
	}

	/// <summary>
	/// Parst einen <see cref="Act"/>-Claim-Wert (oder einen analogen JSON-Snapshot) und liefert die Tenant-User-Identität des Akteurs.
	/// </summary>
	public static bool TryParseAct(string actJson, out Guid? tenantUserId, out string login, out string name)
	{
		tenantUserId = null;
		login = null;
		name = null;

		if (string.IsNullOrWhiteSpace(actJson))
			return false;

		try
		{
			// Malformed JSON is caught below as JsonException and yields false.
			using var doc = System.Text.Json.JsonDocument.Parse(actJson);
			if (doc.RootElement.ValueKind != System.Text.Json.JsonValueKind.Object)
				return false;

			string StringProp(string key)
			{
				// Missing or non-string properties are treated as null.
				if (!doc.RootElement.TryGetProperty(key, out var prop) || prop.ValueKind != System.Text.Json.JsonValueKind.String)
					return null;
				return prop.GetString();
			}

			// A missing or invalid tuid leaves tenantUserId null but still returns true.
			tenantUserId = Guid.TryParse(StringProp("tuid"), out var tuid) ? tuid : null;
			login = StringProp("login");
			// The name falls back to login, then to sub, and may end up null.
			name = StringProp("name") ?? login ?? StringProp("sub");

			// True means only that the root is a JSON object. All outputs may still be null.
			return true;
		}
		catch (System.Text.Json.JsonException)
		{
			return false;
		}
	}
}
