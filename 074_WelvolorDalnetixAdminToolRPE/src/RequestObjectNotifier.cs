/*
 * Publishes static events for request and batch changes. Each raise method checks for subscribers
 * first, so nothing is sent when there are none. Every event is raised with a null sender. Request
 * events carry either the whole RequestRow or only its id; batch events carry only the batch id.
 */
using Welvolor.Dalnetix.AdminTool.RPE.Data;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	public static class RequestObjectNotifier
	{
		public static event RequestObjectChangedEventHandler AfterRequestCreated;
		public static event RequestObjectChangedEventHandler AfterRequestUpdated;
		public static event RequestObjectChangedEventHandler AfterRequestDeleted;
		public static event BatchEventHandler AfterBatchAdded;
		public static event BatchEventHandler AfterBatchUpdated;
		public static event BatchEventHandler AfterBatchDeleted;

		public static void RequestCreated(RequestRow request)
		{
			if (AfterRequestCreated != null)
				AfterRequestCreated(null, new RequestObjectChangedEventArgs(request));
		}

		public static void RequestUpdated(RequestRow request)
		{
			if (AfterRequestUpdated != null)
				AfterRequestUpdated(null, new RequestObjectChangedEventArgs(request));
		}

		/// <summary>
		/// Raises the same AfterRequestUpdated event as the RequestRow overload, but with arguments
		/// built from the id alone.
		/// </summary>
		public static void RequestUpdated(int requestId)
		{
			if (AfterRequestUpdated != null)
				AfterRequestUpdated(null, new RequestObjectChangedEventArgs(requestId));
		}

		public static void RequestDeleted(int requestId)
		{
			if (AfterRequestDeleted != null)
				AfterRequestDeleted(null, new RequestObjectChangedEventArgs(requestId));
		}

		public static void BatchAdded(int batchId)
		{
			if (AfterBatchAdded != null)
				AfterBatchAdded(null, new BatchEventArgs(batchId));
		}

		public static void BatchUpdated(int batchId)
		{
			if (AfterBatchUpdated != null)
				AfterBatchUpdated(null, new BatchEventArgs(batchId));
		}

		public static void BatchDeleted(int batchId)
		{
			if (AfterBatchDeleted != null)
				AfterBatchDeleted(null, new BatchEventArgs(batchId));
		}
	}
}
