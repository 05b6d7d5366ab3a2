/*
 * Describes one user for database generation, linking person, person type, login and org units by
 * Guid.
 */
using System;
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.DBGen
{
    public class UserDBGenVO
    {
        #region Constructors (2)

        /// <summary>
        /// Id stays Guid.Empty here; unlike the BEVO types, no new Guid is made.
        /// </summary>
        public UserDBGenVO()
        {
            Id = Guid.Empty;
        }

        public UserDBGenVO(Guid id)
        {
            Id = id;
        }
        #endregion Constructors

        #region Properties (7)

        public Guid Id { get; set; }

        public Guid PersonId { get; set; }

        public Guid PersonTypeId { get; set; }



        /// <summary>
        /// Neither constructor sets this list, so it stays null until assigned and callers must
        /// check before iterating.
        /// </summary>
        public List<Guid> OrgUnits { get; set; }

        public string PersonSortname { get; set; }

        public string Login { get; set; }

        public string OrgUnitsName { get; set; }
        #endregion Properties
    }
}
