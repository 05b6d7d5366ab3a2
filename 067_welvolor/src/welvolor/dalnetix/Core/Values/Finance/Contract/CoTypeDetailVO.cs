/*
 * Records, for one contract type, whether it applies to persons and whether it applies to
 * institutions.
 */
using TelsaVio.Core.Values;
using System;

namespace welvolor.dalnetix.Core.Values.Finance.Contract
{
    public class CoTypeDetailVO : BaseVO
    {
        #region CONSTRUCTORS
        public CoTypeDetailVO()
            : base()
        {
        }

        public CoTypeDetailVO(Guid pId)
            : base()
        {
            Id = pId;
        }

        #endregion

        //Many-To-One
        private Guid _CoType = Guid.Empty;
        /// <summary>
        /// Both flags default to false, so a new detail applies to neither persons nor institutions
        /// until set.
        /// </summary>
        private Boolean _IsForPersons = false;
        private Boolean _IsForInstitutions = false;

        #region PROPERTIES
        /// <summary>
        /// Holds only the contract type's Guid, which is Guid.Empty until set.
        /// </summary>
        public Guid CoType
        {
            get { return this._CoType; }
            set { this._CoType = value; }
        }

        public Boolean IsForPersons
        {
            get { return this._IsForPersons; }
            set { this._IsForPersons = value; }
        }

        public Boolean IsForInstitutions
        {
            get { return this._IsForInstitutions; }
            set { this._IsForInstitutions = value; }
        }
        #endregion
    }
}
