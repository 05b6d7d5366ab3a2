using Polly;
using Polly.Retry;
using Polly.Extensions.Http;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Dalnetix.TOrder.Export.Custom.Provider.ES.Edicom;

/**
	ASPI is a vaguely SOAP based protocol.

	Requests are sent to a base address and specify the actual
	endpoint in XML (typically `<com:publishWS>` or
	`<com:subscriptionWS>`). The request body should also contain
	valid credentials, and be in this fairly rigid format.

	Successful responses contain a result in XML (typically
	`return`). Get requests will instead return a
	multipart/form-data payload (MIME) that contains the request
	XML as well as an `.EDI` file.
**/

public class EdicomApi {
	private static readonly Serilog.ILogger Log = Serilog.Log.ForContext<EdicomApi>();
	/// <summary>
	/// Content holds the SOAP body text; for multipart replies it comes from the text part. Files
	/// is filled only for multipart replies.
	/// </summary>
	private class Response {
		public bool Success { get; set; }
		public string Content { get; set; } // Only if the response isn't a multipart
		public List<ResponseFile> Files { get; } = new List<ResponseFile>();
	}
	private class ResponseFile {
		public string Id { get; set; }
		public string Name { get; set; }
		public byte[] Content { get; set; }
	}

	// Retries after 1s, then after 10s, then after 1m before giving up.
	// If the last retry fails, it will return the failure to the caller.
	private static readonly AsyncRetryPolicy<HttpResponseMessage> RetryPolicy = HttpPolicyExtensions
		.HandleTransientHttpError() // All HttpRequestException, HTTP status codes 408 or >= 500 
		.WaitAndRetryAsync(new[]
			{
				TimeSpan.FromSeconds(1),
				TimeSpan.FromSeconds(10),
				TimeSpan.FromSeconds(60)
			},
			(outcome, timespan, retryAttempt, context) =>
			{
				Log.Warning("Delaying for {Delay}s, then making retry {Retry}", timespan.TotalSeconds, retryAttempt);
			});

	private readonly HttpClient _httpClient = new HttpClient { BaseAddress = new Uri("https://aspi.edicomgroup.com/services/EBIBrokerWSV2") };
	private readonly string _clientId;
	private readonly string _password;

	private const string SoapHeader = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>";
	private const string SoapFooter = "</soap:Body></soap:Envelope>";

	public EdicomApi(string clientId, string password)
	{
		this._clientId = clientId;
		this._password = password;
	}

	/**
		Sends a file to Edicom for D/96 conversion and EDI send.

		Files must be under 25MB, and preferrably under 10MB.

		Filenames must use PascalCase and have extension `.EDI` or
		`.DOE`. It will be submitted in UTF-8 despite this being
		EDIFACT.

		The contens of the file will be validated against a D/96
		OrderSuggestions schema.
	**/
	public async Task<string> Publish(string filename)
	{
		string pureFilename = Path.GetFileName(filename);
		// The whole file is read into memory and Base64 encoded, which grows its size by about a
		// third. For example, a 10 MB file becomes about 13.3 MB of XML.
		string encodedFile = Convert.ToBase64String(await File.ReadAllBytesAsync(filename));

		// The client id and password are inserted without XML escaping, so characters like "<" or
		// "&" in them would break the request.
		var xml = $$"""
			{{SoapHeader}}<com:publishWS xmlns:com="http://com.edicom.broker.adapter.services">
			         <clientId>{{_clientId}}</clientId>
			         <user>{{_clientId}}</user>
			         <password>{{_password}}</password>
			         <domain>PRODUCCION</domain>
			         <application>{{_clientId}}</application>
			         <schema>PEDIDO_D96_SALIDA_({{_clientId}})_WS</schema>
			         <destination>{{_clientId}}_EDIWIN</destination>
			         <reference>0000000</reference>
			         <messages>
			            <message>{{encodedFile}}</message>
						<name>{{pureFilename}}</name>
			         </messages>
			         <duplicates>0</duplicates>
			      </com:publishWS>{{SoapFooter}}
			""";

		Log.Information("Sending {File} to Edicom", pureFilename);
		var response = await Send(xml);
		if (!response.Success) {
			return "Edicom server error";
		}
		// A number. Negative means error, otherwise it is the identifier
		// for when we check back for the conversation.
		var match = Regex.Match(response.Content, @"<return>(-?\d+)</return>");
		if (!match.Success) {
			Log.ForContext("Response", response.Content).Error("Publish invalid response");
			return "Edicom returned invalid response";
		}
		var code = match.Groups[1].Value;
		// code is never empty here, because the pattern requires at least one digit.
		if (code[0] != '-') {
			Log.Information("Edicom accepted {File} under {Identifier}", pureFilename, code);
			return null; // No error
		}
		var error = code switch {
			"-1" => "General error during publication",
			"-2" => "Publication not authorized",
			"-3" => "Target application not found",
			"-4" => "Incorrect document according to syntactic schema validation",
			"-5" => "Target application does not accept the subscription",
			"-7" => "User not authorized for subscription",
			"-8" => "Duplicate publication",
			"-9" => "The domain does not allow BROADCAST publications",
			"-10" => "Document not correctly inserted in database",
			"-11" => "Problem generating subscriptions",
			"-12" => "Error registering the session",
			"-16" => "Publication size exceeded",
			"-21" => "Destination application is not found in the list of allowed applications",
			"-22" => "Destination application is in the list of denied applications",
			"-23" => "Source application is not found in the list of allowed applications",
			"-24" => "Source application is in the list of denied applications",
			_ => "Unknown error"
		};
		Log.Error("Edicom rejected {File} with {Code} due to {Message}", pureFilename, code, error);
		return $"Edicom error: {error}";
	}

	private static Regex EdiResponseEnvelopeRegex() => new Regex(@"<id>(?<id>\d+)</id>.+<message><\w+:Include xmlns:\w+=""http://www.w3.org/2004/08/xop/include"" href=""cid:(?<fileid>[\da-f\-]+)@cxf.apache.org""/></message><name>(?<name>(?:\w+_[\w+\d+]+\.(?:zip|XML)|D?[\w\-]+\.(EDI|DOE)))</name>", RegexOptions.Compiled);

	/**
		Retrieves files from Edicom and saves them to `folder`.

		`schema` determines the type of file returned, here
		`PEDIDO_D96_ENTRADA_(...)` is the one used for our
		ASDepas.txt plain conversion.

		`transformation` _does not seem to matter_, and is typically
		left as `(ninguno)`. It is speciaed as a parameter since .NET
		handles character conversion a little weird and this does not
		make it to the Edicom server unmodified.

		Returns when there are no files left to retrieve.
	**/
	public async Task ReceiveAllFiles(string schema, string transformation, string folder)
	{
		// The transformation is a format string where {0} becomes the client id, so a literal
		// brace in it needs doubling.
		transformation = string.Format(transformation, _clientId);
		// Each pass fetches one file and loops until the service reports none. The file is written
		// to disk before it is confirmed, so a failed write or a crash leaves it unconfirmed.
		while (true) {
			var file = await ReceiveFile(schema, transformation);
			if (file == null) {
				break;
			}
			await File.WriteAllBytesAsync(Path.Combine(folder, file.Name), file.Content);
			// Confirmation does not check the reply, so a failed confirm still continues the loop.
			await Confirm(file.Id);
		}
	}

	private async Task<ResponseFile> ReceiveFile(string schema, string transformation)
	{
		string xml = $"""
			{SoapHeader}<com:subscriptionWS xmlns:com="http://com.edicom.broker.adapter.services">
			         <clientId>{_clientId}</clientId>
			         <user>{_clientId}</user>
			         <password>{_password}</password>
			         <domain>PRODUCCION</domain>
			         <application>{_clientId}</application>
			         <schema>{schema}</schema>
			         <transformation>{transformation}</transformation>
			         <reference></reference>
			      </com:subscriptionWS>{SoapFooter}
			""";
		var reply = await Send(xml);

		// Empty response means nothing to retrieve rihgt now
		if (!reply.Success) {
			return null;
		}

		var messageMatch = EdiResponseEnvelopeRegex().Match(reply.Content);
		if (!messageMatch.Success) {
			return null;
		}

		// First throws if no attachment has the content id named in the envelope. The attachment
		// Id is then replaced by the message id that Confirm needs.
		var result = reply.Files.First(f => f.Id == messageMatch.Groups["fileid"].Value);
		result.Id = messageMatch.Groups["id"].Value;
		result.Name = messageMatch.Groups["name"].Value;
		return result;
	}

	// Confirms import has completed ok
	private async Task Confirm(string id)
	{
		string xml = $"""
			{SoapHeader}<com:confirmSubscriptionWS xmlns:com="http://com.edicom.broker.adapter.services">
			         <clientId>{_clientId}</clientId>
			         <user>{_clientId}</user>
			         <password>{_password}</password>
			         <domain>PRODUCCION</domain>
			         <application>{_clientId}</application>
			         <messageIds>{id}</messageIds>
			      </com:confirmSubscriptionWS>{SoapFooter}
			""";

		await Send(xml);
	}

	private async Task<Response> Send(string xml)
	{
		// The password is masked before logging, because every request embeds it in plain text.
		Log.ForContext("Request", Regex.Replace(xml, "<password>.*?</password>", "<password>***</password>")).Debug("Request to Edicom");

		var xmlContent = new StringContent(xml, Encoding.UTF8, "application/xml");
		
		// The same StringContent instance is posted on every retry. Only transport failures, 408
		// and 5xx are retried, at 1 s, 10 s and 60 s; the final response is returned even when it
		// failed.
		var response = await RetryPolicy.ExecuteAsync(async () => await _httpClient.PostAsync("", xmlContent));

		var result = new Response { Success = response.IsSuccessStatusCode };
		if (response.Content.IsMimeMultipartContent()) {
			// Multipart is only returned in response to subscription
			// requests, when there are new messages.  While there
			// should be a way to differentiate a chained response,
			// we'll use plain logic and just take the first, as no
			// other type has ever been seen.
			var content = await response.Content.ReadAsMultipartAsync();

			// The XML part is the first part whose Content-Type contains type="text/. First throws
			// if there is none.
			result.Content = await content.Contents.First(c => c.Headers.GetValues("Content-Type").First().Contains("type=\"text/")).ReadAsStringAsync();
			foreach (var file in content.Contents.Where(c => c.Headers.GetValues("Content-Type").First().Contains("application/octet-stream"))) {
				result.Files.Add(new ResponseFile {
					Id = file.Headers.GetValues("Content-ID").First().TrimStart('<'),
					Content = await file.ReadAsByteArrayAsync()
				});
				if (result.Files.Last().Id.EndsWith("@cxf.apache.org>")) {
					result.Files.Last().Id = result.Files.Last().Id.Substring(0, result.Files.Last().Id.Length - "@cxf.apache.org>".Length);
				}
			}
			// Edicom doesn't give a Filename, and due to the nature of
			// EDI differentiating the files from eachother would require
			// us to look into the files - something we don't care about.
		} else {
			result.Content = await response.Content.ReadAsStringAsync();
		}

		// The envelope is stripped only when the text matches SoapHeader and SoapFooter exactly.
		// Any other prefix is left in place, which the regexes tolerate since they search inside
		// it.
		if (result.Content.StartsWith(SoapHeader)) {
			result.Content = result.Content.Substring(SoapHeader.Length);
		}
		if (result.Content.EndsWith(SoapFooter)) {
			result.Content = result.Content.Substring(0, result.Content.Length - SoapFooter.Length);
		}

		Log.ForContext("Response", result.Content).Debug("Response from Edicom");
		if (!response.IsSuccessStatusCode) {
			Log.ForContext("Response", result.Content).Error("Edicom returned {StatusCode}", response.StatusCode);
		}

		return result;
	}
}
