namespace welvolor.dalnetix.Communication.Messages
{
	public enum SalesUploadStatus
	{
		/// <summary>
		/// Values come from position; insert new members only at the end.
		/// </summary>
		Upload,			// 0 - zip file has uploaded
		UploadFailed,	// 1 - uploading zip file has failed (Garbage message)
		Generated,
		GeneratedFailed,
		InProgress
	}
}
