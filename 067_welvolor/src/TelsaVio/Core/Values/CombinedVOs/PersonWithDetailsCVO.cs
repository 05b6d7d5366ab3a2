/*
 * Extends PersonVO with one WorkplaceVO reference, so a person and a single workplace travel
 * together as one object. The Guid constructor only assigns Id, and Workplace stays null until it
 * is set.
 */
using System;

namespace TelsaVio.Core.Values.CombinedVOs
{
    public class PersonWithDetailsCVO : PersonVO
    {
        #region Constructors
        public PersonWithDetailsCVO()
        {
        }

        public PersonWithDetailsCVO(Guid pId)
        {
            Id = pId;
        }
        #endregion Constructors

        #region Properties

        public WorkplaceVO Workplace
        {
            get { return _workplace; }
            set { _workplace = value; }
        }

        #endregion Properties

        #region Member variables
        private WorkplaceVO _workplace;
        #endregion Member variables
    }
}
