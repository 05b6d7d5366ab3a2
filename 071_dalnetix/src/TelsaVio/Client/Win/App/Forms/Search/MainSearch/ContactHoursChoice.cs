/*
 * Contact hour choices with Any as the zero default, then Morning, Afternoon and Day.
 */
namespace TelsaVio.Client.Win.App.Forms.Search.MainSearch;

public enum ContactHoursChoice
{
    Any,
    Morning,
    Afternoon,
    Day
}
