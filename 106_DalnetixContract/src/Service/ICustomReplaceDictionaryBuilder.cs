/*
 * Declares a hook that yields extra replacement pairs for a contract. It returns a key-value
 * sequence rather than a dictionary, so the type itself does not rule out repeated keys.
 */
using Dalnetix.Contract.Dao.Contract.Domain;
using System.Collections.Generic;

namespace Dalnetix.Contract.Service
{
    public interface ICustomReplaceDictionaryBuilder
    {
        // overinhg vlastni prvky ktere budou vlozeny
        IEnumerable<KeyValuePair<string, object>> BuildDictionaryForReplacement(ContractDomain contract);
    }
}
