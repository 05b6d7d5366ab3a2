/*
 * Business object for citizenship records that adds to the BaseBO operations a static lookup
 * listing one person's citizenship entries through CitizenshipDO.Instance.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;

namespace welvolor.dalnetix.Core.Objects
{
    public class CitizenshipBO : BaseBO<CitizenshipVO, CitizenshipDO>
    {
        public CitizenshipBO()
        {
        }

        public CitizenshipBO(CitizenshipVO pVO) : base(pVO)
        { }


        public static List<CitizenshipVO> ListForPerson(Guid personId)
        {
            return CitizenshipDO.Instance.ListForPerson(personId);
        }
    }
}
