/*
 * Pairs an activity with a person name and an institution unit name held as plain strings, without
 * deriving from BaseVO.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values.CombinedVOs
{
    /// <summary>
    /// Combination of Activity and Person
    /// </summary>
    public class PersonActivityVO
    {
        #region Constructors

        public PersonActivityVO() { }

        /// <summary>
        /// The three arguments are stored unchanged and not checked, so a null name stays null.
        /// </summary>
        public PersonActivityVO(ActivityVO pAct, String personName, String institutionUnitName)
        {
            Activity = pAct;
            PersonName = personName;
            InstitutionUnitName = institutionUnitName;
        }

        #endregion

        public ActivityVO Activity { get; set; }

        public String PersonName { get; set; }
        public String InstitutionUnitName { get; set; }
    }
}
