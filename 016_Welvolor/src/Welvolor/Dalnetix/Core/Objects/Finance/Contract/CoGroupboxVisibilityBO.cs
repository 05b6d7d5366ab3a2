/*
 * Holds one CoGroupboxVisibilityVO. Static methods ask the CoGroupboxVisibilityDO singleton which
 * group boxes a contract shows for a set of roles, which roles apply, and which values belong to a
 * cloned contract. Both ListGroupboxesForContract overloads also hand the data layer the field
 * list held in COFieldSL, so visibility is worked out against those static field definitions.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core;
using welvolor.dalnetix.Data.Sql.Finance.Contract;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values.Finance.Contract;
using welvolor.dalnetix.Core.Objects.Finance.Contract.StaticLists;
using TelsaVio.Core.Values.Finance;

namespace welvolor.dalnetix.Core.Objects.Finance.Contract
{
	public class CoGroupboxVisibilityBO : IBusinessObject
	{
		private CoGroupboxVisibilityVO _vo = new CoGroupboxVisibilityVO();

		public CoGroupboxVisibilityBO()
		{
		}

		public CoGroupboxVisibilityBO(Guid pId)
		{
			_vo = new CoGroupboxVisibilityVO(pId);
		}

		public CoGroupboxVisibilityVO Values
		{
			get { return _vo; }
			set { _vo = value; }
		}

		public IValueObject ValuesVO
		{
			get { return _vo; }
		}

		public static List<CoGroupboxVisibilityVO> ListGroupboxesForContract(ContractVO pContract, List<RoleVO> pRoleList)
		{
			return CoGroupboxVisibilityDO.Instance.ListGroupboxesForContract(pContract, pRoleList, COFieldSL.Instance.List);
		}

		/// <summary>
		/// Differs from the overload above only in passing pContractType explicitly. Both forward
		/// COFieldSL's current List alongside the contract and roles.
		/// </summary>
		public static List<CoGroupboxVisibilityVO> ListGroupboxesForContract(ContractVO pContract, CoTypeVO pContractType, List<RoleVO> pRoleList)
		{
			return CoGroupboxVisibilityDO.Instance.ListGroupboxesForContract(pContract, pContractType, pRoleList, COFieldSL.Instance.List);
		}

        public static List<CoGroupboxVisibilityVO> ListForCOTypes(List<Guid> pTypes)
        {
            return CoGroupboxVisibilityDO.Instance.ListForCOTypes(pTypes);
        }

        /// <summary>
        /// Returns the roles the data layer resolves for the contract's group boxes, given the
        /// caller's role list.
        /// </summary>
        public static List<RoleVO> ListRolesForGroupboxesForContract(ContractVO pContractVO, List<RoleVO> pRoleList)
        {
            return CoGroupboxVisibilityDO.Instance.ListRolesForGroupboxesForContract(pContractVO, pRoleList);
        }

        /// <summary>
        /// Returns a Guid-keyed map of string values read for the cloned contract under the given
        /// roles, exactly as the data layer builds it.
        /// </summary>
        public static Dictionary<Guid, string> ListValuesForClonnedContract(ContractVO _clonnedContract, List<RoleVO> pRoleList)
        {
            return CoGroupboxVisibilityDO.Instance.ListValuesForClonnedContract(_clonnedContract, pRoleList);
        }
    }
}
