/*
 * Business object for licenses; on top of the base CRUD behavior it adds a static per-user lookup
 * through the license data object.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values;
using TelsaVio.Core.Objects;

using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class LicenseBO : BaseBO<LicenseVO, LicenseDO>
    {
        public LicenseBO() : base() { }

        public LicenseBO(LicenseVO pVO) : base(pVO) { }

        /// <summary>
        /// Hands the user id straight to the data object and returns its list.
        /// </summary>
        public static List<LicenseVO> ListForUser(Guid userId)
        {
            return LicenseDO.Instance.ListForUser(userId);
        }
    }
}
