namespace welvolor.dalnetix.Core.Values
{
    /// <summary>
    /// List of pages in Dalnetix.com
    /// </summary>
    public enum SectionType
    {
        //When page is not listed in ENUM
        Other = 0,
        /// <summary>
        /// Values are stored numerically; append new pages only at the end.
        /// </summary>
        Login = 1,
        HomePage = 2,
        PersonSearch = 3,
        InstitutionSearch = 4,
        SalesData = 5,
        DataCheck = 6,
        ExpenseDiary = 7,
        Contracts = 8,
        TerritoryManagement = 9,
        Activity = 10,
        Logistics = 11,
        Reports = 12,
        Warehouse = 13,
        UserProfiles = 14,

        /// <summary> Brilevik Web Client </summary>
        SpecialReports = 15,

        /// <summary> Brilevik Web Client </summary>
        AlarmSettings = 16,

        /// <summary> Brilevik Web Client </summary>
        RatingCriteria = 17,

        /// <summary> Brilevik Web Client </summary>
        Dashboards = 18,

        /// <summary> Brilevik Web Client </summary>
        TrackingSystem = 19,

        /// <summary> Brilevik Web Client </summary>
        All = 20,

        /// <summary> Brilevik Web Client </summary>
        OrgStructure = 21,

        /// <summary> Brilevik Web Client </summary>
        Planner = 22,

        /// <summary> Brilevik Web Client </summary>
        BudgetPlan = 23,

        /// <summary> Brilevik Web Client </summary>
        Inventory = 24,

        /// <summary> Brilevik Web Client </summary>
        Imports = 25,

        /// <summary> Brilevik Web Client </summary>
        Invoices = 26,

        /// <summary> Brilevik Web Client </summary>
        TransferOrders = 27,

        /// <summary> Brilevik Web Client </summary>
        Elearning = 28,

        /// <summary> Brilevik Web Client </summary>
        AppContainer = 29,

        /// <summary> Brilevik Web Client </summary>
        UpdateRequest = 30,

        /// <summary> Brilevik Web Client </summary>
        SalesDiscount = 31,

        /// <summary> Brilevik Web Client </summary>
        EventManagement = 32,

        /// <summary> Brilevik Web Client </summary>
        EventAttendee = 33,

        /// <summary> Brilevik Web Client </summary>
        Search = 34,

        /// <summary> Brilevik Web Client </summary>
        SearchConfig = 35,

        /// <summary> Brilevik Web Client </summary>
        Catchment = 36,

        /// <summary> Brilevik Web Client </summary>
        CallCenter = 37,

        /// <summary> Brilevik Web Client </summary>
        Consulting = 38,

        /// <summary> Brilevik Web Client </summary>
        ClientTrial = 39,

        /// <summary> Brilevik Web Client </summary>
        InstitutionDetail = 40,

        /// <summary> Brilevik Web Client </summary>
        Social = 41,

        /// <summary> Brilevik Web Client </summary>
        Administration = 42,

        /// <summary> Brilevik Web Client </summary>
        AttendeePayments = 43,

        /// <summary> Brilevik Web Client </summary>
        Comissions = 44,

        /// <summary> Brilevik Web Client </summary>
        Events = 45,

        /// <summary> Brilevik Web Client </summary>
        Garants = 46,

        /// <summary> Brilevik Web Client </summary>
        Mailing = 47,

        /// <summary> Brilevik Web Client </summary>
        MoblieClient = 48,

        /// <summary> Brilevik Web Client </summary>
        PersonDetail = 49,

        /// <summary> Brilevik Web Client </summary>
        Tools = 50,

        /// <summary> Brilevik Web Client </summary>
        GrossToNet = 51,

        /// <summary> Brilevik Web Client </summary>
        CLM = 52,

        /// <summary> Brilevik Web Client </summary>
        CallReport = 53,

        /// <summary> Brilevik Web Client </summary>
        Issues = 54,

        /// <summary> Brilevik Web Client </summary>
        BrandPromo = 55,

        /// <summary> Brilevik Web Client </summary>
        Settings = 56,

        /// <summary> Brilevik Web Client </summary>
        ProductPrices = 57,

        /// SEC portal:s
        TargetGroup = 58,

        /// <summary> **** Available in: 1,3 **** </summary>
        Help = 59,

        /// <summary> **** Available in: 1,3 **** </summary>
        CustomerDetail = 60,

        /// <summary> **** Available in: 1,3 **** </summary>
        Announcements = 61,

        /// <summary> **** Available in: 1,3 **** </summary>
        Tenders = 62,

        /// <summary> **** Available in: 1,3 **** </summary>
        EForm = 63,

        /// <summary> **** Available in: 1,3 **** </summary>
        Offers = 64,

        /// <summary> **** Available in: 1 **** </summary>
        CoGs = 65,

        /// <summary> **** Available in: 1 **** </summary>
        DirectSales = 66,

        /// <summary> **** Available in: 1 **** </summary>
        CyclePlan = 67,

        /// <summary> **** Available in: 1 **** </summary>
        GM = 68,

        /// <summary> Available in: 1,2 **** </summary>
        TrackingDiary = 69,

        /// <summary> **** Available in: 1 **** </summary>
        Audit = 70,

        /// <summary> **** Available in: 1,3 **** </summary>
        Media = 71,
        /// <summary>
        /// Values after this point are added in order without a marker of where they are available.
        /// </summary>
        Account = 72,
        OrgUnit = 73,
        Notes = 74,

        /// <summary> Task - ToDo functionality </summary>
        Tasks = 75,
        Notifications = 76,
        GDPR = 77,
        ActivityTypesInPlanner_Section = 78,
        CONT_ASSIGN = 79,
        ELU0053_CALLREPORT = 80,
        ORDER = 81,
        TropExpense = 82,
        Distributors = 83,
        RunHistory = 84,
        USER_ACTIVITY = 85,
        UserProfileItems = 86,
        Contacts = 87,
        Sales = 88,
        Automotive = 89,
        Credits = 90,
        PowersOfAttorney = 91,
        Employees = 92,
        FIN_DE_D = 93,
        FIN_DC = 94,
        CONT_CON = 95,
        WKF1NW_CTN = 96,
        GEBU_CHRON = 97,
        ANFR_IM = 98,
        BEST_AGENT = 99,
        TO_TOR_N = 100,
        WKF1NW_BM = 101,
        TargetGroups = 102,
        Reporting = 110,
        ReportQueries = 111,
        Institution = 112,
        SalesPlan = 113,
        UsersGroups = 114,
        MessageTool = 115,
        Browse = 116,
        ClientPackages = 117,
        ClientPersons = 118,
        Clients = 119,
        Telemarketing = 120,
        PlannerEvents = 121,
        ExportReports = 122,
        dvInfo = 123,
        T_PERSON = 124,
        T_INSTIT = 125,
        T_ACTIVITY_DETAIL = 126,
        Common = 127,
        ExpensesReports = 160,
        Person = 161,
        KPD = 162,
        WarehouseTransaction = 170,
        PersonTransaction = 171,
        ProductsDashboard = 172,
        TrainingMatrix = 173,
        Attachment = 174,
        Makler = 175,
        SChainLogin = 176,
        Address = 177,
        ITGSS = 207,
        XlsConfirmedPrices = 208,
        InstitutionBaseMapTop = 209,
        ToolbarRibbonMenu_UsrBtnDiscountOverride = 210,
        PrintTemplate = 211,
        TOShipDoc = 212,
        TO_TURNOVER = 213,
        TO_VOUCHER = 214,
        TransferOrderDetailsView = 178,
        SDP_Products = 150,
        MDOrgUnit = 151,
        ResponsiblePerson = 152,
        ObjectHandling = 153,
        MedCatchmentPharmacies = 154,
        FlmInstitution = 155,
        Export = 156,
        AppRootFolderPharmacyGroup = 157,
        UPDATE_UPPER_USE = 158,
        ProfileCustomCopy = 159,
        DataSynchronization = 165,
        None = 200,
        Productprice = 201,
        PersonProperties = 202,
        Statistics = 203,
        HPLinks = 204,
        GlobalTools = 205,
        RemoteSupport = 206,
        BasicData = 515,
        AdminModel = 516,
    }
}
