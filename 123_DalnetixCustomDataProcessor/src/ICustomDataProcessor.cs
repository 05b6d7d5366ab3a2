/*
 * Declares the contract for processors that build contracts from commission lists and the user
 * recorded when those contracts are saved.
 */
using System.Collections.Generic;
using TelsaVio.Core.Objects.Finance.Contract;
using TelsaVio.Core.Values;
using TelsaVio.Core.Values.Finance;

namespace Dalnetix.CustomDataProcessor
{
    public interface ICustomDataProcessor
    {
        void Run(object obj);
        void HandleSingleContract(ContractBO contr, System.Collections.IList results, CurrencyVO cur, bool fillCustomFields);
        UserVO ChangeUser { get; set; }
    }
}
