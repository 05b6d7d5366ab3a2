/*
 * Keeps a target string, a list of Change entries, two notes and an UpdateRequestDto, all as
 * private properties.
 */
using Dalnetix.UpdateRequest.Service.Contract.Dto;
using System.Collections.Generic;

namespace WebClient.Mobile.Models.UpdateRequest
{
    public class UpdateRequestSummaryModel
    {
        private string Target { get; set; }
        private List<Change> Changes { get; set; }
        private string Note { get; set; }
        private string OpNote { get; set; }
        private UpdateRequestDto pupr { get; set; }
    }
}
