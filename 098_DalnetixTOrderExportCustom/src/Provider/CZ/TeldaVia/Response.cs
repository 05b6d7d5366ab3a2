/*
 * Parses the shared response envelope: Deserialize reads the header status first, then either the
 * error details or the created time, user and record count, and only for Ok hands the same element
 * to the subclass to read the body.
 */
using System;
using System.Globalization;
using System.Xml.Linq;

namespace Dalnetix.TOrder.Export.Custom.Provider.CZ.TeldaVia
{
	internal abstract class Response
	{
		public ResponseStatus Status { get; set; }

		public string StatusMessage { get; set; }

		public DateTime Created { get; set; }

		public string UserId { get; set; }

		public string UserName { get; set; }

		public string CompanyName { get; set; }

		public int Records { get; set; }

		public int ErrorId { get; set; }

		public string ErrorMessage { get; set; }

		public static T Deserialize<T>(XDocument doc) where T : Response, new()
		{
			var response = doc.Element("response");
			var obj = new T();
			obj.DeserializeBase(response);

			// A non-Ok response never reaches DeserializeInternal, so subclass lists such as
			// Products stay null.
			if (obj.Status == ResponseStatus.Ok)
			{
				obj.DeserializeInternal(response);
			}

			return obj;
		}

		protected abstract void DeserializeInternal(XElement response);

		private void DeserializeBase(XElement response)
		{
			var header = response.Element("header");

			var status = header.Element("status");
			var statusIdStr = status.Attribute("id").Value;

			try
			{
				// Non-numeric text is reported as ArgumentOutOfRangeException; a numeric id
				// outside ResponseStatus still casts without error.
				Status = (ResponseStatus)Convert.ToInt32(statusIdStr);
			}
			catch
			{
				throw new ArgumentOutOfRangeException("statusId", statusIdStr);
			}

			StatusMessage = status.Attribute("text").Value;

			if (Status != ResponseStatus.Ok)
			{
				var errElement = header.Element("err");

				ErrorId = Convert.ToInt32(errElement.Attribute("id").Value);
				ErrorMessage = errElement.Attribute("text").Value;
				// Returning here leaves Created, UserId, UserName, CompanyName and Records at
				// their defaults.
				return;
			}

			// Text must match the pattern exactly, otherwise ParseExact throws a FormatException.
			Created = DateTime.ParseExact(header.Element("created").Value, "yyyy-MM-dd HH:mm:ss", new CultureInfo("cs-CZ"));

			var user = header.Element("user");
			UserId = user.Attribute("id").Value;
			UserName = user.Attribute("name").Value;
			CompanyName = user.Attribute("companyName").Value;

			// The records element is optional; without it Records stays 0.
			if (header.Element("records") != null)
			{
				Records = Convert.ToInt32(header.Element("records").Value);
			}
		}

		public bool IsStockTaking()
		{
			// Status is checked first, so an Ok response, whose ErrorMessage is null, returns
			// false before StartsWith runs.
			return Status == ResponseStatus.BadRequest && ErrorId == 999 && ErrorMessage.StartsWith("Blokov");
		}
	}
}
