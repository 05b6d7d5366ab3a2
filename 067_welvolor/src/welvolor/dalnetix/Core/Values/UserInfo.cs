using System;
using System.Xml.Serialization;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// Informace o User, ktere se mohou menit
    /// </summary>
    public class UserInfo : UserVO
    {
        #region Fields

        /// <summary>
        /// The defaults make a user's unit membership active and unbounded until real values are
        /// set.
        /// </summary>
        private OrgUnitInfo _parentNodeOrgUnitInfo;
        private String _beorgunitFlag = "A";
        private DateTime _beorgunitValidFrom = DateTime.MinValue;
        private DateTime _beorgunitValidTo = DateTime.MaxValue;

        #endregion

        #region constructors

        //parameterless constructor
        public UserInfo() : base()
        {
        }

        public UserInfo(Guid pId) : base(pId)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Flag platnosti zaznamu ve strukture organizace A /T/V
        /// </summary>
        public String BeorgunitFlag
        {
            #region getter
            get
            {
                return _beorgunitFlag;
            }
            #endregion
            #region setter
            set
            {
                _beorgunitFlag = value;
            }
            #endregion

        }
        /// <summary>
        /// Datum platnosti zaznamu ve strukture organizace od
        /// </summary>
        public DateTime BeorgunitValidFrom
        {
            #region getter
            get
            {
                return _beorgunitValidFrom;
            }
            #endregion
            #region setter
            set
            {
                _beorgunitValidFrom = value;
            }
            #endregion
        }
        /// <summary>
        /// Datum platnosti zaznamu ve strukture organizace do
        /// </summary>
        public DateTime BeorgunitValidTo
        {
            #region getter
            get
            {
                return _beorgunitValidTo;
            }
            #endregion

            #region setter
            set
            {

                _beorgunitValidTo = value;
            }
            #endregion

        }

        /// <summary>
        /// Metoda pro kontrolu platnosti aktualni tabulky ve vazbach od-do
        /// </summary>
        /// <param name="pDate">datum pro kontrolu</param>
        /// <returns>boolean</returns>
        public bool isBeorgunitDateValid(DateTime pDate)
        {
            // Membership check with inclusive From and exclusive To, comparing dates only.
            if (this.BeorgunitValidFrom.Date <= pDate.Date)
            {
                if (this.BeorgunitValidTo.Date > pDate.Date)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Metoda pro kontrolu platnosti aktualni tabulky ve vazbach od-do
        /// </summary>
        /// <param name="pDate">datum pro kontrolu</param>
        /// <returns>boolean</returns>
        public bool isUserValid(DateTime pDate)
        {
            // Unlike the membership check, the user's own ValidTo is inclusive, so a user valid to
            // 1 May is still valid on that day.
            if (this.ValidFrom.Date <= pDate.Date)
            {
                if (this.ValidTo.Date >= pDate.Date)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Property pro uzel, u ktereho je uzivatel zarazen
        /// </summary>
        public OrgUnitInfo ParentNodeOrgUnitInfo
        {
            #region getter
            get
            {
                return _parentNodeOrgUnitInfo;
            }
            #endregion
            #region setter
            set
            {

                // Holds the organisation node where the user is placed; may be null if never set.
                _parentNodeOrgUnitInfo = value;
            }
            #endregion

        }

        #endregion
    }
}
