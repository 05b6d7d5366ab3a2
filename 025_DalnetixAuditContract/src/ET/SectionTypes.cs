/*
 * Names the audit section types as public static DramerexTypeDto fields on a lookup table whose
 * generic base is parameterised with this class. As in ActionTypes and ApplicationInstanceTypes,
 * these are fields, not getters over ET, so a read returns the value last assigned rather than one
 * fetched by key, and ET is not consulted when a field is read.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Audit.Contract.ET;

public class SectionTypes : DramerexTypeEnumerationTable<SectionTypes>
{
    /// <summary>
    /// Fields are public and writable, so reassigning one from anywhere changes what every later
    /// reader gets.
    /// </summary>
    public static DramerexTypeDto Other;
    public static DramerexTypeDto DataCheck;
    public static DramerexTypeDto EventManagement;
    public static DramerexTypeDto Login;
    public static DramerexTypeDto BudgetPlan;
    public static DramerexTypeDto TerritoryManagement;
    public static DramerexTypeDto SalesDiscount;
    public static DramerexTypeDto UserProfiles;
    public static DramerexTypeDto Administration;
    public static DramerexTypeDto ExpenseDiary;
    public static DramerexTypeDto SpecialReports;
    public static DramerexTypeDto HomePage;
    public static DramerexTypeDto PersonSearch;
    public static DramerexTypeDto Imports;
    public static DramerexTypeDto OrgStructure;
    public static DramerexTypeDto Warehouse;
    public static DramerexTypeDto Elearning;
    public static DramerexTypeDto TrackingSystem;
    public static DramerexTypeDto AlarmSettings;
    public static DramerexTypeDto Activity;
    public static DramerexTypeDto UpdateRequest;
    public static DramerexTypeDto TransferOrders;
    public static DramerexTypeDto Planner;
    public static DramerexTypeDto Contracts;
    public static DramerexTypeDto Inventory;
    public static DramerexTypeDto Invoices;
    public static DramerexTypeDto EventAttendee;
    public static DramerexTypeDto Logistics;
    public static DramerexTypeDto Reports;
    public static DramerexTypeDto SalesData;
    public static DramerexTypeDto Dashboards;
    public static DramerexTypeDto InstitutionSearch;
    public static DramerexTypeDto AppContainer;
    public static DramerexTypeDto All;
    public static DramerexTypeDto RatingCriteria;
    public static DramerexTypeDto ClientTrial;

    /// <summary>
    /// Even though empty, this explicit static constructor means the runtime runs type
    /// initialisation precisely on first access to a static member, not at an earlier point it
    /// chooses.
    /// </summary>
    static SectionTypes()
    {
    }
}
