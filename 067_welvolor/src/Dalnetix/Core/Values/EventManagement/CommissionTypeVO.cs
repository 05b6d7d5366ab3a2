using System;

using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace dalnetix.Core.Values.EventManagement
{
    /// <summary>
    /// Type for commission
    /// </summary>
    public class CommissionTypeVO : TypeVO
    {
        #region Properties


        /// <summary>
        /// Group is fixed to the commission type group; all instances report the same group.
        /// </summary>
        public override TypeGroup Group
        {
            get { return TypeGroup.CommissionType; }
        }

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Creates an instance of CommissionTypeVO
        /// </summary>
        public CommissionTypeVO() :
            base()
        {
        }

        /// <summary>
        /// Creates an instance of CommissionTypeVO
        /// </summary>
        /// <param name="pId">ID of the commission type</param>
        public CommissionTypeVO(Guid pId) :
            this()
        {
            // Id is assigned after the parameterless constructor runs, so it overrides any default
            // set there.
            Id = pId;
        }
        #endregion


    }

}
