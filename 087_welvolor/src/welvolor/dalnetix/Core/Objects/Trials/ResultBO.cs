/*
 * Business object for results on top of BaseBO; each static query hands off to the result data
 * layer, covering payable results, a doctor's projects, questionnaires in a date range and
 * questionnaires for a contract.
 */
using welvolor.dalnetix.Core.Values.Trials;
using welvolor.dalnetix.Data.Sql.Trials;

using System;
using System.Collections.Generic;
using System.Data;

namespace welvolor.dalnetix.Core.Objects.Trials
{
    public class ResultBO : BaseBO<ResultVO, ResultDO>
    {
        public ResultBO(ResultVO res)
        {
            this.Values = res;
        }

        public static List<ResultVO> SuitableToPay()
        {
            return DataInstance.SuitableToPay();
        }

        public static DataSet ListProjectsForDoctor(Guid pDoctorId)
        {
            return ResultDO.Instance.ListProjectsForDoctor(pDoctorId);
        }

        /// <summary>
        /// The date bounds reach ResultDO unchanged, so ResultDO alone decides whether they are
        /// inclusive.
        /// </summary>
        public static DataSet ListQuestionairesForDoctor(Guid pDoctorId, DateTime pFrom, DateTime pTo)
        {
            return ResultDO.Instance.ListQuestionairesForDoctor(pDoctorId, pFrom, pTo);
        }

        public static List<ResultVO> ListQuestionairesForContract(Guid pPersonId, Guid pContractId)
        {
            return DataInstance.ListQuestionairesForContract(pPersonId, pContractId);
        }


        /// <summary>
        /// Has the data layer fill this.Values in place; the flag is passed straight to Find, which
        /// decides whether sub-objects are loaded too.
        /// </summary>
        public void EnsureLoaded(bool ploadSubObject)
        {
            DataInstance.Find(this.Values, ploadSubObject);
        }

    }
}
