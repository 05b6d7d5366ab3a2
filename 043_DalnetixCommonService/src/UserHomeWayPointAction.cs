/*
 * Adds the user's home address as a way point to a day summary. It looks up the user and the home
 * address, and when an address exists it appends one collection item keyed HOME_ADDR, dated to the
 * summary day, holding a single way point with the user's name and coordinates.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;

using Dalnetix.Security.Service.Contract;

namespace Dalnetix.Common.Service
{
    public class UserHomeWayPointAction : DaySummaryAction
    {
        public ISecurityService SecurityService { get; set; }
        public IManageContactDetailService ManageContactDetailService { get; set; }

        public override bool Process(ref DaySummaryContextDto data)
        {
            var userid = data.UserId;
            var ui = SecurityService.GetUser(userid);
            var addr = ManageContactDetailService.GetUserHomeAddress(userid, null);
            if (addr.HasValue && addr != null && addr.HasValue)
            {
                WayPointCollectionItem wpi = new WayPointCollectionItem();
                wpi.Date = data.Summary.Day;
                wpi.Key = "HOME_ADDR";
                wpi.Name = "HOME_ADDR";
                var wp = new WayPointDto { SubjectName = ui.Name, Lng = (decimal)addr.Value.Longitude, Lat = (decimal)addr.Value.Latitude };
                wpi.WayPoints.Add(wp);
                data.WayPoints.Items.Add(wpi);
            }
            // Returns true whether or not an address was found.
            return true;
        }
    }
}
