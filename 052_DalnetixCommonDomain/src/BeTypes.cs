/*
 * Names the entity type numbers used as BeTypeNumber. The values are neither contiguous nor
 * declared in numeric order.
 */
namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Entity type numbers (BeTypeNumber), as the tables are numbered (T0011_ADDRESS is 11).
	/// </summary>
	public enum BeTypes
	{
		AddressTag = 8,
		Address = 11,
		Institution = 12,
		CatchmentPharmacy = 19,
		BeRelation = 22,
		DramerexType = 23,
		DramerexTypeGroup = 24,
		DramerexTypeAssignment = 33,
		BeOrgUnit = 103,
		BeGeoUnit = 113,
		City = 116,
		Citizenship = 119,
		CharGroup = 197,
		Activity = 200,
		Calendar = 203,
		ActivityTarget = 204,
		ActivityTypeDetail = 205,
		ActivityTypeRole = 207,
		ActivityState = 208,
		ActivityStateLog = 209,
		ClmPresentation = 350,
		ClmDataDefinition = 351,
		ClmData = 352,
		ClmComment = 356,
		ClmCommentDisposition = 358,
		Brand = 601,
		CcGroup = 701,
		Account = 3200,
		AccountGeounit = 3201,
		ChangeLog = 9200,
		ChangeLogColumn = 9205,
		/// <summary>
		/// This member is declared after the 9200 values though it is smaller. Enum.GetValues still
		/// returns the members sorted by value.
		/// </summary>
		WholesalerStockMin = 5031
	}
}
