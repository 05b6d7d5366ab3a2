/*
 * Describes a car as passed between service and clients: plate, fuel type, caption, consumption,
 * tank volume, VIN and an optional validity window, identified through the base id type.
 */
namespace Dalnetix.TrackingDiary.Service.Contract.Dto
{
    using System;
    using Dalnetix.Core.Dto;
    using Dalnetix.Common.Service.Contract.Dto;

    public class CarDto : ObjectWithIdDto
    {
        public virtual string CarPlate { get; set; }
        public virtual DramerexTypeDto FuelType { get; set; }
        public virtual string Caption { get; set; }
        /// <summary>
        /// This is an int, not a bool, so callers compare it against numeric values.
        /// </summary>
        public virtual int IsSpareCar { get; set; }
        public virtual decimal AvgConsumption { get; set; }
        public virtual decimal TankVolume { get; set; }
        public virtual string Vin { get; set; }
        /// <summary>
        /// Both bounds are nullable, so a car may have no start or no end of validity.
        /// </summary>
        public virtual DateTime? ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
    }
}
