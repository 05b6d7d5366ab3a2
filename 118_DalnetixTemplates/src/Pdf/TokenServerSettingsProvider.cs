/*
 * Reads the module setting stored under this provider's settings key and resolves from it the
 * token server address for the current environment.
 */
using PRIVONOR.Configuration;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.ModuleSettings;
using System;
using System.Xml.Linq;

namespace Dalnetix.Templates.Pdf;

public class TokenServerSettingsProvider : AbstractSettingsProvider<TokenServerSettingsDto, ModuleSetting>
{
    private const string TokenServerKey = "token-server";

    private IModuleSettingDao v;

    public TokenServerSettingsProvider(IModuleSettingDao dao)
    {
        this.v = dao;
    }

    public override TokenServerSettingsDto ParseSettings(ModuleSetting ms)
    {
        var nDto = new TokenServerSettingsDto();
        nDto.TokenServer = GetTokenServer(ms);

        // Drops the last four characters, so "server/api/" becomes "server/".
        if (nDto.TokenServer.EndsWith("api/"))
            nDto.TokenServer = nDto.TokenServer[0..^4];

        return nDto;
    }

    public override ModuleSetting LoadSettings()
    {
        return v.GetSettingByKey(SettingsKey);
    }

    /// <summary>
    /// Walks the token-server elements in document order and returns the first match: in
    /// production, one with no env attribute or with env "live" in any case; elsewhere, any element
    /// not marked "live". With env="test" followed by env="live", production picks the second
    /// element and other environments the first; if nothing matches, the plain keyed value is used.
    /// </summary>
    private static string GetTokenServer(ModuleSetting ms)
    {
        var tokensservers = ms.Data.Root.Elements(TokenServerKey);
        if (tokensservers == null)
        {
            return null;
        }

        foreach (var xel in tokensservers)
        {
            var env = xel.Attribute("env")?.Value;
            if (AppConfiguration.IsProduction)
            {
                if (string.IsNullOrEmpty(env) || "live".Equals(env, StringComparison.OrdinalIgnoreCase))
                {
                    return xel.Value;
                }
            }
            else if (!"live".Equals(env, StringComparison.OrdinalIgnoreCase))
            {
                return xel.Value;
            }
        }

        return ms.GetValue(TokenServerKey);
    }
}
