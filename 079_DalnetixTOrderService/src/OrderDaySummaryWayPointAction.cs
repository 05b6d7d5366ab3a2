/*
 * Builds two waypoint collections for a day summary from the user's orders of that day. ORDER_ADDR
 * gets one point per order whose institution has an address, loading the institution detail when
 * the order lacks one. ORDER_LOG gets one point per audit location record the user left for that
 * order. Each order costs one audit search, and both collections are appended to the summary even
 * when empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Audit.Contract;
using Dalnetix.Audit.Contract.Dto;
using Dalnetix.Audit.Contract.ET;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.EnumerationTables;
using Dalnetix.Resources;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TOrder.Service
{
    public class OrderDaySummaryWayPointAction : DaySummaryAction
    {
        public IList<Guid> IncludedStates { get; set; }

        public IManageOrderService ManageOrderService { get; set; }
        public IAuditService AuditService { get; set; }
        public IInstitutionSearchService InstitutionSearchService { get; set; }
        public ISecurityService SecurityService { get; set; }

        /// <summary>
        /// Process action
        /// </summary>
        public override bool Process(ref DaySummaryContextDto data)
        {
            // Searches the user's orders dated on the summary day.
            var orderFilter = new Contract.Dto.TransferOrderSearchFilterDto
            {
                DateFrom = data.CurrentDate,
                DateTo = data.CurrentDate,
                OwnerId = data.UserId,
            };

            var sorting = new SortingInfoDto("Date", SortDirection.Ascending);
            var paging = new PagingInfoDto
            {
                PageIndex = 0,
                PageSize = 0
            };

            var orderSearchResult = ManageOrderService.SearchOrder(orderFilter, paging, sorting);

            // Order destination address: organization addresses added to the WayPoint list
            var orderWayPointCollection = new WayPointCollectionItem();

            // Both collections are dated with the summary day, not with the order dates.
            orderWayPointCollection.Date = data.Summary.Day;
            orderWayPointCollection.Key = "ORDER_ADDR";
            orderWayPointCollection.Name = "ORDER_ADDR";

            // Geofence recording
            var orderLogCollection = new WayPointCollectionItem();

            orderLogCollection.Date = data.Summary.Day;
            orderLogCollection.Key = "ORDER_LOG";
            orderLogCollection.Name = "ORDER_LOG";

            foreach (var currentOrder in orderSearchResult.CurrentData)
            {
                // When the order's institution has no address, the institution detail is fetched
                // and its first entry replaces the institution. An empty detail list makes the
                // index throw.
                if (currentOrder.Institution.Address == null)
                {
                    var orderInstitution = InstitutionSearchService.GetInstitutionDetail(currentOrder.InstitutionId, null, false, false, false);
                    currentOrder.Institution = orderInstitution[0].Institution;
                }

                // Checked again because the fetched institution may also lack an address. Such an
                // order gets no address point but is still searched for audit points.
                if ((currentOrder.Institution.Address) != null)
                {
                    var orderWayPoint = new WayPointDto();

                    orderWayPoint.SubjectName = currentOrder.Institution.PrintName;
                    orderWayPoint.SubjectAddress = currentOrder.Institution.Address.PrintName;
                    orderWayPoint.Lat = currentOrder.Institution.Address.Latitude;
                    orderWayPoint.Lng = currentOrder.Institution.Address.Longitude;

                    orderWayPointCollection.WayPoints.Add(orderWayPoint);
                }

                // Filter for tracking in date
                var filter = new Dalnetix.Audit.Contract.Dto.AuditSearchFilterDto
                {
                    Key = "EntityId",
                    Value = currentOrder.Id.ToString(),
                    ActionId = ActionTypes.ET.FindByKey("Location")?.Id,
                    ApplicationId = AuditService.GetDefaultApplication().Id,
                    ApplicationInstanceId = AuditService.GetDefaultAppInstance().Id,
                    SectionId = SectionTypes.ET.FindByKey("Order")?.Id,
                    UserId = data.UserId
                };

                // The search is limited to records whose EntityId item equals the order id, with
                // the Location action, the Order section, the default application and instance,
                // and this user. If FindByKey returns null, ?. leaves ActionId or SectionId null.
                var result = AuditService.Search(filter);

                // Filter audit records by data
                foreach (var auditRecord in result)
                {
                    // Records without a Latitude or Longitude item are skipped.
                    if (!HasLocation(auditRecord))
                        continue;

                    var orderLogWayPoint = new WayPointDto();

                    // Audit points use the institution name as the subject. The address field
                    // holds the record's time in the general "g" pattern (short date and short
                    // time of the current culture).
                    orderLogWayPoint.SubjectName = currentOrder.Institution.PrintName;
                    // Prefers the Date item from the record's items. If that key is absent, the
                    // record date is used.
                    orderLogWayPoint.SubjectAddress = GetDate(auditRecord) != null ? GetDate(auditRecord).Value.ToString("g") : auditRecord.Date.ToString("g");
                    // Accuracy may be null when the record has no Accuracy item.
                    orderLogWayPoint.Lat = GetLattitude(auditRecord);
                    orderLogWayPoint.Lng = GetLongitude(auditRecord);
                    orderLogWayPoint.Acc = GetAccuracy(auditRecord);

                    orderLogCollection.WayPoints.Add(orderLogWayPoint);
                }
            }

            data.WayPoints.Items.Add(orderWayPointCollection);
            data.WayPoints.Items.Add(orderLogCollection);

            return true;
        }

        /// <summary>
        /// True only when the record has items and at least one is keyed Latitude or Longitude;
        /// null or empty Items gives false.
        /// </summary>
        private bool HasLocation(AuditRecordDto r)
        {
            if (r.Items != null && r.Items.Count > 0)
            {
                return r.Items.Any(x => x.Key == "Longitude" || x.Key == "Latitude");
            }
            return false;
        }

        /// <summary>
        /// Takes the first Latitude item's Value as a nullable decimal; First throws if no such
        /// item exists.
        /// </summary>
        private decimal? GetLattitude(AuditRecordDto r)
        {
            return (decimal?)r.Items.First(x => x.Key == "Latitude").Value;
        }

        /// <summary>
        /// Same as GetLattitude, for the first Longitude item.
        /// </summary>
        private decimal? GetLongitude(AuditRecordDto r)
        {
            return (decimal?)r.Items.First(x => x.Key == "Longitude").Value;
        }

        /// <summary>
        /// Returns null when no Accuracy item exists, otherwise its Value as a nullable decimal.
        /// </summary>
        private decimal? GetAccuracy(AuditRecordDto r)
        {
            var acc = r.Items.FirstOrDefault(x => x.Key == "Accuracy");
            if (acc == null) return null;
            return (decimal?)acc.Value;
        }

        /// <summary>
        /// Parses the string form of the EntityId item's value as a Guid; First throws if the item
        /// is absent.
        /// </summary>
        private Guid GetEntityId(AuditRecordDto r)
        {
            return new Guid(r.Items.First(x => x.Key == "EntityId").Value.ToString());
        }

        /// <summary>
        /// Returns null when no Date item exists, otherwise its Value as a nullable DateTime.
        /// </summary>
        private DateTime? GetDate(AuditRecordDto r)
        {
            var date = r.Items.FirstOrDefault(x => x.Key == "Date");
            if (date == null) return null;
            return (DateTime?)date.Value;
        }
    }
}
