/*
 * Search criteria for apps. The nullable ids narrow the search only when they are set, while Date
 * and QnrType are non-nullable and so always carry a value.
 */
namespace Dalnetix.ActivityCR.Service.Contract.Dto
{
    using System;
    public class ClmAppSearchFilterDto
    {
        public Guid? ActivityType { get; set; }

        public Guid? Spec1 { get; set; }

        public Guid? Spec2 { get; set; }

        public Guid? Spec3 { get; set; }

        public Guid? InstitutionPersonType { get; set; }

        public DateTime Date { get; set; }

        public Guid QnrType { get; set; }
        public string SubjectType { get; set; }
    }
}
