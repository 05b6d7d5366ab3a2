/*
 * Search filter for update requests, marked for binary serialization. It carries a date range,
 * status, owner and type ids, an action and two flags. The constructor sets Action and Status to
 * Unknown, while the dates and Guids stay at their type defaults.
 */
using System;


namespace TelsaVio.Core.Values.SearchObjects
{
    [Serializable()]
    public class UpdateRequestSearchVO
    {
        public UpdateRequestSearchVO()
        {
            Action = UpdateRequestVO.UpdateRequestAction.Unknown;
            Status = UpdateRequestVO.UpdateRequestStatus.Unknown;
        }

        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        public UpdateRequestVO.UpdateRequestStatus Status { get; set; }

        public Guid OwnerId { get; set; }

        public Guid TypeId { get; set; }

        public UpdateRequestVO.UpdateRequestAction Action { get; set; }

        public bool PersonOrInstitutionDataOnly { get; set; }

        public bool UseServerDate { get; set; }
    }
}
