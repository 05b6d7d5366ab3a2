/*
 * Paging input for activity queries that keeps a separate offset for each activity source and lets
 * a caller supply the main offset through a delegate.
 */
using System;
using Dalnetix.Core.Dto;

namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    public class ActivityPagingInfoDto : PagingInfoDto
    {
        public override int Offset
        {
            // When OffsetGetter is set it overrides the stored value, while the setter still
            // writes the base field, so reading Offset back may differ from what was set.
            get => OffsetGetter != null ? OffsetGetter() : base.Offset;
            set => base.Offset = value;
        }

        public Func<int> OffsetGetter { get; set; }

        public int PersonActOffset { get; set; }

        public int PersonMultiActOffset { get; set; }

        public int InstitutionActOffset { get; set; }

        public int InstitutionMultiActOffset { get; set; }

        public int UserActOffset { get; set; }
    }
}
