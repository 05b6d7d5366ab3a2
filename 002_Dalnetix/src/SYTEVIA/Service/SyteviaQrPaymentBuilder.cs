/*
 * Builds the [QR_PAYMENT] replacement entry for a contract template. It picks the target IBAN and
 * a payment comment by contract type, takes the amount from the commission service or the
 * CF_M_CASTKA field, and passes them to QrPaymentHelper. It yields a single entry, or nothing when
 * no IBAN or usable amount is found.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service;
using Dalnetix.Contract.Service.Contract;
using Dalnetix.SYTEVIA.Service.Contract;
using Serilog;

namespace Dalnetix.SYTEVIA.Service;

public class SyteviaQrPaymentBuilder : ICustomReplaceDictionaryBuilder
{
    private static readonly ILogger Log = global::Serilog.Log.ForContext<SyteviaQrPaymentBuilder>();
    protected IContractService ContractService { get; set; }

    public IEnumerable<KeyValuePair<string, object>> BuildDictionaryForReplacement(ContractDomain contract)
    {
        // The paper number comes from CF_M_CSP, falling back to the parent contract's value; it
        // also starts the comment, e.g. "123, Vklad, ".
        var paperNumber = contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_CSP")?.Value ?? contract.ParentContract?.Values?.FirstOrDefault(v => v.Field.Key == "CF_M_CSP")?.Value;
        string iban = null;
        var comment = paperNumber == null ? null : paperNumber + ", ";

        // -1 means no amount yet; only the commission branch sets one, and the others read
        // CF_M_CASTKA further down.
        var amount = -1m;
        // Deposit types pay into the company's own account, while withdrawal and commission types
        // pay to the client account on the contract or its parent.
        if (SyteviaConstants.BaseTypes.Contains(contract.Type.Key) || SyteviaConstants.NavyseniTypes.Contains(contract.Type.Key))
        {
            comment = comment + "Vklad, ";
            iban = ContractService.GetSetting().CompanyBankAccountIban;
        }
        else if (SyteviaConstants.VyberTypes.Contains(contract.Type.Key))
        {
            comment = comment + "Vyber, ";

            iban = GetIbanFromContract(contract) ?? GetIbanFromContract(contract.ParentContract);
        }
        else if ("EXT_COMMISSION" == contract.Type.Key)
        {
            comment = comment + "Obchod, ";

            iban = GetIbanFromContract(contract) ?? GetIbanFromContract(contract.ParentContract);
            amount = ContractService.GetCommisionAmount(contract.Id, null);
            // decimal.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
            amount = decimal.Round(amount);
        }

        // Types outside the three branches, or contracts with no client account, leave iban null
        // and produce no entry.
        if (iban == null)
        {
            yield break;
        }

        if (amount < 0)
        {
            // Text that fails to parse ends the sequence; a parsed negative amount is caught by
            // the next check.
            if (!decimal.TryParse(contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_CASTKA")?.Value, out amount))
            {
                yield break;
            }
        }
        if (amount < 0)
        {
            yield break;
        }

        var currency = contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_MENACASTKY")?.Value;
        // A blank currency or "Kč" is sent as the ISO code CZK.
        if (string.IsNullOrWhiteSpace(currency) || currency == "Kč")
        {
            currency = "CZK";
        }

        // The comment ends with the person's printed name and the fixed suffix, e.g. "123, Vyber,
        // <name>, ObraLix".
        comment += contract.Person.PrintName + ", ObraLix";

        var msg = QrPaymentHelper.GenerateQrMessage(iban, amount, currency, comment, paperNumber);
        Log.Information("For contract {0} generated QR payment: {1}", contract.Id, msg);
        yield return new KeyValuePair<string, object>("[QR_PAYMENT]", msg);
    }

    /// <summary>
    /// Returns null for a null contract, so a missing parent simply gives no IBAN. Otherwise it
    /// prefers CF_M_IBAN and falls back to converting a domestic account number plus bank code.
    /// </summary>
    private static string GetIbanFromContract(ContractDomain contract)
    {
        if (contract == null)
        {
            return null;
        }

        var iban = contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_IBAN")?.Value;
        if (!string.IsNullOrWhiteSpace(iban))
        {
            // Spaces are stripped so a grouped IBAN is sent as one block.
            return iban.Replace(" ", "");
        }

        var cbu = contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_CBU")?.Value;
        var kb = contract.Values.FirstOrDefault(v => v.Field.Key == "CF_M_KB")?.Value;

        // Both the account number and the bank code are needed to build an IBAN.
        if (string.IsNullOrWhiteSpace(cbu) || string.IsNullOrWhiteSpace(kb))
        {
            return null;
        }

        return dalnetix.Validation.IBAN.ConvertCzechBankAccountToIban(cbu, kb);
    }
}
