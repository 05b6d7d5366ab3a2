using Welvolor.StateMachine;
using Dalnetix.Contract.Domain.Enumerations;
using Dalnetix.Core.Dao;
using Dalnetix.Core.Dto;
using Dalnetix.Core.Helper.NH;
using Dalnetix.Audit.Contract;


namespace Dalnetix.Contract.Service.StateMachine
{
    /// <summary>
    /// Holds the names and data access it uses; it declares no execution step of its own.
    /// </summary>
    public class FillElectronicNumberAction : ContractAction
    {
        private const string AddElectronicNumber = "AddElectronicNumber";
        /// <summary>
        /// Name of the contract field that holds the paper number.
        /// </summary>
        private const string PaperNumberField = "CF_M_CSP";

        public IHibernateDaoSupportImpl Dao { get; set; }    
    }
}
