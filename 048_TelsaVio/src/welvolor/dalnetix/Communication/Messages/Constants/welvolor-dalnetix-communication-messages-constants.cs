namespace welvolor.dalnetix.Communication.Messages.Constants
{
	/// <summary> Operasyon sonucu </summary>
	public enum OperationResult
	{
		/// <summary>
		/// Ok is 0, so an unset result reads as Ok.
		/// </summary>
		Ok,
		Failed
	}

	/// <summary> Uzakdaki bulutta yapılmak istenen yada yapıldı operasyon </summary>
	public enum SyncCommandType
	{
		/// <summary>
		/// Explicit values keep the codes stable across reordering; 0 is also what an unset field
		/// holds.
		/// </summary>
		Unknown = 0x00,
		// save - logging sync - open document, download, file manager, register edit
		SaveSync = 0x01,
		// DELETE IF EXISTS
		Delete = 0x02
	}
}
