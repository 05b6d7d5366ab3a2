/*
 * Looks up cars and their driver links through CarDO.Instance by user, manager, car, org units or
 * a list of users, optionally within a validity window. Most methods return the data layer's list
 * unchanged. The single-car lookups take the first matching link in whatever order CarDO returns.
 * getDefaultCarPlateForUser prefers a licence number stored in the user's details and falls back
 * to car links. GetRequiredService turns a data set of car rows with pipe-separated km checklists
 * into service DTOs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welvolor.Dalnetix.Common;
using TelsaVio.Core.Objects;
using TelsaVio.Core.Values;
using dalnetix.Core.Values;
using dalnetix.Core.Values.Tracking;
using dalnetix.Data.Sql.Tracking;
using Serilog;
using Serilog.Events;

namespace dalnetix.Core.Objects.Tracking
{
    public class CarBO
    {
        /// <summary>
        /// Shared logger, used to report checklist entries that are not integers.
        /// </summary>
        private static readonly ILogger log = Log.ForContext<CarBO>();

        public static List<CarAndDriverVO> listForUser(UserVO pUser, DateTime? pValidFrom= null, DateTime? pValidTo = null)
        {
            return CarDO.Instance.listFor(pUser, false, pValidFrom, pValidTo);
            
        } 
        /// <summary>
        /// Returns the car of the first link for the user, or null when CarDO returns null or an
        /// empty list.
        /// </summary>
        public static CarVO getCurrentCarForUser(UserVO pUser, DateTime? pValidFrom, DateTime? pValidTo)
        {
            List<CarAndDriverVO> carOwner =
                CarDO.Instance.listFor(pUser, false, pValidFrom, pValidTo);
            if (carOwner != null && carOwner.Count > 0)
            {
                CarAndDriverVO vo = carOwner.FirstOrDefault();
                if (vo != null)
                    return vo.Car;
            }
            
            return null;
        }
        
        /// <summary>
        /// Works like getCurrentCarForUser but returns the first link whose car is marked spare, or
        /// null when none is.
        /// </summary>
        public static CarVO GetCurrentSpareCarForUser(UserVO user, DateTime? pValidFrom, DateTime? pValidTo)
        {
            List<CarAndDriverVO> carOwner = CarDO.Instance.listFor(user, false, pValidFrom, pValidTo);
            if (carOwner != null && carOwner.Count > 0)
            {
                CarAndDriverVO vo = carOwner.FirstOrDefault(q => q.Car.IsSpareCar);

                if (vo != null)
                    return vo.Car;
            }

            return null;
        }        
        
        /// <summary>
        /// Runs the same query as listForUser, with the second argument set to true instead of
        /// false.
        /// </summary>
        public static List<CarAndDriverVO> listForManager(UserVO pManager, DateTime? pValidFrom = null, DateTime? pValidTo = null)
        {
            return CarDO.Instance.listFor(pManager, true, pValidFrom, pValidTo);
        } 
        
        public static IEnumerable<CarVO> List()
        {
            return CarDO.Instance.List();
        }
        
        public static List<CarAndDriverVO> listForCar(CarVO pCar)
        {
            return CarDO.Instance.listFor(pCar);
        }
        
        public static List<CarAndDriverVO> listForOUAndType(List<OrgUnitVO> pOrgUnitList, bool getPrimary, bool getSpare, bool pHideDeactivated)
        {
            return CarDO.Instance.listForOUAndType(pOrgUnitList, getPrimary, getSpare, pHideDeactivated);
        }        

        public static string getDefaultCarPlateForUser(UserVO pUser, DateTime? pValidFrom, DateTime? pValidTo)
        {
            UserBO uBO = new UserBO(pUser);
            uBO.find();//detail sa docitaju
            PersonBO ubo = new PersonBO(pUser.Person);
            ubo.ensureLoaded(false);
            // Any stored licence number other than the empty string is returned as is, without
            // consulting car links.
            if (pUser != null)
                if (pUser.Details != null)
                    if (pUser.Details.CarLicenceNo != String.Empty)
                        return pUser.Details.CarLicenceNo;
            
            List<CarAndDriverVO> carOwner =
                CarDO.Instance.listFor(pUser, false, pValidFrom, pValidTo);
            // With several links, spare cars are dropped so a non-spare car wins, but a single
            // spare link is kept. For example, [spare A, non-spare B] gives B's plate and [spare
            // A] gives A's. [spare A, spare C] empties the list and yields the empty string.
            if (carOwner.Count > 1)
            {
                carOwner.RemoveAll(p => p.Car.IsSpareCar);
            }
            if (carOwner.Count > 0)
                return carOwner[0].Car.CarPlate;
            
            return string.Empty;
        }

        public static List<CarAndDriverVO> listForUsers(List<UserVO> pUsers, DateTime? pValidFrom, DateTime? pValidTo)
        {
            return CarDO.Instance.listForUsers(pUsers, pValidFrom, pValidTo);
        }

		public static bool find(CarVO pCar)
		{
			return CarDO.Instance.Find(pCar);
		}

	    public static List<CarRequiredServiceDto> GetRequiredService(UserVO driver)
	    {
		    var reportDataSet = CarDO.Instance.GetRequiredService(driver);

		    if (reportDataSet == null || reportDataSet.Tables.Count == 0)
			    return new List<CarRequiredServiceDto>();

		    var result = new List<CarRequiredServiceDto>();
		    foreach (System.Data.DataRow reportRow in reportDataSet.Tables[0].Rows)
		    {
			    var car = CarDO.Instance.PopulateVO(reportRow);
			    var serviceChecklist = ParseChecklistValue(reportRow["PassedCarService"]);
			    var requiredServiceChecklist = ParseChecklistValue(reportRow["RequiredCarService"]);
			    // Cars without a required-service checklist are left out of the result.
			    if (requiredServiceChecklist.Count == 0)
				    continue;
			    
			    // The last service is the highest passed km, or 0 if none. The next is the
			    // smallest required km above it, or 0 when none is left. For example, passed
			    // 15000|30000 and required 15000|30000|45000 give last 30000 and next 45000.
			    var lastService = serviceChecklist.Count == 0 ? 0 : serviceChecklist.Max();
			    var nextService = requiredServiceChecklist.Where(s => s > lastService).OrderBy(s => s).FirstOrDefault();

			    // ActualKm is taken only when the column holds a boxed int; DBNull or any other
			    // type gives 0.
			    var dto = new CarRequiredServiceDto
			    {
				    Car = car,
				    LastServiceKm = lastService,
				    NextServiceKm = nextService,
				    ActualKm = reportRow["ActualKm"] is int actualKm ? actualKm : 0
			    };
			    result.Add(dto);
		    }

		    return result;

		    // Non-string cells such as DBNull give an empty list. Empty segments are dropped, and
		    // unparsable ones are logged and skipped, so "100||x|200" yields [100, 200].
		    List<int> ParseChecklistValue(object value)
		    {
			    if (value is not string stringValue)
				    return new List<int>();

			    var recordValues = stringValue.Split(['|'], StringSplitOptions.RemoveEmptyEntries);
			    var intResultValues = new List<int>();
			    foreach (var profileValue in recordValues)
			    {
				    if (int.TryParse(profileValue, out var intVal))
					    intResultValues.Add(intVal);
				    else
					    log.Error("Can't parse user profile value '{0}' into int", profileValue);
			    }

			    return intResultValues;
		    }
	    }
    }
}
