/*
 * Lists application kinds, each pinned to an explicit number, so stored values keep their meaning
 * when members are added.
 */
namespace welvolor.dalnetix.Core.Values
{
    public enum ApplicationType
    {
        //When application type not listed
        Other = 0,
        WinClient = 1,
        WebClient = 2,
        AdminTool = 3,
        WebReports = 4,
        All = 5,
        MobileWeb = 6,
        RusWeb = 7,
        ClinicalTrials = 8,
        Tenders = 9,
        InvestmentWeb = 10,
        InceptionCrm = 11,
        OnlineCrm = 12,
        CyclePlanPassenger = 13,
        contract = 14,
        MobileAgent = 15,
        dalnetixClient = 16,
        Memphis = 17,
        dalneTix = 18,
        Admin = 19,
        DMS = 20,
        HSManager = 21,
        Stener = 22,
        MotionalityService = 23,
        /// <summary>
        /// Numbers jump from 23 to 30, then to 40 and 341, so the values are not contiguous and
        /// must not be iterated as a range.
        /// </summary>
        PkgMis = 30,
        Cashier = 40,
        InSTORE = 341,
    }
}
