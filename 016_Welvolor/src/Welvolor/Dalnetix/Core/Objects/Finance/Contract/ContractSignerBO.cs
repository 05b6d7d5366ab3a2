/*
 * Wraps one ContractSignerVO and passes its IsNew and IsLoaded flags through. Static methods fetch
 * signers from the ContractSignerDO singleton: every signer for a user valid on a date, or one
 * signer matched against a creation date.
 */
using System;
using System.Collections;
using TelsaVio.Core;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Data.Sql.Finance.Contract;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
    public class ContractSignerBO : IBusinessObject
    {
        private ContractSignerVO _vo = new ContractSignerVO();

        public ContractSignerBO()
        {
        }

        public ContractSignerBO(Guid pId)
        {
            _vo = new ContractSignerVO(pId);
        }

        /// <summary>
        /// A null argument yields a fresh empty value object, so Values is not null after this
        /// constructor.
        /// </summary>
        public ContractSignerBO(ContractSignerVO pVO)
        {
            _vo = pVO == null ? new ContractSignerVO() : pVO;
        }

        public ContractSignerVO Values
        {
            get { return _vo; }
            set { _vo = value; }
        }

        public IValueObject ValuesVO
        {
            get { return _vo; }
        }

        public bool IsNew
        {
            get { return _vo.IsNew; }
        }

        public bool IsLoaded
        {
            get { return _vo.IsLoaded; }
        }
        public static ArrayList loadContractSigners(UserVO pUser, DateTime pDateValid)
        {
            return ContractSignerDO.Instance.loadContractSigners(pUser, pDateValid);
        }
        /// <summary>
        /// Forwards to ContractSignerDO.findSigner with the given signer object and creation date
        /// and returns its result.
        /// </summary>
        public static ContractSignerVO LoadSigner(ContractSignerVO pUser, DateTime pDateCreated)
        {
            return ContractSignerDO.Instance.findSigner(pUser, pDateCreated);
        }
    }
}
