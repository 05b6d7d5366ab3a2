/*
 * Copies the order's distributor institution code into a dynamic value of the order's institution.
 * The distributor-to-profile mapping from the distributor DAO chooses which dynamic item is
 * written. Orders without a distributor, or whose distributor has no mapping, pass through
 * untouched, and the action completes with the order in every case.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Service.Contract;
using System.Linq;
using Dalnetix.Common.Service.Contract.Dto.DF;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;

namespace Dalnetix.TOrder.Service.StateMachine
{
    /// <summary>
    /// Stores the distributor's institution code of the order into the institution's
    /// dynamic value that is mapped to the order's distributor.
    /// </summary>
    public class DistribCode2ProfileAction : TOAction
    {
        public IDistributorDao DistributorDao {get;set;}
        public IMaintainDynamicValuesService MaintainDynamicValuesService {get;set;}

        protected override Task< IActionResult> InnerExecuteAsync(TOProcess context, CancellationToken ct = default)
        {
            var dto = context.TO;
            if (dto.DistributorId != null)
            {                
                // The whole mapping list is loaded and the first entry for this distributor is
                // used; any further entries for the same distributor are ignored.
                var profileMap = DistributorDao.GetDistributorProfileMapping()
                                 .FirstOrDefault(x => x.DistributorId == dto.DistributorId);
                if (profileMap != null) {
                   
                    DFItemValueDto profileValue = null;
                    var mapping = MaintainDynamicValuesService.GetValue(profileMap.ProfileId, dto.Institution.Id, null, null, null, false, true, false, false, false);
                    // An existing stored value is reused, so SaveValue updates it; otherwise a new
                    // value bound to the profile item and the institution is created.
                    if (mapping != null && mapping.Count > 0) {
                        profileValue = mapping[0];
                    }
                    else {
                        profileValue = new DFItemValueDto
                        {
                            ItemId = profileMap.ProfileId,                        
                            RelatedObject = dto.Institution.Id
                        };
                    }

                    // Saving only on a change skips the write when the stored code already equals
                    // the order's code.
                    if (profileValue.Value != dto.DistribInstCode)
                    {
                        profileValue.Value = dto.DistribInstCode;    
                        MaintainDynamicValuesService.SaveValue(profileValue);
                    }
                }
            }
            
            return Task.FromResult<IActionResult>(AbstractAction.Done(dto));
        }

    }

}
