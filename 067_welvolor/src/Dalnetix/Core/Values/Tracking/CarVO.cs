/*
 * Value object describing a car for tracking: plate, caption, VIN, fuel type, spare flag, average
 * consumption and tank volume. Only CarPlate, Caption and VIN carry DataMember, so the fuel type,
 * the spare flag and the two nullable measures are not written by data-contract serialization.
 */
using System;

using TelsaVio.Core.Values;
using System.Runtime.Serialization;

namespace dalnetix.Core.Values.Tracking
{
    [Serializable()]
    [DataContract()]
    public class CarVO : BaseVO
    {
        
        private string _vin = "";
        private string _caption = "";

        public CarVO() { this.Id = new Guid(); }
        public CarVO(Guid pId) { this.Id = pId; } 

        [DataMember()]
        public string CarPlate { get; set; }
       
        public FuelTypeVO FuelType { get; set; }
        [DataMember()]
        public string Caption
        {
            get { return _caption; }
            set { _caption = value; }
        }
        [DataMember()]
        public string VIN
        {
            get { return _vin; }
            set { _vin = value; }
        }
        public bool IsSpareCar { get; set; }
        public double? AverageConsumption { get; set; }
        public double? TankVolume { get; set; }

        #region ITypeNumberSpecifiable Members

        public override int BeTypeNumber
        {
            // The setter discards any assignment, so the type number stays fixed.
            get { return 3055; } set { }
        }

        #endregion

    }
}
