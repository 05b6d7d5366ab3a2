using System;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// Edit and delete flags for an item; the parameterless form means the item is not in any
	/// request and fully editable.
	/// </summary>
	[Serializable]
	public class RequestObjectEditInfo
	{
		public Boolean ManagedInRequest { get; set; }

		public Boolean EditAllowed { get; set; }

		public Boolean DeleteAllowed { get; set; }

		public Int32? ManagedRequestId { get; set; }

		public RequestChangeType RequestItemType { get; set; }


		public String EditNotAllowedMessage { get; set; } //reson of tagging field EditAllowed false,  if null or empty will be ignored

		public String DeleteNotAllowedMessage { get; set; } //reson of tagging field DeleteAllowed false,  if null or empty will be ignored

		public DateTime? RequestAdded { get; set; }

		public RequestObjectEditInfo()
		{
			ManagedInRequest = false;
			EditAllowed = true;
			DeleteAllowed = true;
		}

		/// <summary>
		/// Used for the request author: edit stays allowed, and delete is refused only once the
		/// request is assigned to a batch.
		/// </summary>
		public RequestObjectEditInfo(Int32 managedRequestId, RequestChangeType requestItemType, Boolean assignedToBatch, DateTime requestAdded)
		{
			ManagedInRequest = true;
			ManagedRequestId = managedRequestId;
			RequestItemType = requestItemType;

			EditAllowed = true;
			DeleteAllowed = !assignedToBatch;
			DeleteNotAllowedMessage = DeleteAllowed ? null : SR.Request_can_not_be_deleted_because_it_assigned_to_batch;
			RequestAdded = requestAdded;
		}

		//tooltep message impact edit ,delete button
		public RequestObjectEditInfo(Int32 managedRequestId, RequestChangeType requestItemType, String notAllowedMessage, DateTime requestAdded)
		{
			ManagedInRequest = true;
			ManagedRequestId = managedRequestId;
			EditAllowed = false;
			DeleteAllowed = false;
			RequestItemType = requestItemType;
			EditNotAllowedMessage = notAllowedMessage;
			DeleteNotAllowedMessage = notAllowedMessage;
			RequestAdded = requestAdded;
		}
	}
}
