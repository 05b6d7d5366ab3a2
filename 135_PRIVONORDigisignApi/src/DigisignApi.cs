/*
 * Declares data shapes for a digital-signature API: wrappers whose items arrays hold envelope
 * templates, recipients or request entries, a recipient record and a recipient query, request log
 * entries that nest a response body with per-property violations, an error record, tags and a URL
 * response. Apart from Helper's logger, every member is a public get/set property, so outside code
 * fills and reads instances.
 */
using Serilog;
using System;
using System.Collections.Generic;

namespace PRIVONOR.DigisignApi
{
    #region "Models"
    // Envelope Templates Model
    public record EnvelopeTemplates
    {
        public EnvelopeTemplate[] items { get; set; }
    }

    public static class Helper
    {
        /// <summary>
        /// ForContext(typeof(Helper)) stamps each event written through this logger with Helper as
        /// its source context; the static readonly field is created once, on first use of the
        /// class.
        /// </summary>
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(Helper));
    }

    #region recipients model
    public class Recipient
    {
        public string name { get; set; }
        public string alias { get; set; }
        public string status { get; set; }
        public string role { get; set; }
        public string signatureType { get; set; }
        public string email { get; set; }
        public string authenticationOnOpen { get; set; }
        public string authenticationOnSignature { get; set; }
        public string authenticationOnDownload { get; set; }
        public string language { get; set; }
        /// <summary>
        /// Being an int, this reads 0 when not set; nothing here checks ordering or uniqueness.
        /// </summary>
        public int signingOrder { get; set; }
        public string approvalMode { get; set; }
        public bool approveDocumentsAtOnce { get; set; }
        public bool signDocumentsAtOnce { get; set; }
        public string channelForSigner { get; set; }
        public string mobile { get; set; }
        public string id { get; set; }
    }

    public class Recipients
    {
        public Recipient[] items { get; set; }
    }

    public class RecipientQuery
    {
        public string Alias { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// Embed and SetMobileNull default to false when left unassigned.
        /// </summary>
        public bool Embed { get; set; }
        public string Placeholder { get; set; }
        public bool SetMobileNull { get; set; }

    }


    #endregion

    #region  request model
    public record ResponseViolation
    {
        public string propertyPath { get; set; }
        public string title { get; set; }
        public string template { get; set; }
        /// <summary>
        /// Stays null unless assigned, so callers must check before indexing.
        /// </summary>
        public Dictionary<string, string> parameters { get; set; }
        public string type { get; set; }
    }

    public record ResponseBody
    {
        public string type { get; set; }
        public string title { get; set; }
        public string detail { get; set; }
        public ResponseViolation[] violations { get; set; }
    }

    public record Request
    {
        public string endpoint { get; set; }
        public string ip { get; set; }
        public string source { get; set; }
        public string method { get; set; }
        /// <summary>
        /// Typed as object, so any shape can be stored here and in requestBody; readers must
        /// inspect the runtime type.
        /// </summary>
        public object queryParams { get; set; }
        public object requestBody { get; set; }
        public string status { get; set; }
        public ResponseBody responseBody { get; set; }
        public string id { get; set; }
        public string createdAt { get; set; }
        /// <summary>
        /// Unset DateTime values read as DateTime.MinValue; duration states no unit.
        /// </summary>
        public DateTime requestTime { get; set; }
        public DateTime responseTime { get; set; }
        public int duration { get; set; }
        public string route { get; set; }
    }

    public record Requests
    {
        /// <summary>
        /// Holds plain objects rather than Request instances, so elements need casting or
        /// conversion before use.
        /// </summary>
        public object[] items { get; set; }
    }
    #endregion

    public record APIError
    {
        public string ResponseJson { get; set; }
        public string ViolationMessage { get; set; }
    }
    public class Tag
    {
        public string id { get; set; }
        public string type { get; set; }
        public string placeholder { get; set; }
    }

    public record UrlResponse
    {
        public string url { get; set; }
    }
    #endregion
}
