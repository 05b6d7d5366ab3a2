using System;
using Dalnetix.Core.Domain;

namespace Dalnetix.Common.Domain
{
	/// <summary>
	/// Answers of one questionnaire for an activity. Data holds the result text; older results keep
	/// it compressed in BinaryData. Closed and Completed are 0/1 flags.
	/// </summary>
	[Serializable]
	public class StdQnrResult : BaseObject
	{
		public StdQnrResult()
		{
			BeTypeNumber = 301;
		}

		public StdQnrResult(Guid id) : this()
		{
			Id = id;
		}

		public virtual Activity Owner { get; set; }
		public virtual StdQuestionaire StdQuestionaire { get; set; }
		public virtual string Data { get; set; }
		public virtual byte[] BinaryData { get; set; }
		public virtual int Closed { get; set; }
		public virtual int Completed { get; set; }
		public virtual DateTime? DateCreated { get; set; }
		public virtual DateTime? DateClosed { get; set; }
		public virtual DateTime? DateCompleted { get; set; }
		public virtual string NoteRtf { get; set; }
		public virtual string NoteText { get; set; }
	}
}
