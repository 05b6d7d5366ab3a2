using Welvolor.Dalnetix.AdminTool.RPE.Data;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// This container holds the original and the changed object.
	/// Based on this the request can be made.
	/// </summary>
	public class Request
	{
		private readonly object originalObject;
		private readonly RequestChangeType requestChangeType;
		
		public Request(int? requestId, int? batchId, string displayName, RequestChangeType requestChangeType, object originalObject, object modifiedObject)
		{
			RequestId = requestId;
			BatchId = batchId;
			DisplayName = displayName;
			this.requestChangeType = requestChangeType;
			this.originalObject = originalObject;
			ModifiedObject = modifiedObject;
		}

		/// <summary>
		/// The RequestId of the Request in the Database.
		/// </summary>
		/// <remarks>
		/// Do <b>not</b> use this property if the Request object is not a Request from the database !
		/// </remarks>
		public int? RequestId { get; set; }

		/// <summary>
		/// The BatchId of the Request with which the Changes were made.
		/// </summary>
		public int? BatchId { get; set; }


		/// <summary>
		/// An display name for the request
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Uses ModifiedObject only when OriginalObject is null, which is the case for a new
		/// request. If both objects are null this throws.
		/// </summary>
		public System.Type ObjectType
		{
			get
			{
				if ( OriginalObject == null )
					return ModifiedObject.GetType();
				return OriginalObject.GetType();
			}
		}
		
		public RequestChangeType RequestChangeType
		{
			get { return requestChangeType; }
		}

		public object OriginalObject
		{
			get { return originalObject; }
		}

		public object ModifiedObject { get; set; }

		/// <summary>
		/// Determines, if a Request is a RequestId defined by the Database.
		/// </summary>
		public bool IsInDB
		{
			// True only once a database ID is set. Requests built by RequestFactory always start
			// with a null ID and so report false.
			get { return RequestId.HasValue; }
		}

        /// <summary>
        /// A delete carries only the original (the factory passes null as modified), so the
        /// original is the object to act on. New and update requests return the modified object.
        /// </summary>
        public object RequestObject
        {
            get
            {
                if (RequestChangeType == RequestChangeType.Delete)
                    return OriginalObject;
                return ModifiedObject;
            }
        }
	}
}
