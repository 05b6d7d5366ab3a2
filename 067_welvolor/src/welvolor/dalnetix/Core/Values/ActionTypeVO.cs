/*
 * A TypeVO subclass for action types. Group is fixed at ActionType, and Type converts between the
 * stored TypeKey string and the ActionType enum.
 */
using System;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Core.Values
{
    public class ActionTypeVO : TypeVO
    {
        #region Constructors

        public ActionTypeVO()
        {
        }

        public ActionTypeVO(Guid pId)
            : base(pId)
        {
        }

        #endregion Constructors

        #region Properties

        public override TypeVO.TypeGroup Group
        {
            get
            {
                return TypeVO.TypeGroup.ActionType;
            }
        }

        /// <summary>
		/// Returns ActionType enum
		/// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public ActionType Type
        {
            get 
            {                 
                // Enum.Parse here is case-sensitive, and it throws if TypeKey is null or names no
                // ActionType member. The setter writes the member name, so any value set through
                // Type parses back. XmlIgnore leaves only TypeKey in XML output.
                return (ActionType)Enum.Parse(typeof(ActionType), this.TypeKey); 
            }
            set { this.TypeKey = value.ToString(); }
        }


        #endregion Properties
    }
}
