/*
 * Holds one row of an update request list: id, date, state and type text, an optional ReqActKey
 * and a list of target strings.
 */
using Dalnetix.UpdateRequest.Service.Contract.Dto;
using System;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.UpdateRequest
{
    public class UpdateRequestListModel
    {
        /// <summary>
        /// Starts Target as an empty list, so a new row can be added to without a null check until
        /// a caller assigns null.
        /// </summary>
        public UpdateRequestListModel()
        {
            Target = new List<string>();
        }

        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public List<string> Target { get; set; }
        public string State { get; set; }
        public string Type { get; set; }
        public ReqActKey? ReqActKey { get; set; }
    }
}
