/*
 * Pairs an institution with the id of its issue link.
 */
using Dalnetix.Common.Service.Contract.Dto;
using System;

namespace Dalnetix.Client.Win.Issues.ViewModels
{
    public class IssueInstitutionLinkViewModel
    {
        public InstitutionDto Institution { get; set; }
        public Guid IssueLinkId { get; set; }
    }
}
