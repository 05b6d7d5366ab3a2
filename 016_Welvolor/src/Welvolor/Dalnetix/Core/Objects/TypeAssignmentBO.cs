/*
 * Type assignment object on BaseBO. Its one static query asks TypeAssignmentDO for the types in a
 * given type group that are assigned to a user within a validity range given by two dates.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Objects;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Business object for TypeAssignment.
    /// </summary>
    public class TypeAssignmentBO : BaseBO<TypeAssignmentVO, TypeAssignmentDO>
    {
        public TypeAssignmentBO()
        {
        }

        public TypeAssignmentBO(TypeAssignmentVO pVO)
            : base(pVO)
        {
        }
        #region -static methods-
        public static List<TelsaVio.Core.Values.TypeVO> GetAssignedTypesByUserAndKey(TelsaVio.Core.Values.UserVO pUser, TelsaVio.Core.Values.TypeVO.TypeGroup pKey, DateTime pValidFrom,DateTime pValidTo)
        {
            // Both dates are passed on as given; no order check happens here.
            return TypeAssignmentDO.Instance.GetAssignedTypesByUserAndKey(pUser,pKey,pValidFrom,pValidTo);
        }
        #endregion -static methods-
    }
}
