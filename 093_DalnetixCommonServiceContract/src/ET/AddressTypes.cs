/*
 * Translates between stored address type keys and AddressTypeEnum in both directions. It finds the
 * table entry for an enum value by mapping the value back to its key.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET;

public class AddressTypes : LocalizedDramerexTypeEnumerationTable<AddressTypes>
{
    public static AddressTypeEnum MapEnum(string key)
    {
        switch (key)
        {
            case "HOMEADDR":
                return AddressTypeEnum.Home;
            case "FAKTURA_PLACE":
                return AddressTypeEnum.Factural;
            case "POST_PLACE":
                return AddressTypeEnum.Postal;
            case "ACT_PLACE":
                return AddressTypeEnum.Acting;
            case "INSTADDR":
                return AddressTypeEnum.Company;
            case "E_MAIL":
                return AddressTypeEnum.E_MAIL;
            // Any unmatched key, including null, maps to Other. So "E_MAIL" round-trips, but an
            // unknown key cannot be recovered from the enum.
            default:
                return AddressTypeEnum.Other;
        }
    }

    public static string MapEnum(AddressTypeEnum en)
    {
        switch (en)
        {
            case AddressTypeEnum.Home:
                return "HOMEADDR";
            case AddressTypeEnum.Factural:
                return "FAKTURA_PLACE";
            case AddressTypeEnum.Postal:
                return "POST_PLACE";
            case AddressTypeEnum.Acting:
                return "ACT_PLACE";
            case AddressTypeEnum.Company:
                return "INSTADDR";
            case AddressTypeEnum.E_MAIL:
                return "E_MAIL";
            // Other and any undefined value yield an empty string, which FindByEnum then passes to
            // FindByKey.
            default:
                return "";
        }
    }

    public DramerexTypeDto FindByEnum(AddressTypeEnum en)
    {
        return FindByKey(MapEnum(en));
    }

    /// <summary>
    /// Underlying values follow declaration order (Home = 0 through E_MAIL = 6), so inserting a
    /// member shifts every later number.
    /// </summary>
    public enum AddressTypeEnum : int
    {
        Home,
        Factural,
        Postal,
        Company,
        Other,
        Acting,
        E_MAIL
    }
}
