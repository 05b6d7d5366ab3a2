/*
 * An accounting period with a title, optional start, end, warning and close dates, and a text
 * state.
 */
using Dalnetix.Core.Dto;
using System;


namespace Dalnetix.ExpenseDiary.Service.Contract.Dto
{
    public class EdPeriodDto : ObjectWithIdDto
    {
		public virtual String Title { get; set; }
		public virtual DateTime? DateStart { get; set; }
		public virtual DateTime? DateEnd { get; set; }
		public virtual DateTime? DateWarn { get; set; }
		public virtual DateTime? DateClose { get; set; }
        public virtual String State { get; set; }
    }
}
