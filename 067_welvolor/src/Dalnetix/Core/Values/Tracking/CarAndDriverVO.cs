/*
 * Value object pairing a car with its user for tracking, with constructors for empty, paired or
 * id-only creation. Car and User carry DataMember, while Sorder does not and so is left out of
 * data-contract serialization.
 */
using System;

using TelsaVio.Core.Values;
using System.Runtime.Serialization;

namespace dalnetix.Core.Values.Tracking
{
    [Serializable()]
    [DataContract()]
    public class CarAndDriverVO : BaseVO
    {
        [DataMember()]
        public CarVO Car { get; set; }
        [DataMember()]
        public UserVO User { get; set; }

        public int Sorder { get; set; }

        public CarAndDriverVO(CarVO pCar, UserVO pUser)
        {
            this.Car = pCar;
            this.User = pUser;
        }

        public CarAndDriverVO() { }
        public CarAndDriverVO(Guid pId) { this.Id = pId; } 
        #region ITypeNumberSpecifiable Members

        public override int BeTypeNumber
        {
            get { return 3056; } set { }
        }

        #endregion


    }
}
