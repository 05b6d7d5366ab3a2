/*
 * Serves the admin tool's tracking screens by reading cars, driver links, tracking configs,
 * periods, balances and diaries from the core business objects and converting each result through
 * TrackingFactory into the tool's own VO types. Each method follows the same path: fetch from a
 * core BO, replace a null result with an empty list, convert item by item, then optionally pass
 * the result through RequestObjectContainer so pending request changes are overlaid on the stored
 * data. Callers reach the methods through the single shared instance. Any exception is rethrown as
 * a BusinessException that keeps the original message and the original exception as its inner
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.AdminTool.BLL.Factories;
using Welvolor.Dalnetix.AdminTool.RPE;
using Welvolor.Dalnetix.AdminTool.VO.Tracking;
using dalnetix.Core.Objects.Tracking;
using TelsaVio.Core.Values;

using Welvolor.Dalnetix.AdminTool.BLHelper;
using Welvolor.Dalnetix.AdminTool.BLL.ExpenseDiary;
using CoreTracking = dalnetix.Core.Values.Tracking;

namespace Welvolor.Dalnetix.AdminTool.BLL.Tracking
{
    public class TrackingBO : BaseBO
    {
        /// <summary>
        /// Holds the one shared instance; it stays null until Instance is first read.
        /// </summary>
        protected static TrackingBO instance = null;

        /// <summary>
        /// Protected so that outside code must use Instance, while subclasses can still construct.
        /// </summary>
        protected TrackingBO()
        {

        }

        /// <summary>
        /// Creates the instance on first access and returns that same object on every later access.
        /// </summary>
        public static TrackingBO Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new TrackingBO();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns every car as a CarVO, with pending request changes applied when pApplyRPEData is
        /// true; a null result from the core call gives an empty list rather than null.
        /// </summary>
        public List<CarVO> ListCars(bool pApplyRPEData)
        {
            try
            {
                List<CoreTracking.CarAndDriverVO> lstCars = CarBO.listForOUAndType(new List<OrgUnitVO>(), true, true, false);

                if (lstCars == null)
                {
                    lstCars = new List<CoreTracking.CarAndDriverVO>();
                }

                List<CarVO> lstRetValuesCars = new List<CarVO>();

                // The factory's list replaces the empty list created just above.
                lstRetValuesCars = TrackingFactory.CreateCarVOs(lstCars);

                //Apply RPE
                if (pApplyRPEData)
                {
                    //apply list changes
                    lstRetValuesCars = ((RequestObjectContainer.ApplyChangesToList<CarVO>(lstRetValuesCars)));
                }

                //Return new CarVO list.
                return lstRetValuesCars;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds one CarVO for the detail view, with a DriverVO in DriverList for each
        /// car-and-driver link of the car.
        /// </summary>
        public CarVO GetCarForDetail(Guid pCarId, bool pApplyRPEData)
        {

            try
            {
                CoreTracking.CarVO carVO = new CoreTracking.CarVO(pCarId);

                // The carVO object, after being passed to find, is the one handed to the factory,
                // so the converted car reflects whatever find set on it.
                CarBO.find(carVO);

                CarVO retCarVO = TrackingFactory.CreateCarVO(carVO);

                // A fresh CarVO with the same id is used for the driver lookup, not the one passed
                // to find.
                List<CoreTracking.CarAndDriverVO> lstCads = CarBO.listForCar(new CoreTracking.CarVO(pCarId));

                foreach (CoreTracking.CarAndDriverVO cad in lstCads)
                {
                    retCarVO.DriverList.Add(TrackingFactory.CreateDriverVO(cad));
                }

                // Changes are applied to the whole car after its drivers are attached, so the
                // driver list is included in what the overlay can change.
                if (pApplyRPEData)
                {
                    retCarVO = ((RequestObjectContainer.ApplyChangesToItem<CarVO>(retCarVO)));
                }

                return retCarVO;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Converts each tracking config and lets TrackingHelper.parseConfig work on it together
        /// with the current expense types before it is added to the result.
        /// </summary>
        public List<TrackingConfigVO> ListConfigs(bool pApplyRPEData)
        {

            try
            {
                //Get all objects
                List<CoreTracking.TrackingConfigVO> lstVOs = TrackingConfigBO.ListTrackingConfigs();

                if (lstVOs == null)
                {
                    lstVOs = new List<CoreTracking.TrackingConfigVO>();
                }

                List<TrackingConfigVO> tempList = new List<TrackingConfigVO>();

                foreach (var item in lstVOs)
                {
                    TrackingConfigVO trackingConfig = TrackingFactory.CreateTrackingConfigVO(item);
                    // The expense types are fetched again on every pass of the loop and handed to
                    // parseConfig with the config just created.
                    TrackingHelper.parseConfig(trackingConfig, ExpenseDiaryBO.Instance.ListExpenseTypes(true, false, false));
                    tempList.Add(trackingConfig);
                }

                List<TrackingConfigVO> lstRetValues = tempList;

                //Apply RPE
                if (pApplyRPEData)
                {
                    //apply list changes
                    lstRetValues = ((RequestObjectContainer.ApplyChangesToList<TrackingConfigVO>(lstRetValues)));
                }

                //Return new VOs list.
                return lstRetValues;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the tracking periods that the core layer reports for the pDateFrom to pDateTo
        /// range, converted one to one.
        /// </summary>
        public List<TrackingPeriodVO> ListPeriods(bool pApplyRPEData, DateTime pDateFrom, DateTime pDateTo)
        {
            try
            {
                //Get all objects
                List<CoreTracking.TrackingPeriodVO> lstVOs = TrackingPeriodBO.ListForDates(pDateFrom, pDateTo);
                if (lstVOs == null)
                {
                    lstVOs = new List<CoreTracking.TrackingPeriodVO>();
                }

                List<TrackingPeriodVO> lstRetValues = new List<TrackingPeriodVO>();

                foreach (CoreTracking.TrackingPeriodVO item in lstVOs)
                {
                    TrackingPeriodVO periodVO = TrackingFactory.CreateTrackingPeriodVO(item);

                    lstRetValues.Add(periodVO);
                }

                //Apply RPE
                if (pApplyRPEData)
                {
                    //apply list changes
                    lstRetValues = ((RequestObjectContainer.ApplyChangesToList<TrackingPeriodVO>(lstRetValues)));
                }

                //Return new VOs list.
                return lstRetValues;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns balances for a date range, a set of org units and a car type name; the name is
        /// one of the strings from ListCarTypes.
        /// </summary>
        public List<TrackingBalanceVO> ListBalances(bool pApplyRPEData, DateTime pDateFrom, DateTime pDateTo, List<Guid> pOrgUnitList, string pTypeName)
        {
            try
            {
                // Both flags start false, so a type name that matches none of the three strings,
                // including null, sends false for both.
                bool pIsPrimary = false, pIsSpare = false;

                // The three checks are independent and compared with exact case-sensitive
                // equality: "All" gives primary true and spare true, "Primary" gives only primary,
                // "Spare" gives only spare, and "all" matches nothing.
                if (pTypeName == "All")
                {
                    pIsPrimary = true;
                    pIsSpare = true;
                }
                
                if (pTypeName == "Primary")
                {
                    pIsPrimary = true;
                }

                if (pTypeName == "Spare")
                {
                    pIsSpare = true;
                }

                //Convert oid orgunit to VO
                List<OrgUnitVO> orgUnitList = pOrgUnitList != null && pOrgUnitList.Count > 0 ? pOrgUnitList.Select(oid => new OrgUnitVO(oid)).ToList() : null;

                //Get all objects
                List<CoreTracking.TrackingBalanceVO> lstVOs = TrackingDiaryBO.listBalancesForDateOUAndType(pDateFrom, pDateTo, orgUnitList, pIsPrimary, pIsSpare);
                if (lstVOs == null)
                {
                    lstVOs = new List<CoreTracking.TrackingBalanceVO>();
                }

                List<TrackingBalanceVO> lstRetValues = new List<TrackingBalanceVO>();

                foreach (CoreTracking.TrackingBalanceVO item in lstVOs)
                {
                    TrackingBalanceVO balanceVO = TrackingFactory.CreateTrackingBalanceVO(item);

                    lstRetValues.Add(balanceVO);
                }

                //Apply RPE
                if (pApplyRPEData)
                {
                    //apply list changes
                    lstRetValues = ((RequestObjectContainer.ApplyChangesToList<TrackingBalanceVO>(lstRetValues)));
                }

                //Return new VOs list.
                return lstRetValues;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns one DriverVO per link between the car and a driver.
        /// </summary>
        public List<DriverVO> ListDriversForCar(bool pApplyRPEData, Guid pCarId)
        {
            try
            {
                List<CoreTracking.CarAndDriverVO> lstCarAndDrivers = CarBO.listForCar(new CoreTracking.CarVO(pCarId));

                if (lstCarAndDrivers == null)
                {
                    lstCarAndDrivers = new List<CoreTracking.CarAndDriverVO>();
                }

                List<DriverVO> lstRetValues = new List<DriverVO>();

                foreach (CoreTracking.CarAndDriverVO cad in lstCarAndDrivers)
                {
                    DriverVO driverVO = TrackingFactory.CreateDriverVO(cad);

                    lstRetValues.Add(driverVO);
                }

                //Apply RPE
                if (pApplyRPEData)
                {
                    // Driver changes are reached through their car: a temporary CarVO with pCarId
                    // carries the drivers through ApplyChangesToItem, and its DriverList, with any
                    // changes applied, becomes the result.
                    lstRetValues = RequestObjectContainer.ApplyChangesToItem<CarVO>(new CarVO(pCarId) { DriverList = lstRetValues }).DriverList;
                }

                //Return new VOs list.
                return lstRetValues;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }


        /// <summary>
        /// Returns the user's links to cars as DriverVOs, one per car, ordered by Sorder.
        /// </summary>
        public List<DriverVO> ListCarsForDriver(bool pApplyRPEData, Guid pUserId)
        {
            try
            {
                List<CoreTracking.CarAndDriverVO> lstCarAndDrivers = CarBO.listForUser(new TelsaVio.Core.Values.UserVO(pUserId));

                if (lstCarAndDrivers == null)
                {
                    lstCarAndDrivers = new List<CoreTracking.CarAndDriverVO>();
                }

                List<DriverVO> lstRetValues = new List<DriverVO>();

                foreach (CoreTracking.CarAndDriverVO cad in lstCarAndDrivers)
                {
                    DriverVO driverVO = TrackingFactory.CreateDriverVO(cad);

                    lstRetValues.Add(driverVO);
                }

                //Apply RPE
                if (pApplyRPEData)
                {
                    // Each driver entry is wrapped in its own CarVO keyed by its CarId, so changes
                    // can be applied car by car.
                    List<CarVO> lstCarVOs = new List<CarVO>();

                    foreach (DriverVO driverVO in lstRetValues)
                    {
                        CarVO carVO = new CarVO(driverVO.CarId);
                        carVO.DriverList.Add(driverVO);
                        lstCarVOs.Add(carVO);
                    }

                    // The result list is emptied here and refilled from the changed cars below, so
                    // no entry from before the overlay is kept.
                    lstRetValues.Clear();

                    lstCarVOs = RequestObjectContainer.ApplyChangesToList<CarVO>(lstCarVOs);

                    // Only the entry whose UserId equals pUserId is taken from each changed car.
                    // For example, if the user is linked to cars A and B and the pending changes
                    // drop the user from B, only A's entry is returned.
                    foreach (CarVO carVO in lstCarVOs)
                    {
                        //only selects driver that is the ownerId
                        DriverVO driverVO = carVO.DriverList.Find(vo => vo.UserId == pUserId);

                        if (driverVO != null)
                        {
                            lstRetValues.Add(driverVO);
                        }
                    }
                }

                // Sorting happens on both paths, so the order by Sorder holds whether or not
                // changes were applied.
                lstRetValues.Sort((vo1, vo2) => vo1.Sorder.CompareTo(vo2.Sorder));

                //Return new VOs list.
                return lstRetValues;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Gives the type names that ListBalances recognises; the order is All, Primary, Spare.
        /// </summary>
        public List<string> ListCarTypes()
        {
            try
            {
                return new List<string> { "All", "Primary", "Spare" };
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns the diaries of one tracking period; unlike the other list methods it has no
        /// flag, so pending changes are always applied.
        /// </summary>
        public List<TrackingDiaryVO> ListDiaries(Guid pTrackingPeriodId)
        {
            try
            {
                //Get all objects
                List<CoreTracking.TrackingDiaryVO> lstVOs = TrackingDiaryBO.ListForPeriod(pTrackingPeriodId);
                if (lstVOs == null)
                {
                    lstVOs = new List<CoreTracking.TrackingDiaryVO>();
                }

                List<TrackingDiaryVO> lstRetValues = new List<TrackingDiaryVO>();

                foreach (CoreTracking.TrackingDiaryVO item in lstVOs)
                {
                    TrackingDiaryVO periodVO = TrackingFactory.CreateTrackingDiaryVO(item);

                    lstRetValues.Add(periodVO);
                }

                //Apply RPE
                lstRetValues = ((RequestObjectContainer.ApplyChangesToList<TrackingDiaryVO>(lstRetValues)));

                //Return new VOs list.
                return lstRetValues;
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Looks a car up by plate using the full car list, with pending changes applied when
        /// applyRpe is true.
        /// </summary>
        public Guid? GetCarId(string plate, bool applyRpe)
        {
            try
            {
                // The plate comparison is exact string equality, and when several cars share a
                // plate the first in list order wins.
                return ListCars(applyRpe).Where(c => c.Plate == plate).Select(c => c.Id).FirstOrDefault();
            }
            catch (Exception ex)
            {
                // Handle all exceptions.
                throw new BusinessException(ex.Message, ex);
            }
        }
    }
}
