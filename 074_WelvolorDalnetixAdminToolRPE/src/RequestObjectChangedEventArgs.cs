using System;
using Welvolor.Dalnetix.AdminTool.RPE.Data;

namespace Welvolor.Dalnetix.AdminTool.RPE
{
	/// <summary>
	/// The Event Arg that is passed to the <i>CurrentRequestObjectChanged</i> event.
	/// Contains the next <b>RequestId</b>, that has to be selected.
	/// </summary>
	public class RequestObjectChangedEventArgs: EventArgs
	{
		private int requestId;

		/// <summary>
		/// Gets the next RequestId that has to be selected.
		/// </summary>
		/// <remarks>
		/// Is <see cref="Request">Request</see> is not null it returns
		/// <code>Request.RequestId</code>
		/// </remarks>
		/// <value>The next RequestId that has to be selected.</value>
		public int RequestId
		{
			// With a RequestRow, the ID always comes from the row and the stored field is ignored.
			// With the int constructor, Request stays null.
			get 
			{ 
				if (Request != null)
					return Request.RequestId;
				return requestId; 
			}
			private set { requestId = value; }
		}

		public RequestRow Request { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestObjectChangedEventArgs"/> class.
		/// </summary>
		/// <param name="requestId">The Request id.</param>
		public RequestObjectChangedEventArgs(int requestId)
		{
			RequestId = requestId;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestObjectChangedEventArgs"/> class.
		/// </summary>
		/// <param name="request">The request.</param>
		public RequestObjectChangedEventArgs(RequestRow request)
		{
			Request = request;
		}
	}
}
