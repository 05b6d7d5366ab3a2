/*
 * Collects the string keys the module matches against: document type keys, state keys,
 * custom-field keys and commission type keys, plus numeric limits and fixed Guids. The three
 * state-key methods map a contract or sub-contract kind to a list of state keys, and the arrays
 * group type and state keys so callers can test membership. Nested classes hold role names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Contract.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.SYTEVIA.Service.Contract.Dto;

namespace Dalnetix.SYTEVIA.Service.Contract;

public static class SyteviaConstants
{
    #region Consts

    /// <summary>
    /// A contract in this state is dropped from the add-on state list returned for the Basic, Trading and
    /// Gold _Public_Documents types.
    /// </summary>
    public const string BasicType = "BASIC_SMLOUVA";
    /// <summary>
    /// Also the first entry of both NonVisible state lists and the one key removed in the
    /// Public_Documents branch of GetRequiredStateKeys.
    /// </summary>
    public const string VyrazenoStateKey = "VYRAZENO";

    /// <summary>
    /// Also the first entry of NavyseniTypes.
    /// </summary>
    public const string BasicNavyseniType = "BASIC_NAVYSENI";

    /// <summary>
    /// These four commission state keys are private and reach callers only through
    /// CommissionToBePaidStates and CommissionToPaidStates; OTEVRENA is the same string as
    /// ProvizniSmlouvaOpenStateKey.
    /// </summary>
    const string CommissionPaidKey = "VYPLACENA";
    const string CommissionToCheckKey = "KE_KONTROLE";
    const string CommissionOpenKey = "OTEVRENA";
    const string CommissionCheckedKey = "ZKONTROLOVANA";
    public const string CommissionTypeLICENCEFEEKey = "LICENCE_FEE";

    public const string ValueField = "CF_M_CASTKA"; //mZda
    public const string BruttoValueField = "CF_M_BRUTTO"; //odkaz na souvisejici brutto
    public const string DateField = "CF_M_DAY"; // mDatum
    public const string PaperNumberField = "CF_M_CSP"; //cislo papiru

    public const string BruttoZiskSyteviaFieldKey = "CF_SYTEVIA_BRUTTO";

    public const string CurrencyFieldKey = "CF_M_MENACASTKY";
    public const string BankAccountNumberFieldKey = "CF_M_CBU";
    public const string BankNumberFieldKey = "CF_M_KB";
    public const string IbanFieldKey = "CF_M_IBAN";

    public const string RamcovaSmlouvaTypeKey = "EXT_SMLOUVA";
    public const string RamcovaSmlouvaValidStateKey = "SMLOUVA_OZ_AKTIVNI";

    public const string ProvizniSmlouvaTypeKey = "EXT_COMMISSION";
    public const string ProvizniSmlouvaOpenStateKey = "OTEVRENA";

    /// <summary>
    /// Appears in every list of both sub-contract state methods except the Withdraw list of
    /// GetRequiredStateKeysEvaluation, and in the Basic, Trading and Gold result of
    /// GetRequiredStateKeys.
    /// </summary>
    public const string InvesticniAktivniStateKey = "SMLOUVA_AKTIVNI";
    
    public const string InvesticniZmenaUdajuStateKey = "SMLOUVA_ZMENA_UDAJU";
    
    public const string NavyseniAktivniStateKey = "NAVYSENI_AKTIVNI";

    public const string NavyseniAKceptovanaPodepsana = "ZADOST_NAVYSENI_AKCE";
    
    public const string StavImportovanStateKey = "STAV_UCTU_IMPORT";

    public const string StavDAEMON_INPUTStateKey = "DAEMON_INPUT";
    public const string StavDAEMON_NETTOStateKey = "DAEMON_NETTO";
    public const string StavDAEMON_CALCStateKey = "DAEMON_CALC";
    public const string StavDAEMON_COMMISSIONStateKey = "DAEMON_COMMISSION";

    public const string OrgStructureA = "A";
    public const string OrgStructureB = "B";

    public const string ZiskatelFieldKey = "CF_EX_OZ";
    
    public const string ProvizePerformanceFeeFieldKey = "CF_EX_ZPF";
    public const string ProvizeVyrociFieldKey = "CF_EX_ZVYROCI";
    public const string ProvizeVkladFieldKey = "CF_EX_ZVKLADU";

    public const string NextAnniversaryReminderDateFieldKey = "CF_S_DNUNV";
    public const string LastAnniversaryReminderDateFieldKey = "CF_S_OUNV";
    
    /// <summary>
    /// Plain ints; comparing them with a decimal converts them implicitly.
    /// </summary>
    public const int MaxProvizePerformanceFeeProcentStructureA = 30;
    public const int MaxProvizeVyrociProcentStructureB = 5;

    public const string CommissionVkladTypeKey = "INITIAL_DEPOSIT";
    public const string CommissionStavTypeKey = "PROFIT";
    public const string CommissionVyrociTypeKey = "ANNIVERSARY";

    /// <summary>
    /// Returns a new array on each call. Basic, Trading and Gold allow SMLOUVA_AKTIVNI and
    /// SMLOUVA_ZMENA_UDAJU; their Public_Documents variants allow every key in ContractStates.ET
    /// except VYRAZENO, in table order; any other value throws ArgumentOutOfRangeException.
    /// </summary>
    public static string[] GetRequiredStateKeys(ContractType contractType)
    {
        switch (contractType)
        {
            case ContractType.Basic:
            case ContractType.Trading:
            case ContractType.Gold:
                return new[] { InvesticniAktivniStateKey, InvesticniZmenaUdajuStateKey};

            case ContractType.Basic_Public_Documents:
            case ContractType.Trading_Public_Documents:
            case ContractType.Gold_Public_Documents:
                return ContractStates.ET.Select(x => x.Key).Where(x => x != VyrazenoStateKey).ToArray();

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Maps a sub-contract kind to its state keys; each kind's list includes SMLOUVA_AKTIVNI, and a
    /// value outside the three members throws ArgumentOutOfRangeException.
    /// </summary>
    public static string[] GetRequiredStateKeys(SYTEVIASubContractDto.ContractType contractType)
    {
        switch (contractType)
        {
            case SYTEVIASubContractDto.ContractType.State:
                return new[] {"STAV_UCTU_ODESLAN", InvesticniAktivniStateKey};

            case SYTEVIASubContractDto.ContractType.Add:
                return new[] {NavyseniAktivniStateKey, InvesticniAktivniStateKey, NavyseniAKceptovanaPodepsana};

            case SYTEVIASubContractDto.ContractType.Withdraw:
                return new[] {"VYPLACENO", InvesticniAktivniStateKey, "ZADOST_VYBER_PROCESO", "ZADOST_VYBER_AKCEPTO"};

            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Same State list as GetRequiredStateKeys for a sub-contract kind; Add drops
    /// ZADOST_NAVYSENI_AKCE, and Withdraw adds ZADOST_VYBER_PRIJATA but leaves out SMLOUVA_AKTIVNI,
    /// so a sub-contract can match one method's list and not the other's.
    /// </summary>
    public static string[] GetRequiredStateKeysEvaluation(SYTEVIASubContractDto.ContractType contractType)
    {
        switch (contractType)
        {
            case SYTEVIASubContractDto.ContractType.State:
                return new[] {"STAV_UCTU_ODESLAN", InvesticniAktivniStateKey};

            case SYTEVIASubContractDto.ContractType.Add:
                return new[] {NavyseniAktivniStateKey, InvesticniAktivniStateKey};

            case SYTEVIASubContractDto.ContractType.Withdraw:
                return new[]
                {
                    "ZADOST_VYBER_PRIJATA",
                    "ZADOST_VYBER_PROCESO",
                    "ZADOST_VYBER_AKCEPTO",
                    "VYPLACENO",
                };

            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    #endregion

    #region Arrays

    public static readonly System.Guid OUAgree = System.Guid.Parse("4e49608c-373f-4691-a741-f2b22460d8cc");
    /// <summary>
    /// Base contract type keys; BaseActiveTypes below is the same set without GOLD_SMLOUVA.
    /// </summary>
    public static readonly string[] BaseTypes = {"GOLD_SMLOUVA", "BASIC_SMLOUVA", "TRADING_SMLOUVA"};
    public static readonly string[] BaseActiveTypes = {"BASIC_SMLOUVA", "TRADING_SMLOUVA"};
    /// <summary>
    /// The _NAVYSENI, _VYBER and _STAV lists keep the order Basic, Trading, Gold, unlike BaseTypes,
    /// which starts with Gold.
    /// </summary>
    public static readonly string[] NavyseniTypes = {BasicNavyseniType, "TRADING_NAVYSENI", "GOLD_NAVYSENI"};
    public static readonly string[] VyberTypes = {"BASIC_VYBER", "TRADING_VYBER", "GOLD_VYBER"};
    public static readonly string[] StavTypes = {"BASIC_STAV", "TRADING_STAV", "GOLD_STAV"};

    /// <summary>
    /// The list below is identical except that it omits KONCEPT.
    /// </summary>
    public static readonly string[] NonVisibleContractTypes =
    {
        VyrazenoStateKey,
        "KONCEPT",
        "FAKTURA_ZAPLACENA",
        "VYBER_UKONCEN",
        "NAVYSENI_UKONCENO",
        StavImportovanStateKey,
        StavDAEMON_COMMISSIONStateKey,
        StavDAEMON_CALCStateKey,
        StavDAEMON_NETTOStateKey,
        StavDAEMON_INPUTStateKey
    };

    public static readonly string[] NonVisibleContractTypesWithConcept =
    {
        VyrazenoStateKey,
        "FAKTURA_ZAPLACENA",
        "VYBER_UKONCEN",
        "NAVYSENI_UKONCENO",
        StavImportovanStateKey,
        StavDAEMON_COMMISSIONStateKey,
        StavDAEMON_CALCStateKey,
        StavDAEMON_NETTOStateKey,
        StavDAEMON_INPUTStateKey
    };

    /// <summary>
    /// A one-element array, so callers can test membership the same way as with the longer state
    /// lists.
    /// </summary>
    public static readonly string[] WithdrawCommittedStates =
    {
        "VYPLACENO"
    };

    /// <summary>
    /// Trading and Gold base and _NAVYSENI types; no Basic key appears.
    /// </summary>
    public static readonly string[] TradingTypesForVyroci = {"GOLD_SMLOUVA", "TRADING_SMLOUVA", "TRADING_NAVYSENI", "GOLD_NAVYSENI"};

    /// <summary>
    /// Two entries repeat other constants' values: ZADOST_NAVYSENI_AKCE equals
    /// NavyseniAKceptovanaPodepsana and SMLOUVA_ZMENA_UDAJU equals InvesticniZmenaUdajuStateKey.
    /// </summary>
    public static readonly string[] ProcessingStates =
    {
        // Investice
        "ZADOST_NAVYSENI_PRIJ",
        "ZADOST_NAVYSENI_PROC",
        "ZADOST_NAVYSENI_AKCE",
        "SMLOUVA_ZAPLACENA",
        // Vyber
        "ZADOST_VYBER_PRIJATA",
        "SMLOUVA_ODESLANA",
        "ZADOST_VYBER_PROCESO",
        "ZADOST_VYBER_AKCEPTO",
        // Koncept   
        "SMLOUVA_PODEPSANA",
        //  Úprava smlouvy
        "SMLOUVA_ZMENA_UDAJU"
    };

    /// <summary>
    /// OTEVRENA, KE_KONTROLE and ZKONTROLOVANA fall here; only VYPLACENA is in
    /// CommissionToPaidStates, so no key sits in both lists.
    /// </summary>
    public static readonly string[] CommissionToBePaidStates =
    {
        CommissionOpenKey,
        CommissionToCheckKey,
        CommissionCheckedKey
    };

    public static readonly string[] CommissionToPaidStates =
    {
        CommissionPaidKey
    };

    #endregion

    #region Uniques

    public static readonly decimal BasicMaxProfit = 1.3M;
    public static readonly Guid MotherOfAllInstitutions = new("2ED99210-BFFF-4348-AB8A-8969819F4DEB");

    /// <summary>
    /// Keyed by base type key; BASIC_SMLOUVA has no entry, so the indexer throws
    /// KeyNotFoundException for it while TryGetValue returns false.
    /// </summary>
    public static readonly Dictionary<string, decimal> MinimalInvestments = new()
    {
        {"TRADING_SMLOUVA", 500000m},
        {"GOLD_SMLOUVA", 10000000m},
    };

    #endregion

    #region Submodule classes

    public static class SyteviaContractRoles
    {
        #region Arrays

        /// <summary>
        /// Each entry is a full role name with the WinClient.Contracts prefix.
        /// </summary>
        public static readonly string[] IgnoreRoles =
            {
                "WinClient.Contracts.EditAttachments",
                "WinClient.Contracts.PrintPDF",
                "WinClient.Contracts.ChangeType",
                "WinClient.Contracts.Print",
                "WinClient.Contracts.ViewNotes",
                "WinClient.Contracts.EditNotes",
                "WinClient.Contracts.ShiftState"
            }
            ;

        #endregion
    }

    public static class InvestmentWebRoles
    {
        #region Consts

        public const string AgentViewCommissions = "InvestmentWeb.Agent.ViewCommissions";

        #endregion
    }

    #endregion
}
