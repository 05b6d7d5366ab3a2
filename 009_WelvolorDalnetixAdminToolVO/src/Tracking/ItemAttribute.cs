/*
 * Attributes for tracking items, each with a StringValue label worded differently from its name,
 * as with BusinessKM tagged "Business km". Values follow declaration order from 0.
 */
using System.Xml.Serialization;

namespace Welvolor.Dalnetix.AdminTool.VO.Tracking;

public enum ItemAttribute
{
	[StringValue("Business km")]
	BusinessKM,
	[StringValue("Private km")]
	PrivateKM,
	[StringValue("Fuel")]
	Fuel,
	[StringValue("Payment")]
	Payment,
	[StringValue("Expense amount")]
	ExpenseAmount,
	[StringValue("Diet")]
	Diet,
	[StringValue("Not exportable")]
	NonExportable,
	[StringValue("Meal ticket")]
	MealTicket,
	/// <summary>
	/// SpecificNumber1 to SpecificNumber6 are six parallel slots whose labels differ only by their
	/// digit.
	/// </summary>
	[StringValue("Specific number 1")]
	SpecificNumber1,
	[StringValue("Specific number 2")]
	SpecificNumber2,
	[StringValue("Specific number 3")]
	SpecificNumber3,
	[StringValue("Specific number 4")]
	SpecificNumber4,
	[StringValue("Specific number 5")]
	SpecificNumber5,
	[StringValue("Specific number 6")]
	SpecificNumber6,
	[StringValue("Export as integer")]
	ExportAsInteger,
	[StringValue("Navigation by planner")]
	NavigationByPlanner,
	[StringValue("Show in toolbar")]
	ShowInToolbar,
	[StringValue("Outside city km")]
	KMOutsideCity,
	[StringValue("City km")]
	KMInCity
}
