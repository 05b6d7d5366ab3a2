/*
 * Declares what the sales data filter reads and stores. The filter sources are districts,
 * products, distributors, institution types and transfer order states as FilterNodeData trees,
 * plus periods, plans, org units, representatives and target groups. Products and institution
 * types also report their default selections as lists of ids. Period types are chosen from the
 * configured names passed in. Saved filters are listed, saved from a SalesDataSearchDto and
 * deleted. SalesDataFilterKeys holds string keys whose values match their names, and
 * TeamFilterMode says whether the team filter is by org unit, by representative or not used.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalnetix.Common.Service.Contract.Dto.SalesData;

namespace dalnetix.Client.Presentation.SalesData
{
    public interface ISalesDataFilterBackend
    {
        SalesDataFilterSettings GetSettings();

        IReadOnlyList<FilterNodeData> GetDistricts();

        IReadOnlyList<FilterNodeData> GetProducts();

        IReadOnlyList<Guid> GetDefaultProducts();

        IReadOnlyList<FilterNodeData> GetDistributors();

        IReadOnlyList<SalesPeriod> GetPeriods();

        IReadOnlyList<SalesPeriodType> GetPeriodTypes(IReadOnlyList<string> configured);

        IReadOnlyList<FilterNodeData> GetInstitutionTypes();

        IReadOnlyList<Guid> GetDefaultInstitutionTypes();

        IReadOnlyList<FilterNodeData> GetTransferOrderStates();

        IReadOnlyList<PlanOption> GetPlans();

        IReadOnlyList<TeamItem> GetOrgUnits();

        IReadOnlyList<TeamItem> GetRepresentatives();

        /// <summary>
        /// Both ids are nullable, so a selection can be asked for with only an org unit, only a
        /// representative, or neither.
        /// </summary>
        TeamSelection GetTeamSelection(Guid? orgUnit, Guid? representative);

        IReadOnlyList<TargetGroupItem> GetTargetGroups();

        /// <summary>
        /// The selected target group is settable and may be null. Counting top clients, however,
        /// takes a non-null id.
        /// </summary>
        Guid? SelectedTargetGroup { get; set; }

        Task<int> CountTopClientsAsync(Guid targetGroup);

        IReadOnlyList<SavedFilter> GetSavedFilters();

        /// <summary>
        /// Takes the existing filter alongside the new name and search, and returns a SavedFilter
        /// that the caller keeps in place of the one passed in.
        /// </summary>
        SavedFilter SaveFilter(SavedFilter existing, string name, SalesDataSearchDto search);

        void DeleteFilter(SavedFilter filter);
    }

    public static class SalesDataFilterKeys
    {
        public const string Period = "Period";
        public const string Districts = "Districts";
        public const string Products = "Products";
        public const string Distributors = "Distributors";
        public const string Team = "Team";
        public const string Advanced = "Advanced";
        public const string SavedFilter = "SavedFilter";
    }

    public enum TeamFilterMode
    {
        None,
        OrgUnit,
        Representative,
    }
}
