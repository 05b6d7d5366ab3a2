/*
 * Builds warehouse transaction numbers of the form orgUnit-personalNo-year-sequence, plus item
 * numbers derived from them. The sequence is a per-user counter stored as an extra data record and
 * advanced on each call to GetTransactionNumber.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using System;
using System.Linq;
using Dalnetix.Warehouse.Service.Contract;
using Spring.Transaction.Interceptor;

namespace Dalnetix.Warehouse.Service.Numbering
{
    public class PolishNumbering : ITransactionNumbering
    {
        public IExtraDataDao ExtraDataDao
        {
            get;
            set;
        }

        public IUserDetailDao UserDetailDao
        {
            get;
            set;
        }

        /// <summary>
        /// Creating transaction number from org unit, personal number, year and sequential number
        /// </summary>
        [Transaction]
        public string GetTransactionNumber(Guid dataOwner)
        {
            var userDetails = UserDetailDao.FindByUser(dataOwner).ToList();
            DateTime date = System.DateTime.Now.Date.ToUtcDate();
            // The org unit is looked up for the user at today's date converted to UTC, while the
            // year in the number comes from the local date.
            var orgUnitList = PersonOrgUnits.ET[new PersonOrgUnitKey { UserId = dataOwner, Date = date }];
            string orgUnit = orgUnitList.Select(x => x.Name).ToList().FirstOrDefault();
            // Only the first three characters are kept, so an org unit named "Sales" gives "Sal";
            // a missing org unit or personal number leaves that part empty.
            if (orgUnit != null && orgUnit.Length > 3) orgUnit = orgUnit.Substring(0, 3);
            var next = GetNextSequentialNumber(dataOwner);
            return $"{orgUnit}-{(userDetails.Any() ? userDetails[0].PersonalNo : "")}-{System.DateTime.Today.Year}-{next}";
        }

        public string GetTransactionItemNumber(string transactionNo, int sequentialProductId, Guid dataOwner)
        {
            // The item number appends the product's sequence, so transaction "Sal-P1-<year>-5"
            // with product 3 gives "Sal-P1-<year>-5-3".
            return $"{transactionNo}-{sequentialProductId}";
        }

        /// <summary>
        /// Reads, increments and saves the stored counter: the first call for a user creates the
        /// record with "1" and returns 1, and a stored "4" becomes "5" and returns 5.
        /// </summary>
        private int GetNextSequentialNumber(Guid user)
        {
            var result = ExtraDataDao.GetCurrentTransactionNumber(user);
            if (result == null)
            {
                result = new ExtraData
                {
                    Data = Convert.ToString(1),
                    Key = "WH_TRANS_ID",
                    Owner = user
                };
            }
            else
            {
                var tmp = Convert.ToInt32(result.Data);
                tmp++;
                result.Data = Convert.ToString(tmp);
            }
            ExtraDataDao.Save(result);
            return int.Parse(result.Data);
        }
    }
}
