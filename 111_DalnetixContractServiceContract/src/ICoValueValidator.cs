using System;

namespace Dalnetix.Contract.Service.Contract
{
    /// <summary>
    /// Validator per validare il testo da inserire nel campo valore dei campi controversi.
    /// Se il campo di controversie va validato secondo qualche regola va creato un validator
    /// per quel tipo di campo (ad esempio per il campo delle classifiche il quale ha un codice ed una descrizione
    /// separati da spazio) e va registrato nell'IoC dell'API.
    /// </summary>
    public interface ICoValueValidator
    {
        /// <summary>
        /// Esegue il controllo di validazione per il campo del contratto e il suo valore. 
        /// </summary>
        /// <param name="contractId">Id del contratto.</param>
        /// <param name="value">Il valore del campo passato alla validazione.</param>
        /// <returns>True se il valore e' valido altrimenti false.</returns>
        bool Validate(Guid contractId, string value);
    }
}
