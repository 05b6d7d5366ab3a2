/*
 * Turns tracking value objects from the core layer into the admin tool's VOs for cars, drivers,
 * tracking configuration, periods, balances and diaries. CreateCarVOs is the main path. It takes
 * flat car-and-driver pairs, builds each distinct car once through CreateCarVO, and attaches the
 * drivers made by CreateDriverVO. CreateDriverVO in turn calls UsrManagerFactory and
 * ATCommonFactory for the user and person. The other methods convert one object each, return null
 * for null input, and reduce references to Ids.
 */
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Core.Values.Trials;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;
using System;
using System.Collections.Generic;
using Welvolor.Dalnetix.AdminTool.VO;
using Welvolor.Dalnetix.AdminTool.VO.Common;
using TelsaVio.Core.Values;

namespace Welvolor.Dalnetix.AdminTool.BLL.Factories
{
    public class TrackingFactory
    {
        #region public methods

        /// <summary>
        /// The input has one entry per car-driver pairing, so one car can appear several times. The
        /// result has one CarVO per car Id, holding all of that car's named drivers.
        /// </summary>
        public static List<CarVO> CreateCarVOs(List<dalnetix.Core.Values.Tracking.CarAndDriverVO> cars)
        {
            if (cars == null)
            {
                return null;
            }

            List<CarVO> carsList = new List<CarVO>();
            foreach (dalnetix.Core.Values.Tracking.CarAndDriverVO cad in cars)
            {
                // The lookup reuses the CarVO already built for this car Id; e.g. pairs (car A,
                // driver X) and (car A, driver Y) give one car A with two drivers.
                CarVO carVO = carsList.Find(car => car.Id == cad.Car.Id);
                if (carVO == null)
                {
                    carVO = CreateCarVO(cad.Car);
                    carsList.Add(carVO);
                }

                DriverVO driverVO = CreateDriverVO(cad);
                // Pairs whose driver has no UserName add no driver, but their car is still listed,
                // possibly with an empty DriverList.
                if (!string.IsNullOrEmpty(driverVO.UserName))
                {
                    carVO.DriverList.Add(driverVO);
                }
                
                // Sorting after each pair keeps DriverList ordered by UserName using
                // string.CompareTo, which compares by the current culture.
                carVO.DriverList.Sort((dr1, dr2) => dr1.UserName.CompareTo(dr2.UserName));
            }
            return carsList;
        }

        public static CarVO CreateCarVO(dalnetix.Core.Values.Tracking.CarVO car)
        {
            if (car == null)
            {
                return null;
            }

            CarVO carVO = new CarVO(car.Id);
            if (car.FuelType != null)
            {
                carVO.FuelTypeId = car.FuelType.Id;
            }
            carVO.IsSpare = car.IsSpareCar;
            carVO.Caption = car.Caption;
            carVO.Plate = car.CarPlate;
            // Only the flag value "D" marks a car as deactivated; any other value, including null,
            // leaves it active.
            carVO.Deactivated = car.Flag == "D";
            if (car.TankVolume.HasValue)
            {
                // The value is rounded to the nearest int, so a TankVolume outside the int range
                // throws. A missing volume becomes 0.
                carVO.TankVolume = Convert.ToInt32(car.TankVolume.Value);
            }
            else
            {
                carVO.TankVolume = 0;
            }

            // A missing consumption becomes 0 and a missing VIN becomes an empty string, so the
            // CarVO never holds null for these.
            if (car.AverageConsumption.HasValue)
            {
                carVO.Consumption = car.AverageConsumption.Value;
            }
            else
            {
                carVO.Consumption = 0;
            }

            if (car.VIN != null)
            {
                carVO.Vin = car.VIN;
            }
            else
            {
                carVO.Vin = string.Empty;
            }

            carVO.Loaded = true;

            return carVO;
        }

        public static TrackingConfigVO CreateTrackingConfigVO(dalnetix.Core.Values.Tracking.TrackingConfigVO trackingConfig)
        {
            if (trackingConfig == null)
            {
                return null;
            }
            // Data must be present, because its OuterXml is read without a null check.
            return new TrackingConfigVO(trackingConfig.Id) {
                Name = trackingConfig.Caption,
                Description = trackingConfig.Description,
                XmlData = trackingConfig.Data.OuterXml
            };
        }
        
        public static TrackingPeriodVO CreateTrackingPeriodVO(dalnetix.Core.Values.Tracking.TrackingPeriodVO trackingPeriod)
        {
            if (trackingPeriod == null)
            {
                return null;
            }
            // Period must be set on the source object; only its Id is kept.
            return new TrackingPeriodVO(trackingPeriod.Id) {
                PeriodId = trackingPeriod.Period.Id,
                Title = trackingPeriod.Title,
                DateClose = trackingPeriod.DateClose,
                DateWarn = trackingPeriod.DateWarn
            };
        }

        public static TrackingBalanceVO CreateTrackingBalanceVO(dalnetix.Core.Values.Tracking.TrackingBalanceVO trackingBalance)
        {
            if (trackingBalance == null)
            {
                return null;
            }
            // Car and Period are both required and reduced to Ids; the tank volumes, start
            // kilometers and kilometer bonus are copied unchanged.
            return new TrackingBalanceVO(trackingBalance.Id) {
                CarId = trackingBalance.Car.Id,
                TrackingPeriodId = trackingBalance.Period.Id,
                EndTankVolume = trackingBalance.EndTankVolume,
                KilometerBonus = trackingBalance.KilometerBonus,
                StartKM = trackingBalance.StartKM,
                StartTankVolume = trackingBalance.StartTankVolume
                    
            };
        }

        public static DriverVO CreateDriverVO(dalnetix.Core.Values.Tracking.CarAndDriverVO carDriver)
        {
            if (carDriver == null)
            {
                return null;
            }

            DriverVO atDriverVO = new DriverVO(carDriver.Id)
            {
                CarId = carDriver.Car.Id,
                Sorder = carDriver.Sorder
            };
            // DateTime.MinValue stands for an unset validity bound and becomes null; any other
            // date is kept as given.
            atDriverVO.DateValidFrom = carDriver.ValidFrom;
            if (atDriverVO.DateValidFrom == DateTime.MinValue) atDriverVO.DateValidFrom = null;
            atDriverVO.DateValidTo = carDriver.ValidTo;
            if (atDriverVO.DateValidTo == DateTime.MinValue) atDriverVO.DateValidTo = null;

            if (carDriver.User != null)
            {
                // The person is mapped separately through ATCommonFactory and assigned after the
                // user is built, but only when the source user has one.
                atDriverVO.User = UsrManagerFactory.CreateATUserVO(carDriver.User);
                if (carDriver.User.Person != null)
                {
                    atDriverVO.User.Person = ATCommonFactory.CreateATPersonVO(carDriver.User.Person);
                }
            }
            return atDriverVO;
        }

        public static TrackingDiaryVO CreateTrackingDiaryVO(dalnetix.Core.Values.Tracking.TrackingDiaryVO trackingDiary)
        {
            if (trackingDiary == null)
            {
                return null;
            }

            TrackingDiaryVO trackingDiaryVO = new TrackingDiaryVO(trackingDiary.Id);
            if (trackingDiary.Period != null)
            {
                trackingDiaryVO.PeriodId = trackingDiary.Period.Id;
            }

            // Status is stored as text through ToString.
            trackingDiaryVO.Status = trackingDiary.Status.ToString();
            if (trackingDiary.Car != null)
            {
                trackingDiaryVO.CarId = trackingDiary.Car.Id;
            }

            // A ReopenedTo of DateTime.MinValue means the diary has no reopen date. Otherwise a
            // DiaryReopenVO is attached, linked back through the diary Id, and given that date.
            if (trackingDiary.ReopenedTo != DateTime.MinValue)
            {
                // If the VO already holds a Reopen object it is reused, and only its date is
                // overwritten.
                if (trackingDiaryVO.Reopen == null)
                {
                    trackingDiaryVO.Reopen = new DiaryReopenVO();
                    trackingDiaryVO.Reopen.TrackingDiaryId = trackingDiaryVO.Id;
                }
                trackingDiaryVO.Reopen.ReopenedTo = trackingDiary.ReopenedTo;
            }

            return trackingDiaryVO;
        }

        #endregion
    }
}
