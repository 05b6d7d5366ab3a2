using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;
using Dalnetix.GrossToNet.Contract;
using Dalnetix.GrossToNet.Contract.Dto;
using Dalnetix.GrossToNet.Contract.ET;
using Dalnetix.GrossToNet.Setting;
using Dalnetix.TOrder.Dao.Contract;
using Serilog;
using Spring.Validation;

namespace Dalnetix.GrossToNet.StateMachine
{
    /// <summary>
    /// Validator to check forbidden types according to dictionary table.
    /// </summary>
    public class ForbiddenTypeValidator : BaseSimpleValidator
    {
        private static readonly ILogger Log = Serilog.Log.ForContext<ForbiddenTypeValidator>();
        
        /// <summary>
        /// List of discount types that are forbidden for distributor and institution filled in see: <see cref="IG2NService"/>.
        /// Must be injected (setter property).
        /// </summary>
        public List<string> ForbiddenTypeKeys { get; set; }
        
        /// <summary>
        /// List of discount types that are in conflict given by application process code. See: <see cref="ApprovementProcedures.ET"/>
        /// Must be injected (setter property).
        /// </summary>
        public List<string> ExistApprovedTypeKeys { get; set; }
        
        /// <summary>
        /// Must be injected (setter property).
        /// </summary>
        public IG2NService G2NService { get; set; }
        
        /// <summary>
        /// Must be injected (setter property). Need to check the status filter for existing discounts.
        /// </summary>
        public G2NSettingProvider SettingProvider { get; set; }

        /// <summary>
        /// Dao to get chain code.
        /// </summary>
        public IDistributorInstitutionCodeChainDao DistributorInstitutionCodeChainDao { get; set; }

        /// <summary>
        /// An empty or unset key list in either configuration turns the check off and lets every
        /// discount pass. Null or wrongly typed input, or an unknown type id, fails.
        /// </summary>
        protected override bool Validate(object objectToValidate)
        {
            if (ExistApprovedTypeKeys == null || !ExistApprovedTypeKeys.Any())
            {
                Log.Debug("No approved types exists");
                return true;
            }
            
            if (ForbiddenTypeKeys == null || !ForbiddenTypeKeys.Any())
            {
                Log.Debug("No forbidden types exists");
                return true;
            }
            
            if (objectToValidate == null)
            {
                Log.Warning("Validating null");
                return false;
            }
            
            if (!(objectToValidate is G2NDiscountDto discount))
            {
                Log.Warning("Can't cast object of type {0} to G2NDiscountDto", objectToValidate.GetType());
                return false;
            }
            
            var type = G2NDiscountTypes.ET[discount.Type.Id];
            if (type == null)
            {
                Log.Error("Can't find discount type id: {0}", discount.Type.Id);
                return false;
            }
            
            if (!ForbiddenTypeKeys.Contains(type.Key))
            {
                Log.Debug("Type '{0}' not to be checked", type.Key);
                return true;
            }
            
            // A forbidden type must have exactly one distributor institution; zero or several are
            // rejected rather than checked.
            if (discount.DistributorInstitutions == null 
                || !discount.DistributorInstitutions.Any())
            {
                Log.Warning("Discount id '{0}' has to have at least one distributor institution assignment", discount.Id);
                return false;
            }
            
            if (discount.DistributorInstitutions.Count > 1)
            {
                Log.Warning("Discount id '{0}' has {1} assignments to distributor&institution. Expected is 1.", discount.Id, discount.DistributorInstitutions.Count);
                return false;
            }
            
            // An open-ended validity falls back to the discount Date at either end, so a discount
            // with no dates is matched against its single day.
            var searchD = new DiscountSearchDto
            {
                Columns = new List<string>
                {
                    "DATE_0680"
                },
                Types = ExistApprovedTypeKeys.Select(key => G2NDiscountTypes.ET[key].Id).ToList(),
                DateFrom = discount.ValidFrom ?? discount.Date,
                DateTo = discount.ValidTo ?? discount.Date,
                States = SettingProvider.Settings.StatesForCalculation
            };
            
            // The distributor filter is added only if every assignment has a distributor.
            // Otherwise the search is not narrowed by distributor.
            if (discount.DistributorInstitutions.All(di => di.DistributorId.HasValue))
            {
                searchD.Distributors = discount.DistributorInstitutions.Select(di => di.DistributorId.Value).Distinct().ToList();
            }
            
            var dataTable = (System.Data.DataTable)G2NService.Search(searchD, false, out var _);

            if (dataTable.Rows.Count == 0)
            {
                Log.Debug("No existing found");
                return true;
            }

            G2NDiscountDistribInstDto currentDistributorInstitution = discount.DistributorInstitutions[0];
            // The chain code is looked up only when the single assignment carries a distributor;
            // otherwise no chain is checked.
            var chainCode = currentDistributorInstitution.DistributorId.HasValue
                ? this.DistributorInstitutionCodeChainDao.GetChainForDistInst(currentDistributorInstitution.DistributorId.Value, 
                    currentDistributorInstitution.DistributorInstitutionCode, discount.RozhodneDatum)
                : null;

            foreach (var row in dataTable.Rows.Cast<System.Data.DataRow>())
            {
                var id = (Guid)row["ID_0680"];
                // Each hit is reloaded in full to read its assignments, which costs one detail
                // call per row found.
                var existingDiscount = G2NService.GetDetail(id, false, false, true);
                                
                foreach (G2NDiscountDistribInstDto distInst in existingDiscount.DistributorInstitutions)
                {
                    // check equality by institution code
                    if (distInst.DistributorInstitutionCode == currentDistributorInstitution.DistributorInstitutionCode)
                    {
                        // if distributor is set then check if ids match
                        if (distInst.DistributorId == currentDistributorInstitution.DistributorId)
                        { 
                            Log.Debug("Discount id '{0}' has been forbidden because of institution code '{1}' referenced in relation id '{2}'", 
                                discount.Id, distInst.DistributorInstitutionCode, distInst.Id);
                            return false;
                        }
                    }

                    // check the chain code if it is not empty
                    if (chainCode != null && chainCode.Equals(distInst.DynFieldValue))
                    {
                        Log.Debug("Discount id '{0}' has been forbidden because of chain '{1}' referenced in relation id '{2}'", 
                            discount.Id, distInst.DynFieldValue, distInst.Id);
                        return false;
                    }
                }
            }
            
            Log.Debug("No matching existing found");
            return true;
        }
    }
}
