/*
 * Keys for tracked values, each with StringValue text that is often worded differently from the
 * member name. For example, TRACK_TOTAL_LITER is tagged "Total consumption". Underlying numbers
 * follow declaration order from 0, so inserting a member shifts every later one.
 */
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

public enum TrackItemKey
{
	[StringValue("Personal number")]
	TRACK_PERSONALNUMBER,
	[StringValue("Car plate")]
	TRACK_CARPLATE,
	[StringValue("Driver car plate")]
	TRACK_DRIVERCARPLATE,
	[StringValue("Initial km")]
	TRACK_INITIAL_KM,
	[StringValue("Closing km")]
	TRACK_CLOSING_KM,
	[StringValue("Period caption")]
	TRACK_PERIOD_CAPTION,
	/// <summary>
	/// The tag reads "Driver name" even though the member name says USERNAME.
	/// </summary>
	[StringValue("Driver name")]
	TRACK_DRIVER_USERNAME,
	[StringValue("Initial tank volume")]
	TRACK_STARTTANKVOLUME,
	[StringValue("End tank volume")]
	TRACK_ENDTANKVOLUME,
	[StringValue("Average consumption")]
	TRACK_AVG_CONSUMPTION,
	[StringValue("Private km")]
	TRACK_PRIVATE_KM,
	[StringValue("Business km")]
	TRACK_BUSINESS_KM,
	[StringValue("Total km")]
	TRACK_TOTAL_KM,
	[StringValue("Private km minus bonus km")]
	TRACK_PRIVATE_KM_MINUS_BONUS,
	[StringValue("Total consumption")]
	TRACK_TOTAL_LITER,
	[StringValue("Average price per liter")]
	TRACK_AVG_LITER_PRICE,
	[StringValue("Private km price")]
	TRACK_PRIVATE_KM_PRICE,
	[StringValue("Diet")]
	TRACK_DIET,
	[StringValue("Meal ticket")]
	TRACK_MEALTICKET,
	[StringValue("Total payment")]
	TRACK_TOTAL_PAYMENT,
	/// <summary>
	/// These six sum keys match the SpecificNumber1 to SpecificNumber6 item attributes by name
	/// only.
	/// </summary>
	[StringValue("Specific number 1 sum")]
	TRACK_SUM_SPECIFICNUMBER1,
	[StringValue("Specific number 2 sum")]
	TRACK_SUM_SPECIFICNUMBER2,
	[StringValue("Specific number 3 sum")]
	TRACK_SUM_SPECIFICNUMBER3,
	[StringValue("Specific number 4 sum")]
	TRACK_SUM_SPECIFICNUMBER4,
	[StringValue("Specific number 5 sum")]
	TRACK_SUM_SPECIFICNUMBER5,
	[StringValue("Specific number 6 sum")]
	TRACK_SUM_SPECIFICNUMBER6,
	/// <summary>
	/// The four _PROFILED members carry labels marked as calculated. They stay distinct from the
	/// plain TRACK_TOTAL_LITER, TRACK_AVG_CONSUMPTION, TRACK_AVG_LITER_PRICE and
	/// TRACK_PRIVATE_KM_PRICE keys above.
	/// </summary>
	[StringValue("Total fuel consumption (l) - calculated")]
	TRACK_TOTAL_LITER_PROFILED,
	[StringValue("Average fuel consumption (l) - calculated")]
	TRACK_AVG_CONSUMPTION_PROFILED,
	[StringValue("Average fuel price per liter - calculated")]
	TRACK_AVG_LITER_PRICE_PROFILED,
	[StringValue("Average fuel price per km - calculated")]
	TRACK_PRIVATE_KM_PRICE_PROFILED,
	[StringValue("Average fuel consumption (l) ")]
	TRACK_CAR_AVG_CONSUMPTION,
	[StringValue("Average fuel consumption *1.2 (l) ")]
	TRACK_CAR_AVG_CONSUMPTION_MULTIPLY_1_2,
	[StringValue("Fuel over-consumption (EUR) ")]
	TRACK_CONSUMPTION_OVER_AVERAGE,
	/// <summary>
	/// From here on, each member is tagged with its own name rather than readable wording, so tag
	/// and member name match exactly.
	/// </summary>
	[StringValue("TRACK_INITIAL_KM_USER")]
	TRACK_INITIAL_KM_USER,
	[StringValue("TRACK_CAR_CAPTION")]
	TRACK_CAR_CAPTION,
	[StringValue("TRACK_CAR_VIN")]
	TRACK_CAR_VIN,
	[StringValue("TRACK_CAR_TANKVOLUME")]
	TRACK_CAR_TANKVOLUME,
	[StringValue("TRACK_CAR_FUELTYPE_NAME")]
	TRACK_CAR_FUELTYPE_NAME,
	[StringValue("TRACK_CAR_IS_SPARECAR")]
	TRACK_CAR_IS_SPARECAR,
	[StringValue("TRACK_DRIVER_PERSONALCOSTCENTER_NO")]
	TRACK_DRIVER_PERSONALCOSTCENTER_NO,
	[StringValue("TRACK_DRIVER_PERSONALCOSTCENTER_CAPTION")]
	TRACK_DRIVER_PERSONALCOSTCENTER_CAPTION,
	[StringValue("TRACK_TOTAL_LITER_FOR_PRIVATE_KM")]
	TRACK_TOTAL_LITER_FOR_PRIVATE_KM,
	[StringValue("TRACK_PERIOD_USER_START_DATE")]
	TRACK_PERIOD_USER_START_DATE,
	[StringValue("TRACK_PERIOD_USER_END_DATE")]
	TRACK_PERIOD_USER_END_DATE,
	[StringValue("TRACK_PERIOD_START_DATE")]
	TRACK_PERIOD_START_DATE,
	[StringValue("TRACK_PERIOD_END_DATE")]
	TRACK_PERIOD_END_DATE
}
