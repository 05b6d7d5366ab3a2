/*
 * Extends OrgUnitVO with changeable data about a unit's place in the organisation structure: tree
 * and parent flags, both defaulting to "A", and tree from/to dates. isTreeDateValid checks a date
 * against that tree window, which by default runs from DateTime.MinValue to DateTime.MaxValue.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Informace o OrgUnit, ktere se mohou menit
    /// </summary>
    public class OrgUnitInfo : OrgUnitVO
    {
        #region Fields

        /// <summary>
        /// With these defaults a fresh instance passes isTreeDateValid for any date except one on
        /// DateTime.MaxValue's own day, because the end bound is exclusive.
        /// </summary>
        private String _treeFlag = "A";
        private DateTime _treeValidFrom = DateTime.MinValue;
        private DateTime _treeValidTo = DateTime.MaxValue;
        private String _parentFlag = "A";
        private DateTime _parentValidFrom = DateTime.MinValue;
        private DateTime _parentValidTo = DateTime.MaxValue;

        #endregion

        #region constructors

        //parameterless constructor
        private OrgUnitInfo() : base()
        {
        }

        /// <summary>
        /// The only public constructor; the parameterless one is private, so outside code must
        /// supply an id.
        /// </summary>
        public OrgUnitInfo(Guid pId) : base(pId)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Flag platnosti ve strukture organizace
        /// </summary>
        public String TreeFlag
        {
            #region getter
            get
            {
                return _treeFlag;
            }
            #endregion

            #region setter
            set
            {
                _treeFlag = value;
            }
            #endregion
        }

        /// <summary>
        /// Datum platnosti ve strukture organizace od
        /// </summary>
        public DateTime TreeValidFrom
        {
            #region getter
            get
            {
                return _treeValidFrom;
            }
            #endregion

            #region setter
            set
            {
                _treeValidFrom = value;
            }
            #endregion
        }
        /// <summary>
        /// Datum platnosti ve strukture organizace do
        /// </summary>
        public DateTime TreeValidTo
        {
            #region getter
            get
            {
                return _treeValidTo;
            }
            #endregion

            #region setter
            set
            {
                _treeValidTo = value;
            }
            #endregion
        }

        public String ParentFlag
        {
            #region getter
            get
            {
                return _parentFlag;
            }
            #endregion

            #region setter
            set
            {
                _parentFlag = value;
            }
            #endregion
        }

        #endregion

        #region Methods

        /// <summary>
        /// Metoda pro kontrolu platnosti aktualni tabulky ve vazbach od-do
        /// </summary>
        /// <param name="pDate">datum pro kontrolu</param>
        /// <returns>boolean</returns>
        public bool isTreeDateValid(DateTime pDate)
        {
            // Compares whole days only, start inclusive and end exclusive. With a window from day
            // 1 to day 31 of a month, day 1 at midnight gives true and day 31 at any hour gives
            // false. A To date equal to the From date never matches.
            if (this.TreeValidFrom.Date <= pDate.Date)
            {
                if (this.TreeValidTo.Date > pDate.Date)
                {
                    return true;
                }
            }
            return false;               
        }

        #endregion
    }
}
