/*
 * Pairs an update request status with a display name and maps the status to a fixed key string,
 * which Key derives from Status on each read.
 */
namespace Welvolor.Dalnetix.AdminTool.VO.UpdateRequest
{
	public class UpdateRequestStatusVO
	{
		public UpdateRequestStatusVO()
		{ }

		public UpdateRequestStatusVO(UpdateRequestStatus pStatus, string pName)
		{
			this.Status = pStatus;
			this.DisplayName = pName;
		}

		public UpdateRequestStatus Status { get; set; }

		public string DisplayName { get; set; }

		public string Key { get { return UpdateRequestStatusVO.MapReqStatusEnum(this.Status); } }

		/// <summary>
		/// For example Submitted yields SUBMIT, which differs from the enum member's name.
		/// </summary>
		public static string MapReqStatusEnum(UpdateRequestStatus pAction)
		{
			switch (pAction)
			{
				case UpdateRequestStatus.New:
					return "NEW";
					
				case UpdateRequestStatus.Submitted:
					return "SUBMIT";
					
				case UpdateRequestStatus.Rejected:
					return "REJECT";
					
				case UpdateRequestStatus.Accepted:
					return "ACCEPT";
					
				case UpdateRequestStatus.SendForVerification:
					return "SENDFORVERIFICATION";
					
				case UpdateRequestStatus.NeedMoreInfo:
					return "NEEDMOREINFO";
					
				case UpdateRequestStatus.InfoAdded:
					return "INFOADDED";
					
				// Unlisted statuses give an empty string, so every unmapped value shares the same
				// key.
				default:
					return string.Empty;
			}
		}


	}
}
